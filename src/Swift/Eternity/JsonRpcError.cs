/*
 * JSON-RPC 2.0 error response: an envelope with version, error object and request ID, plus the
 * error object with code, message and optional data. Both types convert to and from JSON through
 * Unity's JsonUtility. The version is stored as a float set to 2.0 by the constructor. Static
 * factories build the protocol's predefined errors with their fixed codes and messages.
 */
using System;
using UnityEngine;

namespace Swift.Eternity
{
	// JSON-RPC 2.0 error response definition
	[Serializable]
	public struct JsonRpcError
	{
		public float JsonRpc;            // 2.0
		public JsonRpcErrorObj Error;	 // Error object
		public System.Object ID;		 // Same as in JsonRpcRequest

		/// <summary>
		/// ID starts null and must be set by the caller to match the request being answered.
		/// </summary>
		public JsonRpcError(JsonRpcErrorObj error)
		{
			JsonRpc = 2.0f;
			Error = error;
			ID = null;
		}

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}

		public static JsonRpcError FromJson(string json)
		{
			return JsonUtility.FromJson<JsonRpcError>(json);
		}
	}

	// Actual error code
	[Serializable]
	public struct JsonRpcErrorObj
	{
		public int Code;		// Standard 2.0 codes is: -32700 .. -32000
		public string Message;	// Standard message associated to code above or user defined
		public System.Object Data;// User defined additional information (can be empty)

		public JsonRpcErrorObj(int code, string message, System.Object data = null)
		{
			Code = code;
			Message = message;
			Data = data;
		}

		public override string ToString()
		{
			return JsonUtility.ToJson(this);
		}

		public static JsonRpcErrorObj FromJSON(string json)
		{
			return JsonUtility.FromJson<JsonRpcErrorObj>(json);
		}

		#region Pre-defined errors
		/// <summary>
		/// Fixed codes: -32700 for a parse error, -32600 for an invalid request, -32601 when the
		/// method is not found, -32602 for invalid params and -32603 for an internal error.
		/// </summary>
		public static JsonRpcErrorObj ParserError()
		{
			return new JsonRpcErrorObj(-32700, "Parse error");
		}
		public static JsonRpcErrorObj InvalidRequest()
		{
			return new JsonRpcErrorObj(-32600, "Invalid Request");
		}
		public static JsonRpcErrorObj MethodNotFound()
		{
			return new JsonRpcErrorObj(-32601, "Method not found");
		}
		public static JsonRpcErrorObj InvalidParams()
		{
			return new JsonRpcErrorObj(-32602, "Invalid params");
		}
		public static JsonRpcErrorObj InternalError()
		{
			return new JsonRpcErrorObj(-32603, "Internal error");
		}

		/// <summary>
		/// -32099 lies in the -32000 to -32099 range that JSON-RPC 2.0 sets aside for server
		/// errors.
		/// </summary>
		public static JsonRpcErrorObj ServerError()
		{
			return new JsonRpcErrorObj(-32099, "Listener error");
		}
		#endregion
	}
}
