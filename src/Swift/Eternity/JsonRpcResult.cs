/*
 * JSON-RPC 2.0 success response that carries the result as a string and echoes the request ID,
 * converted to and from JSON with JsonUtility.
 */
using System;
using UnityEngine;

namespace Swift.Eternity
{
	// JSON-RPC 2.0 method call result
	[Serializable]
	public struct JsonRpcResult
	{
		public float JsonRpc;    // JSON-RPC version (2.0)
		public string Result;
		public int ID;              // Identifier from request

		public JsonRpcResult(string result, int id)
		{
			JsonRpc = 2.0f;
			Result = result;
			ID = id;
		}

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}

		public static JsonRpcResult FromJSON(string json)
		{
			return JsonUtility.FromJson<JsonRpcResult>(json);
		}
	}
}
