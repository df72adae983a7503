/*
 * Reads values out of LitJson trees. GetValueOrDefault uses TryGetValue to find a key and wraps
 * the result, which may be null, in JsonValue; its casts turn that into a plain value, with 0,
 * null or false as the fallback. Create finds a type's own JsonExtensions.Create by reflection
 * once per type and caches it in a locked dictionary shared by all callers.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using LitJson;

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// JsonData の拡張メソッド(LitJson に無い取得系)と、レスポンスクラスの Parse が使う汎用 Create
	/// </summary>
	public static class JsonDataExtensions
	{
		/// <summary>
		/// キーの値を取得する。キーが無い、または null の時は既定値(0, null, false)になる値を返す
		/// </summary>
		public static JsonValue GetValueOrDefault(this JsonData jsonData, string key)
		{
			JsonData value;
			// The bool result is ignored: a missing key leaves value null, and JsonValue turns
			// null into the default.
			jsonData.TryGetValue(key, out value);
			return new JsonValue(value);
		}

		/// <summary>
		/// オブジェクトにキーがあれば true と値を返す
		/// </summary>
		public static bool TryGetValue(this JsonData jsonData, string key, out JsonData value)
		{
			// Only objects are searched, so a null tree, an array or a scalar reports the key as
			// absent.
			if (jsonData != null && jsonData.IsObject && jsonData.ContainsKey(key)) {
				value = jsonData[key];
				return true;
			}
			value = null;
			return false;
		}

		/// <summary>
		/// JsonExtensions にある型ごとの Create(this JsonData, T dummy) を呼ぶ
		/// </summary>
		public static T Create<T>(this JsonData jsonData, T dummy = default(T))
		{
			MethodInfo method;
			// The lock guards the shared cache. A null MethodInfo is cached too, so a type without
			// its own Create is looked up only once.
			lock (creators) {
				if (!creators.TryGetValue(typeof(T), out method)) {
					method = typeof(JsonExtensions).GetMethod("Create", new Type[] { typeof(JsonData), typeof(T) });
					creators[typeof(T)] = method;
				}
			}
			if (method == null) {
				// A type without its own Create is filled by LitJson's mapper from the same keys.
				return JsonMapper.ToObject<T>(jsonData.ToJson());
			}
			return (T)method.Invoke(null, new object[] { jsonData, dummy });
		}

		static readonly Dictionary<Type, MethodInfo> creators = new Dictionary<Type, MethodInfo>();

		public static string ToJson(this long item)
		{
			return item.ToString();
		}
	}

	/// <summary>
	/// GetValueOrDefault の戻り値。JSON の値を (int) (long) (string) (bool) (double) のキャストで取り出す
	/// </summary>
	public struct JsonValue
	{
		readonly JsonData data;

		public JsonValue(JsonData data)
		{
			this.data = data;
		}

		static bool IsNumber(JsonData d)
		{
			return d.IsInt || d.IsLong || d.IsDouble;
		}

		static double ToDouble(JsonData d)
		{
			if (d.IsInt) return (int)d;
			if (d.IsLong) return (long)d;
			if (d.IsDouble) return (double)d;
			if (d.IsBoolean) return (bool)d ? 1 : 0;
			double v;
			// Strings are parsed with the invariant culture, so "1.5" reads as 1.5 on any system;
			// text that fails to parse leaves v at 0.
			double.TryParse((string)d, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v);
			return v;
		}

		public static explicit operator int(JsonValue v)
		{
			if (v.data == null) return 0;
			if (v.data.IsInt) return (int)v.data;
			// Values that are not ints are truncated toward zero through double: 2.9 gives 2, "42"
			// gives 42 and true gives 1.
			return (int)ToDouble(v.data);
		}

		public static explicit operator long(JsonValue v)
		{
			if (v.data == null) return 0;
			if (v.data.IsInt) return (int)v.data;
			if (v.data.IsLong) return (long)v.data;
			if (v.data.IsString) {
				long l;
				if (long.TryParse((string)v.data, out l)) return l;
			}
			return (long)ToDouble(v.data);
		}

		public static explicit operator double(JsonValue v)
		{
			return v.data == null ? 0 : ToDouble(v.data);
		}

		public static explicit operator bool(JsonValue v)
		{
			if (v.data == null) return false;
			if (v.data.IsBoolean) return (bool)v.data;
			if (v.data.IsString) return (string)v.data == "true" || (string)v.data == "1";
			return ToDouble(v.data) != 0;
		}

		public static explicit operator string(JsonValue v)
		{
			if (v.data == null) return null;
			if (v.data.IsString) return (string)v.data;
			if (v.data.IsObject || v.data.IsArray) return v.data.ToJson();
			return v.data.ToString();
		}
	}
}
