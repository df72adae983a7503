using UnityEngine;

/// <summary>
/// Destroys its GameObject once the animation playing on Anim has run to its end. A looping state
/// never ends, so such an object stays.
/// </summary>
public class AutoDestructMecanim : MonoBehaviour
{
	public Animator Anim;

	void Update()
	{
		AnimatorStateInfo info = Anim.GetCurrentAnimatorStateInfo(0);
		if (!info.loop && info.normalizedTime >= 1.0f)
		{
			Destroy(this.gameObject);
		}
	}
}
