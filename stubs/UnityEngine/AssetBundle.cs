// Stand-in for Unity's UnityEngine.AssetBundle and AssetBundleRequest (the engine is not on this machine): no bundle
// data exists, so a bundle holds every name asked of it, each a blank placeholder of the type asked (a GameObject
// placeholder as Resources makes them, the component of one, or a blank asset), and loads finish at once.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class AssetBundleRequest : AsyncOperation
	{
		private readonly Object m_Asset;

		internal AssetBundleRequest(Object asset)
		{
			m_Asset = asset;
			m_Progress = 1f;
			m_IsDone = true;
		}

		public Object asset { get { return m_Asset; } }
	}

	public class AssetBundle : Object
	{
		private readonly Dictionary<string, Object> m_Assets = new Dictionary<string, Object>();
		private bool m_Unloaded;

		public Object Load(string name, Type type)
		{
			if (m_Unloaded || name == null) return null;
			if (type == null || type == typeof(Object)) type = typeof(GameObject);
			string key = type.FullName + ":" + name;
			Object asset;
			if (m_Assets.TryGetValue(key, out asset) && asset != null) return asset;
			asset = EngineHost.MakePlaceholder(type, name);
			m_Assets[key] = asset;
			return asset;
		}

		public AssetBundleRequest LoadAsync(string name, Type type) { return new AssetBundleRequest(Load(name, type)); }

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
			{
				foreach (Object o in m_Assets.Values)
				{
					if (o != null) DestroyImmediate(o);
				}
			}
			m_Assets.Clear();
			m_Unloaded = true;
		}
	}
}
