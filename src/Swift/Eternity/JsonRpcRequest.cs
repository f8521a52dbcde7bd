using System;
using UnityEngine;

namespace Swift.Eternity
{
	// JSON-RPC 2.0 RPC request definition
	[Serializable]
	public class JsonRpcRequest
	{
		public float JsonRpc;    // JSON-RPC version (2.0)
		public string Method;       // Method name from available set
		public int ID;              // Request identifier

		public JsonRpcRequest(string method, int id)
		{
			JsonRpc = 2.0f;
			Method = method;
			ID = id;
		}

		/// <summary>
		/// Fills this instance from JSON; fields missing from the text keep their default values.
		/// </summary>
		public JsonRpcRequest(string json)
		{
			JsonUtility.FromJsonOverwrite(json, this);
		}

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}

		public static JsonRpcRequest FromJson(string json)
		{
			return JsonUtility.FromJson<JsonRpcRequest>(json);
		}
	}

	// JSON-RPC 2.0 RPC request definition
	[Serializable]
	public class JsonRpcRequest<T>
	{
		public float JsonRpc;    // JSON-RPC version (2.0)
		public string Method;       // Method name from available set
		public T Params;			// Method parameters
		public int ID;              // Request identifier

		public JsonRpcRequest(string method, int id, T parameters)
		{
			JsonRpc = 2.0f;
			Method = method;
			Params = parameters;
			ID = id;
		}

		public JsonRpcRequest(string json)
		{
			JsonUtility.FromJsonOverwrite(json, this);
		}

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}

		public static JsonRpcRequest<T> FromJson(string json)
		{
			return JsonUtility.FromJson<JsonRpcRequest<T>>(json);
		}
	}
}
