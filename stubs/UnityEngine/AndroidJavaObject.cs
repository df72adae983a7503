// Stand-in for Unity's UnityEngine.AndroidJavaObject and AndroidJavaClass (the engine is not on this machine): there
// is no Android device or Java VM here, so every call does nothing and answers a default: "" for a string, a new
// AndroidJavaObject for an object (so chained calls go on), default(T) otherwise.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		private readonly string m_ClassName;

		public AndroidJavaObject(string className, params object[] args)
		{
			m_ClassName = className;
		}

		internal static T Answer<T>()
		{
			if (typeof(T) == typeof(string)) return (T)(object)string.Empty;
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)))
			{
				if (typeof(T) == typeof(AndroidJavaClass)) return (T)(object)new AndroidJavaClass("java.lang.Object");
				return (T)(object)new AndroidJavaObject("java.lang.Object");
			}
			return default(T);
		}

		public T Call<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T CallStatic<T>(string methodName, params object[] args) { return Answer<T>(); }
		public T GetStatic<T>(string fieldName) { return Answer<T>(); }

		public void Dispose() { }

		public override string ToString() { return m_ClassName ?? string.Empty; }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
