/*
 * Holds the reply objects for card, deck, chat, item and shop requests. Each one is a plain set of
 * public properties with a hand-written JSON writer and two static readers. Reading runs from a
 * string through LitJson.JsonMapper.ToObject into the JsonData overload of Parse, which hands off
 * to a Create extension call typed by the target class. Writing runs through ToString, which
 * builds the text piece by piece: JsonExtensions.ToJson writes each scalar and each list element
 * writes itself with its own ToJson. The classes have no static fields and share no code, so each
 * instance stands alone.
 */
namespace CalreTo.SummonRoad {
    using System;
    using System.Linq;
    
/// <summary>
/// Carries a result code, a money amount, and the user's card and deck lists. Its fields, keys and
/// key order match CompositionCardResponse and CompositionCardExResponse exactly.
/// </summary>
public class PayoutCardResponse {
        public PayoutCardResponse() {
        }
        public int Rescode { get; set; }
        public int Money { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }
                /// <summary>
                /// Each part is a "key":value string with a snake_case key. Joining the parts with
                /// commas and wrapping them in braces gives one JSON object whose keys always come
                /// out in this fixed order. Both lists must be non-null, because Enumerable.Select
                /// throws ArgumentNullException on a null source. An empty list writes as []
                /// because String.Join over no items returns an empty string.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"money\":" + JsonExtensions.ToJson(Money),
                        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
                    };

                    // For example, if the card list holds two entries whose ToJson returns A and
                    // B, the card part reads "user_card_list":[A,B] and the whole object has four
                    // comma-separated members.
                    return "{" + string.Join(",", parts) + "}";
                }
        /// <summary>
        /// Parses the text into a JsonData tree and then delegates to the JsonData overload.
        /// Nothing here catches errors, so malformed text fails inside JsonMapper before any object
        /// is built.
        /// </summary>
        public static PayoutCardResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static PayoutCardResponse Parse(LitJson.JsonData jsonData) {
                    // The null is cast so that the argument has the static type
                    // PayoutCardResponse, which is how this Create call is resolved for this
                    // class. The null value itself carries no data.
                    return jsonData.Create((PayoutCardResponse) null);
                }
    }

/// <summary>
/// Holds two ints. IsLock is an int, not a bool, so it is written through the int overload of
/// JsonExtensions.ToJson like the result code.
/// </summary>
public class UpdateCardLockResponse {
        public UpdateCardLockResponse() {
        }
        public int Rescode { get; set; }
        public int IsLock { get; set; }
                /// <summary>
                /// This class has no list properties, so unlike the card replies its ToString
                /// cannot throw on a null list.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"is_lock\":" + JsonExtensions.ToJson(IsLock)
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static UpdateCardLockResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                /// <summary>
                /// Uses the same typed-null hand-off as every other Parse(JsonData) in this
                /// namespace, with only the cast type changed.
                /// </summary>
                public static UpdateCardLockResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((UpdateCardLockResponse) null);
                }
    }
/// <summary>
/// Has the same four properties and the same writer as PayoutCardResponse. Because nothing is
/// shared between the two, a key renamed in one writer stays unchanged in the other.
/// </summary>
public class CompositionCardResponse {
        public CompositionCardResponse() {
        }
        public int Rescode { get; set; }
        public int Money { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }
                /// <summary>
                /// Both list properties must be set, even to empty lists, before this is called, or
                /// the Select call throws.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"money\":" + JsonExtensions.ToJson(Money),
                        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static CompositionCardResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static CompositionCardResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((CompositionCardResponse) null);
                }
    }
/// <summary>
/// Is a third copy of the payout and composition shape: result code, money, card list and deck
/// list, written in that order.
/// </summary>
public class CompositionCardExResponse {
        public CompositionCardExResponse() {
        }
        public int Rescode { get; set; }
        public int Money { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"money\":" + JsonExtensions.ToJson(Money),
                        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static CompositionCardExResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static CompositionCardExResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((CompositionCardExResponse) null);
                }
    }
/// <summary>
/// Carries no result code, only three lists. EvolutionAfterCard holds master-card containers, while
/// the other card replies hold user detail-card containers.
/// </summary>
public class GetEvolutionInfoResponse {
        public GetEvolutionInfoResponse() {
        }
        public System.Collections.Generic.List<LitJson.CalreTo.MasterCardContainer> EvolutionAfterCard { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.EvolutionContainer> EvolutionInfo { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer> UserItemList { get; set; }
                /// <summary>
                /// All three lists are read unconditionally, so a reply parsed without one of them
                /// cannot be written back until that property is assigned.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"evolution_after_card\":[" + String.Join(",", EvolutionAfterCard.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"evolution_info\":[" + String.Join(",", EvolutionInfo.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_item_list\":[" + String.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static GetEvolutionInfoResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static GetEvolutionInfoResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((GetEvolutionInfoResponse) null);
                }
    }
/// <summary>
/// Is the widest reply in the namespace, with three ints, five lists and two ticket counts.
/// ResultCardList and UserCardList use the same container type but are kept under separate keys.
/// </summary>
public class EvolutionCardResponse {
        public EvolutionCardResponse() {
        }
        public int Rescode { get; set; }
        public int State { get; set; }
        public int Money { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer> ResultCardList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserBadgeContainer> UserBadgeList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer> UserItemList { get; set; }
        public int NumPaybackTicket { get; set; }
        public int Ticket { get; set; }
                /// <summary>
                /// Writes ten parts in a fixed order: rescode, state and money, then the result,
                /// card, deck, badge and item lists, then num_payback_ticket and ticket. Each of
                /// the five lists must be non-null.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"state\":" + JsonExtensions.ToJson(State),
                        "\"money\":" + JsonExtensions.ToJson(Money),
                        "\"result_card_list\":[" + String.Join(",", ResultCardList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_badge_list\":[" + String.Join(",", UserBadgeList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_item_list\":[" + String.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"num_payback_ticket\":" + JsonExtensions.ToJson(NumPaybackTicket),
                        "\"ticket\":" + JsonExtensions.ToJson(Ticket)
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        /// <summary>
        /// Uses the same string-to-JsonData path as the other readers; only the final typed Create
        /// call differs.
        /// </summary>
        public static EvolutionCardResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static EvolutionCardResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((EvolutionCardResponse) null);
                }
    }
/// <summary>
/// Carries a result code and the deck list alone.
/// </summary>
public class UpdateDeckResponse {
        public UpdateDeckResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDeckContainer> UserDeckList { get; set; }
                /// <summary>
                /// An empty deck list writes as "user_deck_list":[], while a null one throws in
                /// Select.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"user_deck_list\":[" + String.Join(",", UserDeckList.Select(i => i.ToJson()).ToArray()) + "]"
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static UpdateDeckResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static UpdateDeckResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((UpdateDeckResponse) null);
                }
    }

/// <summary>
/// Carries only a result code.
/// </summary>
public class ExtendCardMaxResponse {
        public ExtendCardMaxResponse() {
        }
        public int Rescode { get; set; }
        /// <summary>
        /// With a single part, the comma join adds no separators, so the output is one member
        /// inside braces.
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode)
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static ExtendCardMaxResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static ExtendCardMaxResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((ExtendCardMaxResponse) null);
                }
    }

/// <summary>
/// Here ChatList holds ChatRoomContainer entries, while GetChatListResponse's ChatList holds
/// ChatContainer entries. Both are written under the same "chat_list" key.
/// </summary>
public class GetChatRoomResponse {
        public GetChatRoomResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ChatRoomContainer> ChatList { get; set; }
        /// <summary>
        /// The list part is built from each room's ToJson, so the element format lives in
        /// ChatRoomContainer, not here.
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"chat_list\":[" + String.Join(",", ChatList.Select(i => i.ToJson()).ToArray()) + "]"
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static GetChatRoomResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static GetChatRoomResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((GetChatRoomResponse) null);
                }
    }

/// <summary>
/// ChatCount is a separate property and nothing here ties it to ChatList.Count. A list of three
/// entries can be written next to any count.
/// </summary>
public class GetChatListResponse {
        public GetChatListResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ChatContainer> ChatList { get; set; }
        public int ChatCount { get; set; }
        /// <summary>
        /// Writes rescode, then chat_list, then chat_count, in that order.
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"chat_list\":[" + String.Join(",", ChatList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"chat_count\":" + JsonExtensions.ToJson(ChatCount)
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static GetChatListResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static GetChatListResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((GetChatListResponse) null);
                }
    }

/// <summary>
/// Has the same shape and key order as GetChatListResponse: a result code, a ChatContainer list and
/// a separate count.
/// </summary>
public class SendChatResponse {
        public SendChatResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ChatContainer> ChatList { get; set; }
        public int ChatCount { get; set; }
        /// <summary>
        /// The list must be non-null before this is called. The count is written as given, whatever
        /// the list length.
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"chat_list\":[" + String.Join(",", ChatList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"chat_count\":" + JsonExtensions.ToJson(ChatCount)
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static SendChatResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static SendChatResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((SendChatResponse) null);
                }
    }

/// <summary>
/// Room is a list, so the "room" key is always written as a JSON array, even when it holds a single
/// room.
/// </summary>
public class CreateChatRoomResponse {
        public CreateChatRoomResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ChatRoomContainer> Room { get; set; }
        /// <summary>
        /// A Room list with one entry writes as "room":[X], where X is that entry's ToJson output.
        /// An empty list writes as "room":[].
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"room\":[" + String.Join(",", Room.Select(i => i.ToJson()).ToArray()) + "]"
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static CreateChatRoomResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static CreateChatRoomResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((CreateChatRoomResponse) null);
                }
    }

/// <summary>
/// ErrorMsg is the only string property in the namespace. How it is written, including when it is
/// null, is left to the string overload of JsonExtensions.ToJson.
/// </summary>
public class UpdateChatRoomResponse {
        public UpdateChatRoomResponse() {
        }
        public int Rescode { get; set; }
        public string ErrorMsg { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ChatRoomContainer> Room { get; set; }
        /// <summary>
        /// Writes error_msg between rescode and room. Only the Room list can make this method throw
        /// through Select.
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"error_msg\":" + JsonExtensions.ToJson(ErrorMsg),
                        "\"room\":[" + String.Join(",", Room.Select(i => i.ToJson()).ToArray()) + "]"
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static UpdateChatRoomResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static UpdateChatRoomResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((UpdateChatRoomResponse) null);
                }
    }

/// <summary>
/// Carries only a result code, like ExtendCardMaxResponse, and has an identical writer apart from
/// its class.
/// </summary>
public class DeleteChatRoomResponse {
        public DeleteChatRoomResponse() {
        }
        public int Rescode { get; set; }
        public override string ToString() {
					string[] parts =
					{ 
						"\"rescode\":" + JsonExtensions.ToJson(Rescode)
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static DeleteChatRoomResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static DeleteChatRoomResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((DeleteChatRoomResponse) null);
                }
    }

/// <summary>
/// Has no result code. The reply is just one list of balloon containers.
/// </summary>
public class GetChatBalloonResponse {
        public GetChatBalloonResponse() {
        }
        public System.Collections.Generic.List<LitJson.CalreTo.ChatBalloonContainer> Balloon { get; set; }
        /// <summary>
        /// Writes a single "balloon" array. A null Balloon throws here rather than producing an
        /// empty array.
        /// </summary>
        public override string ToString() {
					string[] parts =
					{ 
						"\"balloon\":[" + String.Join(",", Balloon.Select(i => i.ToJson()).ToArray()) + "]"
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static GetChatBalloonResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static GetChatBalloonResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((GetChatBalloonResponse) null);
                }
    }

/// <summary>
/// Carries one item list and no result code, so a written reply is just {"user_item_list":[...]}.
/// </summary>
public class GetUserItemListResponse {
        public GetUserItemListResponse() {
        }
        public System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer> UserItemList { get; set; }
        public override string ToString() {
					string[] parts =
					{ 
						"\"user_item_list\":[" + String.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]"
					};
					
					return "{" + string.Join(",", parts) + "}";
				}
        public static GetUserItemListResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static GetUserItemListResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((GetUserItemListResponse) null);
                }
    }

/// <summary>
/// Pairs the item list with the card list. The item list is written before the card list, the
/// reverse of the order the properties are declared.
/// </summary>
public class UseAwakeItemResponse {
        public UseAwakeItemResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserItemContainer> UserItemList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.UserDetailCardContainer> UserCardList { get; set; }
                /// <summary>
                /// Both lists must be non-null. Each element is written by its own container's
                /// ToJson.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"user_item_list\":[" + String.Join(",", UserItemList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"user_card_list\":[" + String.Join(",", UserCardList.Select(i => i.ToJson()).ToArray()) + "]"
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static UseAwakeItemResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static UseAwakeItemResponse Parse(LitJson.JsonData jsonData) {
                    return jsonData.Create((UseAwakeItemResponse) null);
                }
    }

/// <summary>
/// Combines two lists of different container types with a result code and an int sale mode.
/// </summary>
public class GetShopItemListResponse {
        public GetShopItemListResponse() {
        }
        public int Rescode { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ShopItemContainer> ShopItemList { get; set; }
        public System.Collections.Generic.List<LitJson.CalreTo.ShopMedalContainer> ShopMedalList { get; set; }
        public int ShopSaleMode { get; set; }
                /// <summary>
                /// Writes rescode, the item list, the medal list and then shop_sale_mode. The two
                /// lists are independent, and either may be empty.
                /// </summary>
                public override String ToString() {
                    String[] parts =
                    { 
                        "\"rescode\":" + JsonExtensions.ToJson(Rescode),
                        "\"shop_item_list\":[" + String.Join(",", ShopItemList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"shop_medal_list\":[" + String.Join(",", ShopMedalList.Select(i => i.ToJson()).ToArray()) + "]",
                        "\"shop_sale_mode\":" + JsonExtensions.ToJson(ShopSaleMode)
                    };

                    return "{" + string.Join(",", parts) + "}";
                }
        public static GetShopItemListResponse Parse(String json) {
                    return Parse(LitJson.JsonMapper.ToObject(json));
                }

                public static GetShopItemListResponse Parse(LitJson.JsonData jsonData) {
                    // Follows the same typed-null hand-off to Create as every other reader in this
                    // namespace.
                    return jsonData.Create((GetShopItemListResponse) null);
                }
    }
}
