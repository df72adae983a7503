/*
 * Owns one background-music AudioSource and two fixed pools of AudioSources for sound effects and
 * voices, all added to this object in Awake. Each effect or voice play takes the next idle source
 * in round-robin order, or steals the one started earliest when all are busy. It returns a play ID
 * from an increasing counter, and the other per-sound methods find the source by that ID. Music
 * plays one clip at a time from mBgmClip by index. StopFadeBgm starts a frame-counted fade in
 * Update that ends in StopBgm.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class AudioManager : MonoBehaviour 
{
	public List<AudioClip> mBgmClip;			// BGM用

	public AudioClip[] mSeClip; 				// SE
	/// <summary>
	/// Pool sizes are read once in Awake, where the ID and source arrays are sized from them.
	/// </summary>
	public int SE_SOURCE_MAX = 50;

	public AudioClip[] mVoiceClip;				// VOICE
	public int VOICE_SOURCE_MAX = 50;

    public bool mLoadEndFlag = false;

	public float mSeVolume      = 0.5f;
	public float mBgmVolume     = 0.5f;
	public float mVoiceVolume   = 0.5f;

	// BGM
	private int mBgmNo;
	/// <summary>
	/// Fade state: current faded volume, amount removed per frame and frames elapsed; the fade runs
	/// while mBgmFadeFlag is set and lasts mFadeCount frames.
	/// </summary>
	private float mBgmFadeVolume;					// BGM用
	private float mBgmFadeSubVolume;				// BGM用
	private int mBgmFadeNowCount;					// BGM用
	private bool mBgmFadeFlag;						// BGM用フェード中
	public int mFadeCount = 15;					// BGM用
	private AudioSource mBgmSource;

	// SE
	private int[] mSeID;
	/// <summary>
	/// mSeID holds, per slot, the ID of the play last started there, -1 until used; mSeCount is
	/// where the next search starts and mSeUseCount the next ID, so a larger ID means a later play.
	/// </summary>
	private int mSeCount;							// SE管理用
	private int mSeUseCount;						// 使ったSEをカウント
	private AudioSource[] mSeSource;

	// VOICE
	private int[] mVoiceID;						// Voice管理用
	/// <summary>
	/// Same roles as the effect fields, for the voice pool.
	/// </summary>
	private int mVoiceCount;							// Voice管理用
	private int mVoiceUseCount;						// 使ったVoiceをカウント
	private AudioSource[] mVoiceSource;


	void Awake()
	{
		// -1 until PlayBgm is called.
		mBgmNo = -1;

		mSeID    = new int[SE_SOURCE_MAX];
		mSeCount = 0;
		mSeUseCount = 0;

		mVoiceID    = new int[VOICE_SOURCE_MAX];
		mVoiceCount = 0;
		mVoiceUseCount = 0;

		mBgmFadeVolume = 1.0f;
		mBgmFadeSubVolume = 1.0f;
		mBgmFadeNowCount = 0;
		mBgmFadeFlag = false;
		
		mBgmSource           = gameObject.AddComponent< AudioSource >();
		mBgmSource.playOnAwake = false;
		
		// SE
		mSeSource            = new AudioSource[SE_SOURCE_MAX];
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			mSeID[i] = -1;
			mSeSource[i]            = gameObject.AddComponent< AudioSource >();
			mSeSource[i].playOnAwake = false;
		}

		// VOICE
		mVoiceSource = new AudioSource[VOICE_SOURCE_MAX];
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			mVoiceID[i] = -1;
			mVoiceSource[ i ] = gameObject.AddComponent< AudioSource >();
			mVoiceSource[ i ].playOnAwake = false;
		}

		// Runs after every source exists, pushing the serialized volumes onto them.
		SetSeVolume( mSeVolume );
		SetBgmVolume( mBgmVolume );
		SetVoiceVolume( mVoiceVolume );
	}
	
	void Update()
	{
		// BGM
		if( mBgmFadeFlag )
		{
			// Volume drops by a fixed step per frame, so fade speed depends on frame rate, e.g.
			// 0.5 over 15 frames loses about 0.033 each frame; after mFadeCount frames StopBgm
			// ends the fade and clears the clip.
			mBgmFadeNowCount++;
			mBgmFadeVolume -= mBgmFadeSubVolume;
			if( mBgmFadeVolume < 0.0f )
			{
				mBgmFadeVolume = 0.0f;
			}
			mBgmSource.volume = mBgmFadeVolume;

			if( mBgmFadeNowCount >= mFadeCount )
			{
				StopBgm();
			}
		}
	}

	public int PlaySe( int nNo )
	{
		int play_num = 0;
		int ret_id = -1;
		int small_id = Int32.MaxValue;
		int small_count = -1;
		if( mSeClip[ nNo ] == null )
			return ret_id;

		// Scans at most SE_SOURCE_MAX slots from the cursor; the first idle slot plays and the
		// cursor moves past it, while the busy slot with the smallest ID, the earliest started, is
		// remembered.
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( !mSeSource[mSeCount].isPlaying )
			{
				mSeSource[mSeCount].clip = mSeClip[ nNo ];
				mSeSource[mSeCount].volume = mSeVolume;
				mSeSource[mSeCount].Play();
				mSeID[mSeCount] = mSeUseCount;
				ret_id = mSeUseCount;
				mSeCount++;
				mSeCount %= SE_SOURCE_MAX;
				mSeUseCount++;
				break;
			}
			if( mSeID[mSeCount] < small_id )
			{
				small_id = mSeID[mSeCount];
				small_count = mSeCount;
			}
			mSeCount++;
			mSeCount %= SE_SOURCE_MAX;
			play_num++;
			if( play_num >= SE_SOURCE_MAX )
			{
				break;
			}
		}
		// All slots busy: the earliest play is cut off and its slot reused, so its old ID no
		// longer matches, e.g. a pool of 3 with IDs 7, 8, 9 stops 7 and issues 10 there.
		if( ret_id == -1 )
		{
			mSeSource[small_count].Stop();
			mSeSource[small_count].clip = mSeClip[ nNo ];
			mSeSource[small_count].volume = mSeVolume;
			mSeSource[small_count].Play();
			mSeID[small_count] = mSeUseCount;
			ret_id = mSeUseCount;
			mSeCount++;
			mSeCount %= SE_SOURCE_MAX;
			mSeUseCount++;
		}
		return ret_id;
	}

	/// <summary>
	/// Once a slot has been reused its earlier ID is not found, so this and the lookups below
	/// return false for it.
	/// </summary>
	public bool IsPlaySe( int nID )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				if( mSeSource[i].isPlaying )
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}

	public bool StopSe( int nID )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				mSeSource[i].Stop();
				mSeSource[i].clip = null;
				return true;
			}
		}
		return false;
	}

	public bool PauseSe( int nID )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				mSeSource[i].Pause();
				return true;
			}
		}
		return false;
	}

	public bool StartSe( int nID )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				mSeSource[i].Play();
				return true;
			}
		}
		return false;
	}

	public bool SetLoopSe( int nID , bool bLoop )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				mSeSource[i].loop = bLoop;
				return true;
			}
		}
		return false;
	}

	public void PlayBgm( int nID )
	{
		mBgmFadeFlag = false;
		mBgmNo = nID;
		// Any fade is cancelled first; if this clip is already assigned the call returns without
		// restarting, but after StopBgm the clip is null so the track restarts.
		if( mBgmSource.clip == mBgmClip[ nID ] )
		{
			return;
		}
		mBgmSource.Stop();
		mBgmSource.clip = mBgmClip[ nID ];
		SetBgmVolume( mBgmVolume );
		mBgmSource.Play();
	}

	public bool IsPlayBgm()
	{
		if( mBgmSource.isPlaying )
		{
			return true;
		}
		return false;
	}

	public void StopBgm()
	{
		mBgmFadeNowCount = 0;
		mBgmFadeFlag = false;
		mBgmSource.Stop();
		mBgmSource.clip = null;
	}

	public void StopFadeBgm()
	{
		// Does nothing unless music is playing. The step is the volume divided by mFadeCount, or
		// the whole volume at 0.05 or less, e.g. 0.04 goes silent on the first frame. mBgmVolume
		// is unchanged, so PlayBgm and StartBgm restore it.
		if( mBgmSource.isPlaying )
		{
			mBgmFadeNowCount = 0;
			mBgmFadeVolume = mBgmVolume;
			if( mBgmFadeVolume > 0.05f )
			{
				mBgmFadeSubVolume = mBgmFadeVolume / mFadeCount;
			}
			else
			{
				mBgmFadeSubVolume = mBgmFadeVolume;
			}
			mBgmFadeFlag = true;
		}
	}

	public bool IsFadeBgm()
	{
		return mBgmFadeFlag;
	}

	public void PauseBgm()
	{
		mBgmSource.Pause();
	}
	
	public void StartBgm()
	{
		// Cancels a fade and restores the set volume before playing.
		mBgmFadeFlag = false;
		SetBgmVolume( mBgmVolume );
		mBgmSource.Play();
	}

	public void SetLoopBgm( bool bLoop )
	{
		mBgmSource.loop = bLoop;
	}

	public int GetBgmNo()
	{
		return mBgmNo;
	}

	public int AddBGM( AudioClip clip )
	{
		// Reuses the first slot nulled by DelBGM so earlier indices keep their clips; otherwise
		// appends.
		for( int i = 0 ; i < mBgmClip.Count ; i++ )
		{
			if( mBgmClip[i] != null )
			{
				continue;
			}
			mBgmClip[i] = clip;
			return i;
		}
		mBgmClip.Add( clip );
		return mBgmClip.Count - 1;
	}

	public bool DelBGM( int nID )
	{
		if( nID >= mBgmClip.Count )
		{
			return false;
		}
		// Stops the source only if it holds this clip, and resets mBgmNo only if it also names
		// this index; the clip is then destroyed and the slot nulled for AddBGM.
		if( mBgmSource.clip != null && mBgmSource.clip == mBgmClip[ nID ] )
		{
			mBgmSource.Stop();
			if( mBgmNo == nID )
			{
				mBgmNo = -1;
			}
		}
		Destroy( mBgmClip[ nID ] );
		mBgmClip[ nID ] = null;
		return true;
	}


	public int PlayVoice( int nNo )
	{
		int play_num = 0;
		int ret_id = -1;
		int small_id = Int32.MaxValue;
		int small_count = -1;
		// Same search and stealing as PlaySe, without the null-clip check or a per-play volume;
		// voice sources keep the volume from SetVoiceVolume.
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			if( !mVoiceSource[mVoiceCount].isPlaying )
			{
				mVoiceSource[mVoiceCount].clip = mVoiceClip[ nNo ];
				mVoiceSource[mVoiceCount].Play();
				mVoiceID[mVoiceCount] = mVoiceUseCount;
				ret_id = mVoiceUseCount;
				mVoiceCount++;
				mVoiceCount %= VOICE_SOURCE_MAX;
				mVoiceUseCount++;
				break;
			}
			if( mVoiceID[mVoiceCount] < small_id )
			{
				small_id = mVoiceID[mVoiceCount];
				small_count = mVoiceCount;
			}
			mVoiceCount++;
			mVoiceCount %= VOICE_SOURCE_MAX;
			play_num++;
			if( play_num >= VOICE_SOURCE_MAX )
			{
				break;
			}
		}
		if( ret_id == -1 )
		{
			mVoiceSource[small_count].Stop();
			mVoiceSource[small_count].clip = mVoiceClip[ nNo ];
			mVoiceSource[small_count].Play();
			mVoiceID[small_count] = mVoiceUseCount;
			ret_id = mVoiceUseCount;
			mVoiceCount++;
			mVoiceCount %= VOICE_SOURCE_MAX;
			mVoiceUseCount++;
		}
		return ret_id;
	}

	public bool IsPlayVoice( int nID )
	{
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			if( mVoiceID[i] == nID )
			{
				if( mVoiceSource[i].isPlaying )
				{
					return true;
				}
				return false;
			}
		}
		return false;
	}
	
	public bool StopVoice( int nID )
	{
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			if( mVoiceID[i] == nID )
			{
				mVoiceSource[i].Stop();
				mVoiceSource[i].clip = null;
				return true;
			}
		}
		return false;
	}
	
	public bool PauseVoice( int nID )
	{
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			if( mVoiceID[i] == nID )
			{
				mVoiceSource[i].Pause();
				return true;
			}
		}
		return false;
	}
	
	public bool StartVoice( int nID )
	{
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			if( mVoiceID[i] == nID )
			{
				mVoiceSource[i].Play();
				return true;
			}
		}
		return false;
	}
	
	public bool SetLoopVoice( int nID , bool bLoop )
	{
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			if( mVoiceID[i] == nID )
			{
				mVoiceSource[i].loop = bLoop;
				return true;
			}
		}
		return false;
	}

	public void SetSeVolume( float fSet )
	{
		mSeVolume = fSet;
		// Overwrites every effect source, including per-ID volumes; PlaySe also resets a slot to
		// mSeVolume on each new play, so a per-ID volume lasts for that play only.
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			mSeSource[i].volume = mSeVolume;
		}
	}

	public bool SetSeVolume( float fSet , int nID )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				mSeSource[i].volume = fSet;
				return true;
			}
		}
		return false;
	}

	public float GetSeVolume()
	{
		return mSeVolume;
	}

	public float GetSeVolume( int nID )
	{
		for( int i = 0 ; i < SE_SOURCE_MAX ; i++ )
		{
			if( mSeID[i] == nID )
			{
				return mSeSource[i].volume;
			}
		}
		// An unknown ID returns 0, the same as a silent sound.
		return 0.0f;
	}

	public void SetBgmVolume( float fSet )
	{
		mBgmVolume = fSet;
		// During a fade, Update overwrites this source volume every frame.
		mBgmSource.volume = mBgmVolume;
	}
	
	public float GetBgmVolume()
	{
		return mBgmVolume;
	}

	public void SetVoiceVolume( float fSet )
	{
		mVoiceVolume = fSet;
		for( int i = 0 ; i < VOICE_SOURCE_MAX ; i++ )
		{
			mVoiceSource[ i ].volume = mVoiceVolume;
		}
	}
	
	public float GetVoiceVolume()
	{
		return mVoiceVolume;
	}
}
