/*
 * Plays the new-card animation, whose OnEnableCallAction component runs the action given to
 * SetNewVoiceTrigger. SeekEnd only moves forward to 0.7 and never back, and IsNewEffectEnd is true
 * once normalized time reaches 1.
 */
using UnityEngine;
using System;

public class GachaEffectNew : MonoBehaviour
{
	[SerializeField]
	private Animator m_Animator;

	[SerializeField]
	private OnEnableCallAction m_NewVoiceTrigger;

	public void Play()
	{
		m_Animator.gameObject.SetActive(true);

		m_Animator.Play("ani_loto_result_new");
	}

	public void SeekEnd()
	{
		AnimatorStateInfo prestateinfo = m_Animator.GetCurrentAnimatorStateInfo(0);
		int index = prestateinfo.nameHash;
		//normalizedtimeが1付近になるとVoiceが二重で再生される
		if(m_Animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 0.7f)
			m_Animator.Play(index, -1, 0.7f);
	}

	public void SetNewVoiceTrigger(System.Action act)
	{
		m_NewVoiceTrigger.m_Action = act;
	}

	public bool IsNewEffectEnd()
	{
		if (m_Animator.GetCurrentAnimatorStateInfo (0).normalizedTime < 1f)
			return false;

		return true;
	}
}
