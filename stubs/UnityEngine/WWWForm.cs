// Stand-in for Unity's UnityEngine.WWWForm (the engine is not on this machine): builds a POST body, URL-encoded
// ("a=1&b=2") when it holds only text fields, multipart/form-data when binary data was added, and the matching
// Content-Type header.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class WWWForm
	{
		private readonly List<string> m_Names = new List<string>();
		private readonly List<byte[]> m_Values = new List<byte[]>();
		private readonly List<string> m_FileNames = new List<string>();
		private readonly List<string> m_Types = new List<string>();
		private readonly string m_Boundary;
		/// <summary>
		/// Nothing in this stub sets this flag, so headers and data always take the URL-encoded
		/// form. Unity's WWWForm switches to multipart/form-data once binary data is added.
		/// </summary>
		private bool m_Multipart;

		public WWWForm()
		{
			m_Boundary = "----StandInBoundary" + Guid.NewGuid().ToString("N").Substring(0, 24);
		}

		public void AddField(string fieldName, string value)
		{
			m_Names.Add(fieldName);
			m_Values.Add(Encoding.UTF8.GetBytes(value ?? string.Empty));
			m_FileNames.Add(null);
			m_Types.Add("text/plain; charset=\"utf-8\"");
		}

		public Hashtable headers
		{
			get
			{
				Hashtable h = new Hashtable();
				if (m_Multipart) h["Content-Type"] = "multipart/form-data; boundary=\"" + m_Boundary + "\"";
				else h["Content-Type"] = "application/x-www-form-urlencoded";
				return h;
			}
		}

		public byte[] data
		{
			get
			{
				if (m_Multipart) return MultipartData();
				StringBuilder sb = new StringBuilder();
				for (int i = 0; i < m_Names.Count; i++)
				{
					if (i > 0) sb.Append('&');
					sb.Append(System.Web.HttpUtility.UrlEncode(m_Names[i], Encoding.UTF8));
					sb.Append('=');
					sb.Append(System.Web.HttpUtility.UrlEncode(m_Values[i]));
				}
				return Encoding.ASCII.GetBytes(sb.ToString());
			}
		}

		private byte[] MultipartData()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				for (int i = 0; i < m_Names.Count; i++)
				{
					StringBuilder head = new StringBuilder();
					head.Append("--").Append(m_Boundary).Append("\r\n");
					head.Append("Content-Type: ").Append(m_Types[i]).Append("\r\n");
					head.Append("Content-disposition: form-data; name=\"").Append(m_Names[i]).Append('"');
					if (m_FileNames[i] != null) head.Append("; filename=\"").Append(m_FileNames[i]).Append('"');
					head.Append("\r\n\r\n");
					byte[] hb = Encoding.UTF8.GetBytes(head.ToString());
					ms.Write(hb, 0, hb.Length);
					ms.Write(m_Values[i], 0, m_Values[i].Length);
					ms.Write(new byte[] { 13, 10 }, 0, 2);
				}
				byte[] tail = Encoding.UTF8.GetBytes("--" + m_Boundary + "--\r\n");
				ms.Write(tail, 0, tail.Length);
				return ms.ToArray();
			}
		}
	}
}
