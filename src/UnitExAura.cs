/*
 * Mirrors this aura horizontally to follow the facing of the player given to SetPlayer, checked
 * each LateUpdate while Rotate is true.
 */
using UnityEngine;

public class UnitExAura : MonoBehaviour
{
	public void SetPlayer(PlayerUnit cSet)
	{
		this.mPlayer = cSet;
	}

	private void LateUpdate()
	{
		if (this.Rotate && this.mPlayer != null)
		{
			bool flag = this.mPlayer.GetAnimRightFlag();
			// Scale is written only when facing changes, and mAnimRightFlag starts true to match
			// an unflipped scale.
			if (this.mAnimRightFlag != flag)
			{
				if (flag)
				{
					base.transform.localScale = new Vector3(1f, 1f, 1f);
				}
				else
				{
					base.transform.localScale = new Vector3(-1f, 1f, 1f);
				}
				this.mAnimRightFlag = flag;
			}
		}
	}

	private PlayerUnit mPlayer;

	public bool Rotate = true;

	private bool mAnimRightFlag = true;
}
