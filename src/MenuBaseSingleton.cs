/*
 * Applies the same per-type singleton pattern to a single menu. GetInstance loads the prefab at
 * the given Resources path only when no instance exists and the path is non-empty, and otherwise
 * returns the current instance, which may be null. Awake registers the first copy and destroys any
 * later one.
 */
using UnityEngine;

/// <summary>
/// Menu base singleton.
/// </summary>
public abstract class MenuBaseSingleton<T> : MenuBase where T : MenuBase
{
	static private T _instance;
	static public T hasInstance{ get{ return MenuBaseSingleton<T>._instance; } }
	static public T GetInstance( string path = "" )
	{
		if( _instance == null && string.IsNullOrEmpty( path ) == false )
		{
			GameObject obj = (GameObject)Instantiate( Resources.Load(path) );
			if (obj == null){ return null; }
			
			var cs = obj.GetComponent<T>();
			if (cs == null){ return null; }
			
			MenuBaseSingleton<T>._instance = cs;
		}
		
		return MenuBaseSingleton<T>._instance;
	}
	
	protected virtual void Awake()
	{
		if( _instance != null )
		{
			if( _instance != this )
			{
				Destroy( this.gameObject );
			}
			return;
		}

		_instance = gameObject.GetComponent<T>();
	}
	
	protected virtual void _OnDestroy()
	{
	}
	
	private void OnDestroy()
	{
		Debug.Log( "Singleton OnDestory: " + this.gameObject.name );
		_OnDestroy();
		// A duplicate destroyed in Awake leaves the registered instance's reference untouched.
		if( _instance == this ){ _instance = default(T); }
	}
}
