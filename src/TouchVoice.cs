/*
 * Plays a loading-screen voice when the object is pressed while the tips panel is shown, unless
 * the voice it last started is still playing. Normal loads play voice 0, or 1 or 2 for the
 * character; collaboration loads pick 0 to 2 once their clips are loaded, and the id is shared
 * with mSub.
 */
using UnityEngine;

public class TouchVoice : MonoBehaviour
{
	public	BattleLoadAsync	mBattleLoad;
	public	AudioManager	mAudio;
	public	bool			mChar;
	public	int				PlayID	= -1;
	public	TouchVoice		mSub;
	public	GameObject		TipsObj;

	void OnPress( bool pressed )
	{
		if( TipsObj.activeSelf )
		{
			if( pressed )
			{
				if( !mBattleLoad.GetCollaboFlag() )
				{
					if( !mAudio.IsPlayVoice( PlayID ) )
					{
						int nPlayNo = 0;
						if( !mChar )
						{
							nPlayNo			= 0;
						}
						else
						{
							nPlayNo			= Random.Range(1, 3);
						}
						PlayID			= mAudio.PlayVoice( nPlayNo );
						if( mSub != null )
						{
							mSub.PlayID	= PlayID;
						}
					}
				}
				else
				{
					if( mBattleLoad.GetCollaboLoad() )
					{
						if( !mAudio.IsPlayVoice( PlayID ) )
						{
							int nPlayNo	= 0;
							nPlayNo		= Random.Range(0, 3);
							PlayID		= mAudio.PlayVoice( nPlayNo );
							if( mSub != null )
							{
								mSub.PlayID	= PlayID;
							}
						}
					}
				}
			}
		}
	}
}
