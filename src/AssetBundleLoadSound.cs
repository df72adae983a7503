/*
 * Copies an audio clip from an asset bundle prefab into a local AudioSource and plays or stops it
 * on request. Play and Stop act only once the bundle is done, and Play reads the current volume
 * for the chosen type each time it starts the clip.
 */
using UnityEngine;

public class AssetBundleLoadSound : AssetBundleLoadBase {
    //-------------------------------------------------------------------
    [SerializeField]private        AudioSource MyAudio;				//! Unity AudioSource

	/// <summary>
	/// Chooses which CommonAudio volume setting Play applies; the default is SE.
	/// </summary>
	[SerializeField]private TYPE  MyType = TYPE.SE;						//! 再生タイプ
	[System.Serializable]			private enum TYPE{
		BG,			//! バックグラウンド再生音
		SE,			//! 効果音
		VOICE,      //! キャラクターの発言
	}

    //-------------------------------------------------------------------

    public bool     isPlaying
    {
        get { return isDone && MyAudio != null && MyAudio.isPlaying; }
    }
    
    public bool    Play()
    {
        if( MyAudio == null )                       { return false; }

        // Playing also needs the source's object to be active in the hierarchy; otherwise Play
        // returns false without touching the volume.
        if( isDone && MyAudio.gameObject.activeInHierarchy == true )
        {
			switch( MyType ){
			  case TYPE.BG:		MyAudio.volume = CommonAudio.GetBGMVoluem();	break;
			  case TYPE.SE:		MyAudio.volume = CommonAudio.GetSeVolume();		break;
			  case TYPE.VOICE:	MyAudio.volume = CommonAudio.GetVoiceVolume();	break;
			}

            MyAudio.Play();
            return true;
        }

        return false;
    }

    public void    Stop()
    {
        if( MyAudio == null )                       { return; }

        if( isDone )
        {
            MyAudio.Stop();
        }
    }

    protected    override void Create()
    {
        GameObject             obj = (GameObject) Global.assetBundleManager.Get( MyAssetBundleNo ).Object[0].asset;

        if( MyAudio == null )
        {
            // With no serialized source, one is added to this object here, so Play and Stop then
            // work on that source.
            MyAudio = gameObject.AddComponent<AudioSource >();
        }

        MyAudio.clip = obj.GetComponent< AudioSource >().clip;
		MyAudio.playOnAwake = false;
    }
}
