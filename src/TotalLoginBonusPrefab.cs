/*
 * Shows one total-login-bonus screen. SetState stores the data and a close callback, then Start
 * picks asset paths, falling back to fixed defaults. It starts the background, title, effect and
 * character loads, draws the day count as digit textures and fills in the first reward. isOpen
 * reports when every loader that is still active has finished. A click coded "EndCollider" runs
 * the callback once. SetState has to run before Start, because Start reads the stored collection.
 */
using System;
using UnityEngine;

public class TotalLoginBonusPrefab : MonoBehaviour
{
	/// <summary>
	/// A plain value bundle holding everything Start reads; a negative face number makes that
	/// character load as a flat texture instead of a story character.
	/// </summary>
	public struct TotalLoginBonusCollection
	{
		public	LitJson.CalreTo.LoginStampContainer[]	container;
		public	int											day;
		public	string										msg;

		public	string										titlePath;
		public	string										bgPath;
		public	string										effPath;
		public	string										charLPath;
		public	int											charLFaceNo;
		public	string										charRPath;
		public	int											charRFaceNo;

		public TotalLoginBonusCollection(
			LitJson.CalreTo.LoginStampContainer[] stampContainers,
			int loginDay,
			string message,
			string titleTexturePath,
			string bgTexturePath,
			string effectPath,
			string charLeftPath,
			int charLeftFaceNo,
			string charRightPath,
			int charRightFaceNo
		)
		{
			container				= stampContainers;
			day						= loginDay;
			msg						= message;
			titlePath				= titleTexturePath;
			bgPath					= bgTexturePath;
			effPath					= effectPath;
			charLPath				= charLeftPath;
			charLFaceNo				= charLeftFaceNo;
			charRPath				= charRightPath;
			charRFaceNo				= charRightFaceNo;
		}
	}

	[SerializeField] private	AssetBundleLoadObject				MyBGLoader;
	[SerializeField] private	AssetBundleLoadUITexture			MyTitleLoader;
	[SerializeField] private	AssetBundleLoadUITexture			MyCharactorLTextureLoader;
	[SerializeField] private	AssetBundleLoadStoryChr				MyCharactorLStoryChrLoader;
	[SerializeField] private	AssetBundleLoadUITexture			MyCharactorRTextureLoader;
	[SerializeField] private	AssetBundleLoadStoryChr				MyCharactorRStoryChrLoader;
	[SerializeField] private	AssetBundleLoadObject				MyEffectLoader;
	[SerializeField] private	UITexture[]							MyDayTextures;
	[SerializeField] private	PresentItemFrameBase				MyItemFrameBases;
	[SerializeField] private	UILabel								MyItemNameLabel;
	[SerializeField] private	UILabel								MyMessageLabel;
	[SerializeField] private	Animator							MyEndColliderAnimator;
	[SerializeField] private	Texture[]							MyNumberTextures;
	private TotalLoginBonusCollection								MyTotalLoginBonusCollection;
	private Action													MyCloseAction;
	/// <summary>
	/// Guards the close callback so repeated clicks fire it only once; Awake resets it.
	/// </summary>
	private	bool													MyCloseFlg;

	public	void		SetState(
		TotalLoginBonusCollection							collection,
		Action												act
		)
	{
		MyTotalLoginBonusCollection						= collection;
		MyCloseAction									= act;
	}

	public	void		PressCall_Click(
		string												code
		)
	{
		// Only the "EndCollider" code is handled; any other code is ignored.
		switch( code )
		{
		case("EndCollider"):
			_CloseAction();
			break;
		}
	}

	public	bool isOpen
	{
		get
		{
			// A loader that Start deactivated counts as done, so only the loads actually started
			// can keep isOpen false.
			if( MyBGLoader.gameObject.activeSelf == true && MyBGLoader.isEnd == false )
			{
				return false;
			}
			if( MyTitleLoader.gameObject.activeSelf == true && MyTitleLoader.isEnd == false )
			{
				return false;
			}
			if( MyCharactorLTextureLoader.gameObject.activeSelf == true && MyCharactorLTextureLoader.isEnd == false )
			{
				return false;
			}
			if( MyCharactorLStoryChrLoader.gameObject.activeSelf == true && MyCharactorLStoryChrLoader.isEnd == false )
			{
				return false;
			}
			if( MyCharactorRTextureLoader.gameObject.activeSelf == true && MyCharactorRTextureLoader.isEnd == false )
			{
				return false;
			}
			if( MyCharactorRStoryChrLoader.gameObject.activeSelf == true && MyCharactorRStoryChrLoader.isEnd == false )
			{
				return false;
			}
			if( MyEffectLoader.gameObject.activeSelf == true && MyEffectLoader.isEnd == false )
			{
				return false;
			}
			return true;
		}
	}

	public	void		Opening(
		)
	{
		// Activating this object lets its Animator play; isOpen does not take it into account.
		MyEndColliderAnimator.gameObject.SetActive( true );
	}

	private	void		_CloseAction(
		)
	{
		if( MyCloseFlg == false )
		{
			// MyCloseAction must have been set through SetState before the first close click.
			MyCloseAction();
			MyCloseFlg								= true;
		}
	}

	private void Awake()
	{
		MyCloseFlg									= false;
	}

	private void Start()
	{
		// Null or empty paths fall back to fixed default assets. The effect is the exception: its
		// loader is hidden instead, so isOpen skips it.
		if( string.IsNullOrEmpty( MyTotalLoginBonusCollection.bgPath ) == false )
		{
			MyBGLoader.Load( MyTotalLoginBonusCollection.bgPath );
		}
		else
		{
			MyBGLoader.Load( "BackGround/asset_c_bg0" );
		}

		if( string.IsNullOrEmpty( MyTotalLoginBonusCollection.titlePath ) == false )
		{
			MyTitleLoader.Load( MyTotalLoginBonusCollection.titlePath );
		}
		else
		{
			MyTitleLoader.Load( "Campaign/tx_t_login_title" );
		}

		if( string.IsNullOrEmpty( MyTotalLoginBonusCollection.effPath ) == false )
		{
			MyEffectLoader.Load( MyTotalLoginBonusCollection.effPath );
		}
		else
		{
			MyEffectLoader.gameObject.SetActive( false );
		}

		if( string.IsNullOrEmpty( MyTotalLoginBonusCollection.charLPath ) == false )
		{
			// A face number of 0 or more uses the story-character loader with that face; a
			// negative one loads the path as a plain texture. In both cases the unused loader is
			// deactivated so isOpen ignores it.
			if( MyTotalLoginBonusCollection.charLFaceNo >= 0 )
			{
				MyCharactorLTextureLoader.gameObject.SetActive( false );
				MyCharactorLStoryChrLoader.Load( MyTotalLoginBonusCollection.charLPath );
				MyCharactorLStoryChrLoader.hasFaceNo		= MyTotalLoginBonusCollection.charLFaceNo;
			}
			else
			{
				MyCharactorLTextureLoader.Load( MyTotalLoginBonusCollection.charLPath );
				MyCharactorLStoryChrLoader.gameObject.SetActive( false );
			}
		}
		else
		{
			// With no path, the left side falls back to a default story character and leaves the
			// loader's face number as it was.
			MyCharactorLTextureLoader.gameObject.SetActive( false );
			MyCharactorLStoryChrLoader.Load( "Story/Chr/chr000" );
		}

		if( string.IsNullOrEmpty( MyTotalLoginBonusCollection.charRPath ) == false )
		{
			if( MyTotalLoginBonusCollection.charRFaceNo >= 0 )
			{
				MyCharactorRTextureLoader.gameObject.SetActive( false );
				MyCharactorRStoryChrLoader.Load( MyTotalLoginBonusCollection.charRPath );
				MyCharactorRStoryChrLoader.hasFaceNo		= MyTotalLoginBonusCollection.charRFaceNo;
			}
			else
			{
				MyCharactorRTextureLoader.Load( MyTotalLoginBonusCollection.charRPath );
				MyCharactorRStoryChrLoader.gameObject.SetActive( false );
			}
		}
		else
		{
			MyCharactorRTextureLoader.gameObject.SetActive( false );
			MyCharactorRStoryChrLoader.Load( "Story/Chr/chr001" );
		}

		// Each digit indexes MyNumberTextures by its value 0–9, with ones in slot 0 up to
		// thousands in slot 3, and a higher slot shows only when day is large enough. For example,
		// day 57 gives slot 0 = 7, slot 1 = 5 and hides slots 2 and 3, while day 1234 gives 4, 3,
		// 2, 1. Digits beyond the thousands are not shown.
		MyDayTextures[0].mainTexture					= MyNumberTextures[MyTotalLoginBonusCollection.day % 10];
		if( MyTotalLoginBonusCollection.day >= 10 )
		{
			MyDayTextures[1].gameObject.SetActive( true );
			MyDayTextures[1].mainTexture				= MyNumberTextures[MyTotalLoginBonusCollection.day % 100 / 10];
		}
		else
		{
			MyDayTextures[1].gameObject.SetActive( false );
		}
		if( MyTotalLoginBonusCollection.day >= 100 )
		{
			MyDayTextures[2].gameObject.SetActive( true );
			MyDayTextures[2].mainTexture				= MyNumberTextures[MyTotalLoginBonusCollection.day % 1000 / 100];
		}
		else
		{
			MyDayTextures[2].gameObject.SetActive( false );
		}
		if( MyTotalLoginBonusCollection.day >= 1000 )
		{
			MyDayTextures[3].gameObject.SetActive( true );
			MyDayTextures[3].mainTexture				= MyNumberTextures[MyTotalLoginBonusCollection.day % 10000 / 1000];
		}
		else
		{
			MyDayTextures[3].gameObject.SetActive( false );
		}

		// Only the first stamp container is displayed, so container needs at least one element.
		MyItemFrameBases.Set( MyTotalLoginBonusCollection.container[0] );
		MyItemNameLabel.text							= MyTotalLoginBonusCollection.container[0].name;
		MyMessageLabel.text								= MyTotalLoginBonusCollection.msg;
	}
}
