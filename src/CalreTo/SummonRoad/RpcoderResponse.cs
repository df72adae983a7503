/*
 * Defines one response type per server call; each is a set of public properties that a caller
 * fills by passing the raw reply to Parse. Parse(string) turns the text into a JsonData tree with
 * JsonMapper.ToObject and passes it to Parse(JsonData), which builds the object through the
 * Create<T> extension with a null argument. ToString goes the other way and builds a JSON object
 * by hand. It writes each property as a snake_case key and its value, and writes each list as an
 * array of its items' ToJson output. RpcoderError, at the end, carries an error type, a message
 * and a target scene, and has string constants for the error types.
 */
namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Card_scratch.reset.xml
	/// <summary>
	/// カード削りは報酬をまとめて入れるテーブルが異なり、通常の報酬とは組まないので個別で受ける
	// </summary>
	public class ResetScratchResponse
	{
		public ResetScratchResponse()
		{
	    }
		
	    /// <summary>
	    /// Rescode holds the reply's result code as a plain int; BuyFriendMaxResponse.Error gives
	    /// names to some of these values.
	    /// </summary>
	    public	int	Rescode { get; set; }
		
		public override string ToString ()
		{
			// Each entry is one "key":value fragment whose key is the snake_case form of the
			// property name, so Rescode is written as "rescode".
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
			};
			// string.Join puts commas only between fragments, so this single fragment becomes
			// {"rescode":…} with no trailing comma, and adding a fragment only means adding an
			// array entry.
			return "{" + string.Join(",", properties) + "}";
		}
		
		/// <summary>
		/// This overload only turns the text into a JsonData tree and defers to the JsonData
		/// overload, so both entry points build the object the same way; malformed text fails
		/// inside JsonMapper.ToObject before any object is built.
		/// </summary>
		public static ResetScratchResponse Parse(string json)
		{
			return ResetScratchResponse.Parse(JsonMapper.ToObject(json));
		}
		
		/// <summary>
		/// Accepts a tree that was already parsed, so a caller holding JsonData skips a second
		/// ToObject pass; the object itself comes from the Create&lt;T&gt; extension.
		/// </summary>
		public static ResetScratchResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<ResetScratchResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Scratch_pos.set.xml
	/// <summary>
	/// カード削りによって報酬をカードを削った位置を既読登録する
	// </summary>
	public class SetScratchedPosResponse
	{
		public SetScratchedPosResponse()
		{
	    }
		
	    /// <summary>
	    /// Like the reset reply, this reply holds nothing but its result code, so ToString gives a
	    /// one-key object.
	    /// </summary>
	    public	int	Rescode { get; set; }
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static SetScratchedPosResponse Parse(string json)
		{
			return SetScratchedPosResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static SetScratchedPosResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<SetScratchedPosResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: StepupGacha.get.xml
	/// <summary>
	/// ステップアップガチャ一覧を取得する
	// </summary>
	public class GetStepUpResponse
	{
		public GetStepUpResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
		/// <summary>
		/// StepupInfo must be non-null before ToString runs, because Select on a null list throws
		/// ArgumentNullException; an empty list is written as [].
		/// </summary>
		public	List<StepUpGachaContainer>	StepupInfo { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"stepup_info\":[" + string.Join(",", StepupInfo.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetStepUpResponse Parse(string json)
		{
			return GetStepUpResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetStepUpResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetStepUpResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Shop_friend_buymax.buy.xml
	/// <summary>
	/// フレンド数上限拡張購入
	// </summary>
	public class BuyFriendMaxResponse
	{
		public BuyFriendMaxResponse()
		{
	    }

		// Rescode の値 (BuyBadgeMax と同じ番号)
		public enum Error
		{
			Ok = 0,
			ShortJewel = 1001,
			OverLimit = 1101,
		}
		
	    public	int	Rescode { get; set; }
		
		/// <summary>
		/// UserBase is a list, so ToString writes it as a JSON array even when it holds a single
		/// UserBaseContainer.
		/// </summary>
		public	List<UserBaseContainer>	UserBase { get; set; }
		
		
		public override string ToString ()
		{
			// Rescode is written before user_base, and both fragments are always present, so
			// UserBase must be non-null here.
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static BuyFriendMaxResponse Parse(string json)
		{
			return BuyFriendMaxResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static BuyFriendMaxResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<BuyFriendMaxResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Shop_badge_buymax.buy.xml
	/// <summary>
	/// エンブレム数上限拡張購入
	// </summary>
	public class BuyBadgeMaxResponse
	{
		public BuyBadgeMaxResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
		/// <summary>
		/// Has the same shape as BuyFriendMaxResponse but declares no Error enum of its own.
		/// </summary>
		public	List<UserBaseContainer>	UserBase { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"user_base\":[" + string.Join(",", UserBase.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static BuyBadgeMaxResponse Parse(string json)
		{
			return BuyBadgeMaxResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static BuyBadgeMaxResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<BuyBadgeMaxResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Gvg_mission.get.xml
	/// <summary>
	/// GVGミッション一覧取得
	// </summary>
	public class GetMissionResponse
	{
		public GetMissionResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
		/// <summary>
		/// Each MissionGroupContainer is written with its own ToJson, so the layout of a group
		/// inside the array is set by that type and not here.
		/// </summary>
		public	List<MissionGroupContainer>	MissionGroupList { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"mission_group_list\":[" + string.Join(",", MissionGroupList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetMissionResponse Parse(string json)
		{
			return GetMissionResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetMissionResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetMissionResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Gvg_month_result.get.xml
	/// <summary>
	/// GVG月間ランキングを取得する
	// </summary>
	public class GetGvgMonthRankingResponse
	{
		public GetGvgMonthRankingResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
		/// <summary>
		/// RankingSelf is a list and is written as an array, like the user and clan lists that
		/// follow.
		/// </summary>
		public	List<GvgMonthRankingSelfContainer>	RankingSelf { get; set; }
		
		public	List<GvgMonthRankingContainer>	RankingListUser { get; set; }
		
		public	List<GvgMonthRankingClanContainer>	RankingListClan { get; set; }
		/// <summary>
		/// 検索された年
		// </summary>
		public	int	Year { get; set; }
		/// <summary>
		/// 検索された月
		// </summary>
		public	int	Monh { get; set; }
		/// <summary>
		/// 次が存在する年
		// </summary>
		public	int	NextYear { get; set; }
		/// <summary>
		/// 次が存在する月
		// </summary>
		public	int	NextMonh { get; set; }
		/// <summary>
		/// 前が存在する年
		// </summary>
		public	int	PrevYear { get; set; }
		/// <summary>
		/// 前が存在する月
		// </summary>
		public	int	PrevMonh { get; set; }
		
		
		public override string ToString ()
		{
			// The three lists come first, then the searched year and month and their next and
			// previous neighbours; all ten fragments are always written, so every list must be
			// non-null. The month keys are monh, next_monh and prev_monh, spelled as the
			// properties are.
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"ranking_self\":[" + string.Join(",", RankingSelf.Select(i => i.ToJson()).ToArray()) + "]",
				"\"ranking_list_user\":[" + string.Join(",", RankingListUser.Select(i => i.ToJson()).ToArray()) + "]",
				"\"ranking_list_clan\":[" + string.Join(",", RankingListClan.Select(i => i.ToJson()).ToArray()) + "]",
				"\"year\":" + Year.ToJson(),
				"\"monh\":" + Monh.ToJson(),
				"\"next_year\":" + NextYear.ToJson(),
				"\"next_monh\":" + NextMonh.ToJson(),
				"\"prev_year\":" + PrevYear.ToJson(),
				"\"prev_monh\":" + PrevMonh.ToJson(),
			};
			// An empty ranking list still yields a valid object, because each list becomes []
			// rather than being left out.
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetGvgMonthRankingResponse Parse(string json)
		{
			return GetGvgMonthRankingResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetGvgMonthRankingResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetGvgMonthRankingResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Gvg_ranking_history.get.xml
	/// <summary>
	/// GVGの月間勝利数ランキングのログを取得する
	// </summary>
	public class GetGvgRankingHistoryResponse
	{
		public GetGvgRankingHistoryResponse()
		{
	    }
		
		/// <summary>
		/// Declares no Rescode, so the parsed object has no result code to check and its only
		/// content is the History list.
		/// </summary>
		public	List<GvgMonthRankingHistoryContainer>	History { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"history\":[" + string.Join(",", History.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetGvgRankingHistoryResponse Parse(string json)
		{
			return GetGvgRankingHistoryResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetGvgRankingHistoryResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetGvgRankingHistoryResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: News.read.xml
	/// <summary>
	/// メインループ中の報酬ダイアログで表示する新着・緊急メンテの表示を行う。
	/// 実質読んだフラグを立てる。レスポンスがあれば成功。
	// </summary>
	public class ReadNewsResponse
	{
		public ReadNewsResponse()
		{
	    }
		
		public override string ToString ()
		{
			// With no properties the array is empty, string.Join returns an empty string, and
			// ToString gives {}.
			var properties = new string[] {
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static ReadNewsResponse Parse(string json)
		{
			return ReadNewsResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static ReadNewsResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<ReadNewsResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Payment.get_rakuten.xml
	/// <summary>
	/// ジュエル購入可能なアイテムのID一覧を取得する
	// </summary>
	public class GetPaymentItemListRakutenResponse
	{
		public GetPaymentItemListRakutenResponse()
		{
	    }
		
		/// <summary>
		/// This reply has only PaymentItemList and no Rescode, so ToString writes a single
		/// payment_item_list array.
		/// </summary>
		public	List<PaymentItemContainer>	PaymentItemList { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"payment_item_list\":[" + string.Join(",", PaymentItemList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetPaymentItemListRakutenResponse Parse(string json)
		{
			return GetPaymentItemListRakutenResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetPaymentItemListRakutenResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetPaymentItemListRakutenResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Payment.android_rakuten.xml
	/// <summary>
	/// RPCD 取得したRAKUTENの値を詰めて、購入承認の通信を行う
	// </summary>
	public class PaymentAndroidRakutenResponse
	{
		public PaymentAndroidRakutenResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		/// <summary>
		/// SKU数量
		// </summary>
		public	int	Juel { get; set; }
		
		
		/// <summary>
		/// Juel is written after rescode, as whatever its int ToJson gives, in the same order as
		/// the properties.
		/// </summary>
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"juel\":" + Juel.ToJson(),
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static PaymentAndroidRakutenResponse Parse(string json)
		{
			return PaymentAndroidRakutenResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static PaymentAndroidRakutenResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<PaymentAndroidRakutenResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Card.onprogress_sp_list.xml
	/// <summary>
	/// 経過時間SPを取得する。
	// </summary>
	public class GetSpCardListResponse
	{
		public GetSpCardListResponse()
		{
	    }
		
		/// <summary>
		/// SpCardList holds UserDetailCardContainer entries, the same element type that
		/// GetEventRoundOneTopResponse uses for its own SpCardList.
		/// </summary>
		public	List<UserDetailCardContainer>	SpCardList { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"sp_card_list\":[" + string.Join(",", SpCardList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetSpCardListResponse Parse(string json)
		{
			return GetSpCardListResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetSpCardListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetSpCardListResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Event_supporter.get_sp_list.xml
	/// <summary>
	/// 経過時間SPが取得できる助っ人一覧取得
	// </summary>
	public class GetSpSupporterListResponse
	{
		public GetSpSupporterListResponse()
		{
	    }
		
		/// <summary>
		/// SupportUserList uses SupportUserListContainer, the same element type as the supporter
		/// list in GetEventRoundOneTopResponse.
		/// </summary>
		public	List<SupportUserListContainer>	SupportUserList { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"support_user_list\":[" + string.Join(",", SupportUserList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetSpSupporterListResponse Parse(string json)
		{
			return GetSpSupporterListResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetSpSupporterListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetSpSupporterListResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Event_round_one.top.xml
	/// <summary>
	/// 降誕祭我が世の春TOPで必要な値を取得する
	// </summary>
	public class GetEventRoundOneTopResponse
	{
		public GetEventRoundOneTopResponse()
		{
	    }
		
		/// <summary>
		/// This reply gathers three lists at once: the event quests, plus the same supporter and SP
		/// card lists that GetSpSupporterListResponse and GetSpCardListResponse each carry alone.
		/// </summary>
		public	List<EventQuestContainer>	EventQuestList { get; set; }
		
		public	List<SupportUserListContainer>	SupportUserList { get; set; }
		
		public	List<UserDetailCardContainer>	SpCardList { get; set; }
		
		
		public override string ToString ()
		{
			// All three lists must be non-null for ToString; an empty one is written as [].
			var properties = new string[] {
				"\"event_quest_list\":[" + string.Join(",", EventQuestList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"support_user_list\":[" + string.Join(",", SupportUserList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"sp_card_list\":[" + string.Join(",", SpCardList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetEventRoundOneTopResponse Parse(string json)
		{
			return GetEventRoundOneTopResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetEventRoundOneTopResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetEventRoundOneTopResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Achievedlist.get_android.xml
	/// <summary>
	/// 取得済み実績IDリスト
	// </summary>
	public class GetAndroidAchievedListResponse
	{
		public GetAndroidAchievedListResponse()
		{
	    }
		
		public	List<AchievedContainer>	AchievedList { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"achieved_list\":[" + string.Join(",", AchievedList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetAndroidAchievedListResponse Parse(string json)
		{
			return GetAndroidAchievedListResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetAndroidAchievedListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetAndroidAchievedListResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	/// <summary>
	/// 取得済み実績IDリスト
	// </summary>
	public class GetIosAchievedListResponse
	{
		/// <summary>
		/// Has the same layout as GetAndroidAchievedListResponse, with AchievedList written under
		/// the same achieved_list key.
		/// </summary>
		public GetIosAchievedListResponse()
		{
	    }
		
		public	List<AchievedContainer>	AchievedList { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"achieved_list\":[" + string.Join(",", AchievedList.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetIosAchievedListResponse Parse(string json)
		{
			return GetIosAchievedListResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetIosAchievedListResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetIosAchievedListResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Event_collabo.top.xml
	/// <summary>
	/// コラボイベントトップページで必要な値を取得する
	// </summary>
	public class GetEventCollaboTopResponse
	{
		public GetEventCollaboTopResponse()
		{
	    }
		
		public	List<EventQuestContainer>	EventQuestList { get; set; }
		
		/// <summary>
		/// RewardList holds PresentContainer entries, which are written through their own ToJson.
		/// </summary>
		public	List<PresentContainer>	RewardList { get; set; }
		
		/// <summary>
		/// StartDateUt and EndDateUt are longs, so ToString writes them as bare numbers and not as
		/// date strings.
		/// </summary>
		public	long	StartDateUt { get; set; }
		
		public	long	EndDateUt { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"event_quest_list\":[" + string.Join(",", EventQuestList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"reward_list\":[" + string.Join(",", RewardList.Select(i => i.ToJson()).ToArray()) + "]",
				"\"start_date_ut\":" + StartDateUt.ToJson(),
				"\"end_date_ut\":" + EndDateUt.ToJson(),
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static GetEventCollaboTopResponse Parse(string json)
		{
			return GetEventCollaboTopResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static GetEventCollaboTopResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<GetEventCollaboTopResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// 端末情報をサーバーに送信する
	// 端末情報や起動日数情報送信後、新作プッシュが届くので登録が必要である
	public class CheckDeviceTokenResponse
	{
		public CheckDeviceTokenResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
	    /// <summary>
	    /// Result is a second int next to Rescode, and ToString writes it under the key result.
	    /// </summary>
	    public	int	Result { get; set; }
		
		
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"result\":" + Result.ToJson(),
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static CheckDeviceTokenResponse Parse(string json)
		{
			return CheckDeviceTokenResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static CheckDeviceTokenResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<CheckDeviceTokenResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Message.delete_all.xml
	/// <summary>
	/// 親しみメッセージ全て削除
	// </summary>
	public class DeleteMessageAllResponse
	{
		public DeleteMessageAllResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
		public	List<MessageContainer>	Messagelist { get; set; }
		
		
		public override string ToString ()
		{
			// Messagelist is written under the key messagelist in lowercase, with no underscore,
			// because the property name has no inner capital.
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
				"\"messagelist\":[" + string.Join(",", Messagelist.Select(i => i.ToJson()).ToArray()) + "]",
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static DeleteMessageAllResponse Parse(string json)
		{
			return DeleteMessageAllResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static DeleteMessageAllResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<DeleteMessageAllResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	using System.Collections.Generic;
	using LitJson;
	using LitJson.CalreTo;
	using System.Linq;
	
	// server_api: Message.read.xml
	/// <summary>
	/// 親しみメッセージを既読する
	// </summary>
	public class SetMessageStatusResponse
	{
		public SetMessageStatusResponse()
		{
	    }
		
	    public	int	Rescode { get; set; }
		
		/// <summary>
		/// This reply holds only Rescode, the same shape as the scratch replies at the top.
		/// </summary>
		public override string ToString ()
		{
			var properties = new string[] {
				"\"rescode\":" + Rescode.ToJson(),
			};
			return "{" + string.Join(",", properties) + "}";
		}
		
		public static SetMessageStatusResponse Parse(string json)
		{
			return SetMessageStatusResponse.Parse(JsonMapper.ToObject(json));
		}
		
		public static SetMessageStatusResponse Parse(JsonData jsonData)
		{
			return jsonData.Create<SetMessageStatusResponse>(null);
		}
	}
}

namespace CalreTo.SummonRoad
{
	/// <summary>
	/// Holds the details of a failed call; its three values are fixed by the constructor because
	/// the setters are private.
	/// </summary>
	public class RpcoderError
	{
        /// <summary>
        /// These constants name the strings used for ErrorType, but the constructor takes any
        /// string and does not check it against them.
        /// </summary>
        public const string RESTART  = "RESTART";
        public const string RETENTION = "RETENTION";
        public const string TRANSITION = "TRANSITION";
        public const string RELOAD = "RELOAD";
        public const string UPDATE = "UPDATE";
        public const string TIMEOUT = "TIMEOUT";
        public const string SESSION_TIMEOUT = "SESSION_TIMEOUT";
        public const string PARSE_ERROR = "PARSE_ERROR";

		/// <summary>
		/// All three arguments are stored exactly as given, null included, with no checks.
		/// </summary>
		public RpcoderError(string errorType, string message, string targetScene)
		{
			this.ErrorType = errorType;
			this.Message = message;
			this.TargetScene = targetScene;
		}

		public string ErrorType { get; private set; }
		public string Message { get; private set; }
		public string TargetScene { get; private set; }
	}
}
