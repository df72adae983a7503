/*
 * Runs a gacha draw through the connection task queue in two forms, chosen at compile time by the
 * callback's response type: RunGachaResponse goes to Con.RunGacha and RunGachaExResponse to
 * Con.RunGachaEx. Both pass code 0 to the callback and any other code to _Error; a transport
 * failure goes to RunGachaError, which leaves for the home menu instead of retrying.
 */
using CalreTo.SummonRoad;
using System;
using UnityEngine;

namespace MyPageConnectAPI
{
	public static class RunGacha
	{
		public static void Request(int gacha_list_id, int amount, Action<RunGachaResponse> res_success)
		{
			dataContainer.Cm.setTask(dataContainer.Con.RunGacha(gacha_list_id, amount, delegate(RunGachaResponse res)
			{
				Debug.Log("res.Rescode : " + res.Rescode);
				dataContainer.Cm.finish();
				int rescode = res.Rescode;
				if (rescode == 0)
				{
					if (res_success != null)
					{
						res_success(res);
					}
				}
				else
				{
					RunGacha._Error(res.Rescode);
				}
			}, RunGacha.RunGachaError(), null, null));
		}

		public static void Request(int gacha_list_id, int amount, Action<RunGachaExResponse> res_success)
		{
			dataContainer.Cm.setTask(dataContainer.Con.RunGachaEx(gacha_list_id, amount, delegate(RunGachaExResponse res)
			{
				Debug.Log("res.Rescode : " + res.Rescode);
				dataContainer.Cm.finish();
				int rescode = res.Rescode;
				if (rescode == 0)
				{
					if (res_success != null)
					{
						res_success(res);
					}
				}
				else
				{
					RunGacha._Error(res.Rescode);
				}
			}, RunGacha.RunGachaError(), null, null));
		}

		/// <summary>
		/// Maps a result code to a confirmation popup: 4 returns to LotoMenu, 9001 and 9002 change
		/// scene, 2 and 3 report too few jewels or friend points, and anything else is also logged
		/// as an error.
		/// </summary>
		private static void _Error(int rescode)
		{
			string text = string.Empty;
			Action<PopupMessage> ok_action = null;
			if (rescode == 4)
			{
				text = "最新の情報がリリースされています。\n召喚をキャンセルして、最新の情報を取得します。"; ok_action = delegate(PopupMessage x)
				{
					x.close();
					MyPageTransControl.Instance.Trans("LotoMenu", null);
				};
			}
			else if (rescode == 9001)
			{
				text = "新しい配信データがあります。\nロードするためにホームに戻ります。"; ok_action = delegate(PopupMessage x)
				{
					x.close();
					MainMenu.GetInstance().ChangeSceneFade("MyPage");
				};
			}
			else if (rescode == 9002)
			{
				text = "新しい配信データがあります。\nロードするためにタイトルに戻ります。"; ok_action = delegate(PopupMessage x)
				{
					x.close();
					MainMenu.GetInstance().ChangeSceneFade("Title");
				};
			}
			else if (rescode == 2)
			{
				text = "ジュエルが足りません。";
			}
			else if (rescode == 3)
			{
				text = "フレンドポイントが足りません。";
			}
			else
			{
				text = "エラーが発生しました。";
				Debug.LogError("原因不明のエラー \n");
			}
			// Codes 2, 3 and unknown codes leave ok_action null, so their OK button is given no
			// action.
			WaitIcon.Stop();
			PopupMessage.Builder builder = new PopupMessage.Builder();
			builder.setTitle("確認").setText(text).addButton(PopupButton.typeOk, ok_action).open();
		}

		private static RpcoderErrorHandler RunGachaError()
		{
			RpcoderErrorHandler rpcoderErrorHandler = delegate(string errorType, string message, string targetScene, object errorData)
			{
				WaitIcon.Stop();
				string text = "通信に失敗しました。" + Global.getErrorCauseString(errorData) + "\nホームに戻ります。";
				PopupMessage.Builder builder = new PopupMessage.Builder();
				builder.setTitle("確認").setText(text).addButton(PopupButton.typeOk, delegate(PopupMessage x)
				{
					x.close();
					// Sets the card-list reload flag before leaving, the same flag
					// UserCardList.Request clears after a successful fetch.
					dataContainer.IsReloadUserCardList = true;
					MyPageTransControl.Instance.Trans("HomeTopMenu", null);
				}).open();
			};
			return rpcoderErrorHandler;
		}
	}
}
