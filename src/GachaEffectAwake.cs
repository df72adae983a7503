/*
 * Puts the card texture on both awaken textures and plays the awaken animation. SeekEnd jumps
 * layer 0's current state to its end, and IsAwakeEffectEnd is true once normalized time reaches 1.
 */
using UnityEngine;

public class GachaEffectAwake : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private UITexture m_Texture1;
	
	[SerializeField]
	private UITexture m_Texture2;

	public void SetTexture(Texture tex)
	{
		m_Texture1.mainTexture = tex;
		m_Texture2.mainTexture = tex;
	}

	public void Play()
	{
		m_Animator.gameObject.SetActive(true);

		m_Animator.Play("ani_awaken");
	}

	public void SeekEnd()
	{
		int layerId = m_Animator.GetCurrentAnimatorStateInfo(0).nameHash;
		m_Animator.Play(layerId, -1, 1f); // layerIdと同じアニメーションを最後までシーク
	}

	public bool IsAwakeEffectEnd()
	{
		if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f)
			return false;

		return true;
	}
}
