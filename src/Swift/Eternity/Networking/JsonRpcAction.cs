/*
 * Plain data that pairs an ID with request and response method names.
 */
namespace Swift.Eternity.Networking
{
	public class JsonRpcAction
	{
		public int ID;
		public string RequestMethod;
		public string ResponseMethod;
	}
}
