/*
 * Keeps one UI root alive across scenes and switches its four child objects (fade, front, loading,
 * tap effect) on or off depending on the loaded scene. Awake keeps the first instance with
 * DontDestroyOnLoad and destroys any later copy. Update compares the scene name every frame and
 * applies that scene's layout only when the name changes. The isFade, isFront, isLoading and isTap
 * setters can change one object at any time, but the next scene change overwrites them.
 */
using UnityEngine;

public class CommonUIRoot : MonoBehaviour {

	[SerializeField]
	private GameObject	MyFadeObject;
	[SerializeField]
	private GameObject	MyFrontObject;
	[SerializeField]
	private GameObject	MyLoadingObject;
	[SerializeField]
	private GameObject	MyTapEffect;

	/// <summary>
	/// The static constructor sets this to null, so Instance returns null until the first Awake
	/// runs.
	/// </summary>
	private static CommonUIRoot	MyInstance;
	private string				MySceneName;

	public static CommonUIRoot Instance
	{
		get
		{
			return MyInstance;
		}
	}

	public bool isFade
	{
		set
		{
			Global.SetActiveCompletion( MyFadeObject, value );
		}
	}

	public bool isFront
	{
		set
		{
			Global.SetActiveCompletion( MyFrontObject, value );
		}
	}

	public bool isLoading
	{
		set
		{
			Global.SetActiveCompletion( MyLoadingObject, value );
		}
	}

	public bool isTap
	{
		set
		{
			Global.SetActiveCompletion( MyTapEffect, value );
		}
	}

	// private ------------------------------------------------
	static CommonUIRoot()
	{
		MyInstance = null;
	}

	void Awake () {

		// A scene that holds its own copy of this root would otherwise add a second one; the copy
		// is destroyed and the first instance survives.
		if( MyInstance != null )
		{
			Destroy( gameObject );
			return;
		}

		// 次シーン移行時も破棄しない
		MyInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {

		// シーンが変更されたか
		if( MySceneName != Application.loadedLevelName )
		{
			MySceneName = Application.loadedLevelName;
			switch( MySceneName )
			{
			case "Battle":
				// バトルは全て表示禁止
				transform.position = new Vector3( 0, 100000, 0 );
				Global.SetActiveCompletion( MyFadeObject, false );
				Global.SetActiveCompletion( MyFrontObject, false );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyTapEffect, false );
				break;
			case "Story":
			case "BattleEndScene":
				// バトルストーリーはトランジション表示しない
				transform.position = new Vector3( 0, 100000, 0 );
				Global.SetActiveCompletion( MyFadeObject, false );
				Global.SetActiveCompletion( MyFrontObject, true );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyTapEffect, false );
				break;
			case "BattleLoad":
				// バトルロードは一切表示禁止
				transform.position = new Vector3( 0, 100000, 0 );
				Global.SetActiveCompletion( MyFadeObject, true );
				Global.SetActiveCompletion( MyFrontObject, true );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyTapEffect, false );
				break;
			default:
				// 他は全て表示
				transform.position = new Vector3( -20000, 20000, 0 );
				Global.SetActiveCompletion( MyFadeObject, true );
				Global.SetActiveCompletion( MyFrontObject, true );
				Global.SetActiveCompletion( MyLoadingObject, true );
				Global.SetActiveCompletion( MyTapEffect, true );
				break;
			}
		}
	}
}
