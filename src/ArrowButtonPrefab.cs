/*
 * Switches an arrow button between an active look (ON animation, white sprite, collider enabled)
 * and an inactive one (OFF animation, gray sprite, collider disabled).
 */
using UnityEngine;

public class ArrowButtonPrefab : MonoBehaviour
{
	[SerializeField]
	private Animator MyAnimator;

	[SerializeField]
	private UISprite MyUISprite;

	[SerializeField]
	private Collider MyCollider;

	public void Play()
	{
		// Clearing the opposite trigger first stops a pending OFF from firing after ON when Stop
		// and Play come close together.
		MyAnimator.ResetTrigger ("OFF");
		MyAnimator.SetTrigger ("ON");
		MyUISprite.color = Color.white;
		MyCollider.enabled = true;
	}

	public void Stop()
	{
		MyAnimator.ResetTrigger ("ON");
		MyAnimator.SetTrigger ("OFF");
		MyUISprite.color = Color.gray;
		MyCollider.enabled = false;
	}
}
