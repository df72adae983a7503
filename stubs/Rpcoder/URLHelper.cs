// Stand-in for Rpcoder's URLHelper (the RPC code generator's runtime library; not on this machine): the
// encoders that Connecter.RestCalls.cs puts its arguments into a REST path with, the called overloads only. The game
// server stand-in reverses them. An encoded value is lowercase hex, so no "_" or "/" ever appears in it:
// an Int32 XOR the key bytes (a, b, c) as 8 digits, an Int64 XOR the key bytes (a .. f) as 16 digits, a
// string as its UTF-8 bytes, each plus n (mod 256).
using System;
using System.Text;

namespace Rpcoder
{
	public static class URLHelper
	{
		public static string encodeUnitId(Int32 v, int a, int b, int c)
		{
			return ((uint)v ^ (uint)((a << 16) | (b << 8) | c)).ToString("x8");
		}

		public static string encodeUnitId(Int64 v, int a, int b, int c, int d, int e, int f)
		{
			ulong key = 0;
			foreach (int k in new[] { a, b, c, d, e, f }) key = (key << 8) | (byte)k;
			return ((ulong)v ^ key).ToString("x16");
		}

		public static string encodeString(string s, int n)
		{
			var sb = new StringBuilder();
			foreach (byte x in Encoding.UTF8.GetBytes(s)) sb.Append(((byte)(x + n)).ToString("x2"));
			return sb.ToString();
		}
	}
}
