/*
 * Shows character introduction pages in a node list that the arrow buttons move left or right.
 * Start loads the loading atlas, creates six page markers, starts the timed call and fills the
 * list from MyStartPage. Each frame Update marks the list's centre node as the current page, so
 * the marker follows both button moves and other moves. Next and Prev rerun
 * MyTimeFunctionCall.Init after every move.
 */
using UnityEngine;

public class CharacterIntroduce : MonoBehaviour {

	[SerializeField]
	private AssetBundleLoadAtlas	MyAssetBundleLoadAtlas;
	[SerializeField]
	private NodeListBase			MyNodeListBase;
	[SerializeField]
	private PageManager				MyPageManager;
	[SerializeField]
	private TimeFunctionCall		MyTimeFunctionCall;
	[SerializeField]
	private GameObject				MyStartPage;

	// public ------------------------------------------------
	public void Next()
	{
		MyNodeListBase.Next();
		MyTimeFunctionCall.Init();
	}

	public void Prev()
	{
		MyNodeListBase.Prev();
		MyTimeFunctionCall.Init();
	}

	public void PressCall_Click( string code )
	{
		switch( code )
		{
		case "ArrowL":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Prev();
			break;
		case "ArrowR":
			CommonAudio.PlaySE( CommonAudio.SE.NOMAL_TAP );
			Next();
			break;
		}
	}

	// private -----------------------------------------------
	void Start ()
	{
		MyAssetBundleLoadAtlas.Load ( "Loading/Loading", null );
		MyPageManager.Create( 6 );
		MyTimeFunctionCall.Init();
		MyNodeListBase.Renew( MyStartPage );
	}

	void Update ()
	{
		MyPageManager.NowPage( MyNodeListBase.GetCenterIndex() );
	}
}
