/*
 * Formats an elapsed time as a short Japanese "ago" label in the largest nonzero unit. It uses
 * days capped at 99, else hours, else minutes, else 0 minutes. GetLastLoginTime measures from a
 * DateTime up to the local current time. GetLastTime takes a millisecond duration and uses its
 * absolute value.
 */
using UnityEngine;
using System;

public class SummonUtil
{
	public SummonUtil() {}

	/// <summary>
	/// 最終操作日時からの時間を取得
	/// 日数は最大99日前まで
	/// 1分前未満の場合は0分前とする
	/// </summary>
	public static string GetLastLoginTime(System.DateTime last_time)
	{
		System.DateTime		crnt_time	= System.DateTime.Now;
		// If last_time is in the future, the span is negative and no field is positive, so the
		// result is the zero-minute label.
		System.TimeSpan		time		= crnt_time - last_time;
		bool				set			= false;
		int					wk			= 0;
		string				info		= null;

		/*日付け差異判定*/
		if(time.Days > 0) {
			/*n日前判定値に値が存在*/
			set		= true;
			wk		= time.Days;
			/*最大数を超える場合はオーバーしないように調整*/
			if(wk > 99) { wk = 99; }
			info	= wk.ToString() + "日前";
		}
		/*フラグがOFFの場合*/
		if(!set && time.Hours > 0) {
			set		= true;
			wk		= time.Hours;
			info	= wk.ToString() + "時間前";
		}
		if(!set && time.Minutes > 0) {
			set		= true;
			wk		= time.Minutes;
			info	= wk.ToString() + "分前";
		}
		/*いずれにも該当しない場合は0分前*/
		if(!set) {
			info	= wk.ToString() + "分前";
		}

		return info;
	}

	/// <summary>
	/// 引数の時間データからの経過時間を取得
	/// 引数はミリ秒
	/// </summary>
	public static string GetLastTime(long last_time_mill_second)
	{
		/*-値が来た場合は+へ補正*/
		if(last_time_mill_second < 0) { last_time_mill_second = -last_time_mill_second; }
		/*ミリ秒を時間に変換*/
		long				calc		= last_time_mill_second * 10000;
		// TimeSpan ticks are 100 ns, hence milliseconds times 10000; e.g. 5,400,000 ms is 1 h 30
		// min and yields the hours label with 1.
		TimeSpan			time		= new TimeSpan(calc);
		bool				set			= false;
		int					wk			= 0;
		string				info		= null;

		/*日付け差異判定*/
		if(time.Days > 0) {
			/*n日前判定値に値が存在*/
			set		= true;
			wk		= time.Days;
			/*最大数を超える場合はオーバーしないように調整*/
			if(wk > 99) { wk = 99; }
			info	= wk.ToString() + "日前";
		}
		/*フラグがOFFの場合*/
		if(!set && time.Hours > 0) {
			set		= true;
			wk		= time.Hours;
			info	= wk.ToString() + "時間前";
		}
		if(!set && time.Minutes > 0) {
			set		= true;
			wk		= time.Minutes;
			info	= wk.ToString() + "分前";
		}
		/*いずれにも該当しない場合は0分前*/
		if(!set) {
			info	= wk.ToString() + "分前";
		}

		return info;
	}
}
