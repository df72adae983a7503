/*
 * Tracks a BP pool and a free-rest countdown locally between server fetches, counting whole
 * seconds of Time.realtimeSinceStartup. SetParam must be called first with a server snapshot; it
 * stores a copy and derives how long one BP takes to recover. UpdateMusouInfo then subtracts the
 * seconds elapsed since its previous call from the stored countdowns, recomputes BP from what is
 * left and records the new timestamp, so every read through it or GetMusouInfo advances the shared
 * state.
 */
using System;
using LitJson.CalreTo;
using UnityEngine;

public class MusouBPManager : MonoBehaviour
{
	//=========================================================================================
	// メンバ登録
	//=========================================================================================
	MusouInfoContainer m_InfoParam;

	long m_LastUpdateTime;

	long m_OneBPRestTime;		//一つのBP の回復時間

	//=========================================================================================
	// プロパティ
	//=========================================================================================
	public MusouInfoContainer Param { get { return m_InfoParam; } private set { m_InfoParam = value; } }

	public void SetParam(MusouInfoContainer info_param,float last_get_time)
	{
		m_InfoParam = info_param.Clone();

		m_LastUpdateTime = (long)last_get_time;

		long max_num = info_param.max_bp - info_param.bp;
		// Remaining total time minus the partial time of the next BP, split over the other missing
		// BPs: max_bp 10, bp 7, total 250 and next 50 give 200 / 2 = 100 seconds each.
		if(max_num > 1) m_OneBPRestTime = (info_param.max_bp_recovery_time - info_param.bp_recovery_time)/ (max_num - 1);
		else m_OneBPRestTime = info_param.bp_recovery_time;
	}

	//制約付きアップデート
	public bool UpdateMusouInfo(out MusouInfoContainer musou_info,bool seconds_check=true)
	{
		long time_now = (long)Time.realtimeSinceStartup;
		long sub_sec = time_now - m_LastUpdateTime;
		
		if (seconds_check &&  sub_sec == 0)
		{
			//計算直後のために更新しない
		}
		else
		{
			//BPの計算
			UpdateBP(sub_sec,seconds_check);
			UpdateFreeRest(sub_sec, seconds_check);
		}
		m_LastUpdateTime = time_now;
		musou_info = m_InfoParam;
		return (sub_sec != 0);
	}

	public MusouInfoContainer GetMusouInfo(bool seconds_check = true)
	{
		MusouInfoContainer ret = new MusouInfoContainer();
		UpdateMusouInfo(out ret, seconds_check);
		return ret;
	}



	//BPの更新
	void UpdateBP(long delta, bool update_check = true)
	{
		if (m_InfoParam == null) return;

		m_InfoParam.max_bp_recovery_time = Math.Max(m_InfoParam.max_bp_recovery_time - delta, 0);
		m_InfoParam.bp_recovery_time = m_InfoParam.max_bp_recovery_time % Math.Max(m_OneBPRestTime,1);

		//BPの回復時間から未回復のBP数量を計算し、最大BPから引く
		int recovery_bp = 0;
		if(m_InfoParam.max_bp_recovery_time > 0 && m_OneBPRestTime > 0)
		{
			// Counts BPs still missing: a total of 190 at 100 per BP gives 1 full plus 1 partial,
			// so bp becomes max_bp - 2 and bp_recovery_time is 90.
			recovery_bp = (int)(m_InfoParam.max_bp_recovery_time / m_OneBPRestTime);
			recovery_bp += ( m_InfoParam.bp_recovery_time > 0 ? 1 : 0  );
		}
		m_InfoParam.bp = m_InfoParam.max_bp - recovery_bp;
	}

	//フリーレストの残りカウントを計算
	void UpdateFreeRest(long delta, bool update_check = true)
	{
		//リセットカウントダウンを計算する
		long numBefore = m_InfoParam.free_rest_reset_time;
		long numAfter = m_InfoParam.free_rest_reset_time - delta;
		if (numBefore > 0 && numAfter <= 0)
		{
			m_InfoParam.num_free_rest = 1;
		}
		m_InfoParam.free_rest_reset_time = Math.Max(numAfter, 0);
	}


	public long GetBPRestTime() { return m_InfoParam.max_bp_recovery_time % Math.Max(m_OneBPRestTime, 1); }
	public long GetFreeRestTime() { return m_InfoParam.free_rest_reset_time; }
}
