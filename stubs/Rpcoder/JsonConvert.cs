// Stand-in for Rpcoder's JsonConvert (the RPC code generator's runtime library; not on this machine): the
// JSON text of an object, for the bodies Connecter.RestCalls.cs posts. Handed on to LitJson's mapper.
namespace Rpcoder
{
	public static class JsonConvert
	{
		public static string ConvertToJsonString(object obj)
		{
			return LitJson.JsonMapper.ToJson(obj);
		}
	}
}
