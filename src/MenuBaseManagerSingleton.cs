/*
 * Keeps one static instance per manager type T. GetInstance instantiates the Resources prefab only
 * when no instance exists and the path is non-empty; otherwise it returns the current instance,
 * which may be null. Awake registers the first copy and destroys later ones, and OnDestroy clears
 * the reference only for the registered instance.
 */
using UnityEngine;

/// <summary>
/// Menu base manager singleton.
/// </summary>
public abstract class MenuBaseManagerSingleton<T> : MenuManagerBase where T : MenuManagerBase
{
	static private T _instance;
	static public T hasInstance{ get{ return MenuBaseManagerSingleton<T>._instance; } }
	static public T GetInstance( string path = "" )
	{
		if( _instance == null && string.IsNullOrEmpty( path ) == false )
		{
			GameObject obj = (GameObject)Instantiate( Resources.Load(path) );
			if (obj == null){ return null; }
			
			var cs = obj.GetComponent<T>();
			if (cs == null){ return null; }
			
			MenuBaseManagerSingleton<T>._instance = cs;
		}
		
		return MenuBaseManagerSingleton<T>._instance;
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

		// Only the registered instance reaches MenuManagerBase.Awake, which empties the child list
		// and deactivates the object.
		base.Awake();
	}
	
	protected virtual void _OnDestroy()
	{
	}
	
	private void OnDestroy()
	{
		Debug.Log( "Singleton OnDestory: " + this.gameObject.name );
		_OnDestroy();
		if( _instance == this )
		{
			_instance = default(T);
		}
	}
}
