using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	// Friends, favourites, the block list, profiles, guilds, guild battle and chat, each from the start as a
	// returning player goes: My page home, then the menus the footer and the screens' buttons open, against the
	// game-server stand-in. The server's own players (アルト, ベル, シオン, ディア: user ids 1001-1004) are
	// friends with every new player (the first two) and run the one guild a player can join.
	public class SocialJobTests
	{
		const long Alto = 1001, Shion = 1003, Dia = 1004;

		static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly);
				if (f != null) return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		// The menu is shown and MainMenu has finished switching to it.
		static bool Open<T>() where T : MenuBase
		{
			T m = MenuBaseSingleton<T>.hasInstance;
			return m != null && m.gameObject.activeInHierarchy && MainMenu.GetInstance().isBackAction && dataContainer.Cm.isConnectComplete();
		}

		static bool Trans<T>(string code, object arg = null) where T : MenuBase
		{
			MyPageTransControl.Instance.Trans(code, arg);
			return GameRun.StepUntil(Open<T>, 600);
		}

		static void Tap(Component c)
		{
			UICamera.Click(c.gameObject);
		}

		static T Popup<T>() where T : Component
		{
			return Global.objectNGUIRoot.GetComponentsInChildren<T>().LastOrDefault();
		}

		static string PopupText()
		{
			PopupMessage p = Popup<PopupMessage>();
			return p == null ? "" : Field<UILabel>(p, "m_LabelText").text;
		}

		// Waits for a message popup that says this (the server's answer has come back), then closes it with the button.
		static void Answered(string says, PopupButton.Type close)
		{
			Assert.True(GameRun.StepUntil(() => PopupText().Contains(says) && dataContainer.Cm.isConnectComplete(), 600), "no popup saying " + says + "; the last says " + PopupText());
			Press(Popup<PopupMessage>(), close);
		}

		static void Press(Component popup, PopupButton.Type type)
		{
			UICamera.Click(popup.GetComponentsInChildren<PopupButton>().Single(b => b.type == type).gameObject);
			EngineHost.Step();
		}

		// A returning player on My page home at rest, through its start-up popups as the player goes through them: the
		// login bonus (OK, a tap on the screen), the panel missions (return), the news (a tap).
		static void Home(string accountId)
		{
			GameRun.ToMyPageHome(accountId);
			GameRun.PastTheCampaign();
			Assert.True(GameRun.StepUntil(() => Popup<LoginBonusThanksPopup>() != null || Open<HomeMenuPanelMissions>(), 600), "neither the login bonus nor the panel missions came");
			if (Popup<LoginBonusThanksPopup>() != null)   // the day's first start only
			{
				Popup<LoginBonusThanksPopup>().PressCall_Click("Button_OK");
				Field<GameObject>(LoginBonusMenu.hasInstance, "MyBonusObject").GetComponent<LoginBonusPrefab>().PressCall_Click("EndCollider");
			}
			Assert.True(GameRun.StepUntil(() => HomeMenuPanelMissions.hasInstance != null && Open<HomeMenuPanelMissions>(), 600), "no panel missions");
			HomeMenuPanelMissions.hasInstance.m_Return();
			Assert.True(GameRun.StepUntil(() => TopNews.isActive, 1000), "no news");
			UICamera.Click(TopNews.mTopNews);
			Assert.True(GameRun.StepUntil(() => Open<TopMenu>() && Field<object>(TopMenu.hasInstance, "m_MenuState").ToString() == "Run", 600), "home never settled");
		}

		// The names the shared user list (friends, requests, favourites, block list) shows on its rows.
		static string[] ListedNames()
		{
			GameRun.StepUntil(() => false, 3);
			return MainMenu.GetInstance().hasUserList.GetComponentsInChildren<UILabel>().Where(l => l.name == "NameValue").Select(l => l.text).OrderBy(n => n).ToArray();
		}

		static string ListCount()
		{
			return Field<UILabel>(MainMenu.GetInstance().hasUserList, "m_UserCount").text;
		}

		static void OpenProfile(long userId)
		{
			Assert.True(Trans<FriendProfile>("OtherProfileMenuID", userId), "the profile never opened");
		}

		static OnClickCallAction ProfileButton(int index)
		{
			return Field<List<OnClickCallAction>>(FriendProfile.hasInstance, "m_Click")[index];
		}

		// An ID typed into the friend search screen and searched, as the player does (the search button shows for 8 characters).
		static void SearchId(string id)
		{
			Assert.True(Trans<OtherMenuFriendIDSearch>("FriendIDSearchMenu"));
			UIInput input = Field<UIInput>(OtherMenuFriendIDSearch.hasInstance, "m_Input");
			input.value = id;
			EventDelegate.Execute(input.onSubmit);
			Tap(Field<OnClickCallAction>(OtherMenuFriendIDSearch.hasInstance, "m_SearchButton"));
		}

		[Fact]
		public void FriendsAreListedFoundByIdAskedAndDeleted()
		{
			Home("5101");
			Assert.True(Trans<OtherMenuFriend>("FriendMenu"));
			Tap(Field<OnClickCallAction>(OtherMenuFriend.hasInstance, "m_FriendListButton"));
			Assert.True(GameRun.StepUntil(Open<OtherMenuFriendList>, 600), "the friend list never opened");
			Assert.Equal(new[] { "アルト", "ベル" }, ListedNames());
			Assert.Equal("2/" + dataContainer.UserBase.friend_count_max, ListCount());

			// The ID a player reads on someone's profile, searched and asked: the server's players accept at once.
			OpenProfile(Shion);
			string id = Field<List<UILabel>>(FriendProfile.hasInstance, "m_Label")[3].text;
			Assert.Equal(dataContainer.Profile.disp_id.ToString(), id);
			SearchId(id);
			Assert.True(GameRun.StepUntil(() => Popup<FriendRequestWindow>() != null && dataContainer.Cm.isConnectComplete(), 600), "no request window");
			Assert.Equal("シオン", Field<UILabel>(Popup<FriendRequestWindow>(), "m_NameText").text);
			Tap(Field<List<OnClickCallAction>>(Popup<FriendRequestWindow>(), "m_Button")[0]);
			Answered("フレンド申請を送りました。", PopupButton.typeOk);
			Assert.True(Trans<OtherMenuFriendList>("FriendListMenu"));
			Assert.Equal(new[] { "アルト", "シオン", "ベル" }, ListedNames());

			// A friend let go from the row's button.
			UserListNode row = MainMenu.GetInstance().hasUserList.GetComponentsInChildren<UserListNode>().Single(n => Field<UserListContainer>(n, "m_UserInfo").user_id == Shion);
			Tap(Field<Dictionary<string, OnClickCallAction>>(row, "m_Clicks")["Release"]);
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			GameRun.StepUntil(() => dataContainer.Cm.isConnectComplete() && PopupText().Contains("解除"), 600);
			Press(Popup<PopupMessage>(), Popup<PopupMessage>().GetComponentsInChildren<PopupButton>().First().type);
			Assert.True(GameRun.StepUntil(() => ListedNames().Length == 2, 600), "the list still shows " + string.Join(",", ListedNames()));
			Assert.Equal(new[] { "アルト", "ベル" }, ListedNames());
		}

		[Fact]
		public void AFriendRequestIsConsentedToByTheOtherPlayer()
		{
			Home("5102");
			long first = dataContainer.UserBase.user_id;
			string firstName = dataContainer.UserBase.name;

			// Another player asks from the first one's profile.
			Home("5103");
			OpenProfile(first);
			Tap(ProfileButton(2));
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("フレンド申請を送りました。", PopupButton.typeClose);
			Assert.Equal(1, dataContainer.IsFriendRequested);
			Assert.True(Trans<OtherMenuFriendRequest>("FriendRequestMenu"));
			Assert.Equal(new[] { firstName }, ListedNames());

			// The first player sees the request among those waiting and accepts it.
			Home("5102");
			Assert.True(Trans<OtherMenuFriendConsent>("FriendConsentMenu"));
			Assert.Equal("1/30", ListCount());
			UserListNode row = MainMenu.GetInstance().hasUserList.GetComponentsInChildren<UserListNode>().Single();
			Tap(Field<Dictionary<string, OnClickCallAction>>(row, "m_Clicks")["OK"]);
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("のフレンド申請を承認しました。", PopupButton.typeClose);
			Assert.True(Trans<OtherMenuFriendList>("FriendListMenu"));
			Assert.Equal(3, ListedNames().Length);
			Assert.Equal("3/" + dataContainer.UserBase.friend_count_max, ListCount());
		}

		[Fact]
		public void AnIdNobodyHasFindsNoOne()
		{
			Home("5104");
			SearchId("9999999");					// too short: no search button, nothing asked
			GameRun.StepUntil(() => false, 10);
			Assert.Null(Popup<PopupMessage>());
			SearchId("99999999");
			Answered("該当のユーザーが見つかりませんでした。", PopupButton.typeOk);
			Assert.Null(Popup<FriendRequestWindow>());
			Assert.Equal(-1, dataContainer.Profile.user_id);
		}

		[Fact]
		public void FavouritesAndTheBlockListKeepWhomThePlayerAdds()
		{
			Home("5105");
			OpenProfile(Dia);
			Tap(ProfileButton(4));
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("をお気に入り登録しました。", PopupButton.typeClose);
			Assert.True(Trans<OtherMenuProfileFavList>("FavListMenu"));
			Assert.Equal(new[] { "ディア" }, ListedNames());
			Assert.Equal("1/100", ListCount());

			// Released from the list's row.
			Tap(Field<Dictionary<string, OnClickCallAction>>(MainMenu.GetInstance().hasUserList.GetComponentInChildren<UserListNode>(), "m_Clicks")["Release"]);
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("のお気に入り登録を解除しました。", PopupButton.typeClose);
			Assert.True(GameRun.StepUntil(() => ListCount() == "0/100", 300));

			OpenProfile(Dia);
			Tap(ProfileButton(5));
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("をブロック登録しました。", PopupButton.typeClose);
			Assert.True(Trans<OtherMenuProfileBlockList>("BlockListMenu"));
			Assert.Equal(new[] { "ディア" }, ListedNames());
		}

		[Fact]
		public void AFriendCannotBeBlocked()
		{
			Home("5106");
			OpenProfile(Alto);
			Tap(ProfileButton(5));
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Assert.True(GameRun.StepUntil(() => PopupText().Contains("フレンドのためブロックできません。"), 600), PopupText());
			Assert.Equal(0, dataContainer.IsBlocked);
		}

		[Fact]
		public void TheProfileShowsThePlayerAndTakesANewNameAndComment()
		{
			Home("5107");
			Assert.True(Trans<OtherMenuProfile>("MyProfileMenu"));
			List<UILabel> labels = Field<List<UILabel>>(OtherMenuProfile.hasInstance, "m_Labels");
			Assert.Equal(dataContainer.UserBase.name, labels[0].text);
			Assert.Equal(dataContainer.UserBase.disp_id.ToString(), labels[3].text);

			Tap(Field<List<OnClickCallAction>>(OtherMenuProfile.hasInstance, "m_Clicks")[0]);
			PopupNameChange input = Popup<PopupNameChange>();
			input.text = "ソラ";
			input.onChange();
			Press(input, PopupButton.typeDecide);
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("に変更しました。", PopupButton.typeOk);
			Assert.Equal("ソラ", labels[0].text);
			Assert.Equal("ソラ", dataContainer.UserBase.name);

			Tap(Field<OnClickCallAction>(OtherMenuProfile.hasInstance, "m_ClickHitokotoEdit"));
			Assert.True(GameRun.StepUntil(() => Popup<PopupInput>() != null, 30));
			PopupInput comment = Popup<PopupInput>();
			comment.text = "よろしく";
			comment.onChange();
			Press(comment, PopupButton.typeDecide);
			Assert.True(GameRun.StepUntil(() => Popup<PopupInputReadonly>() != null, 30));
			Press(Popup<PopupInputReadonly>(), PopupButton.typeYes);
			Answered("一言コメントを更新しました。", PopupButton.typeOk);
			Assert.Equal("よろしく", Field<UILabel>(OtherMenuProfile.hasInstance, "m_LabelHitokoto").text);

			// What the server now holds, as another screen reads it.
			OpenProfile(dataContainer.UserBase.user_id);
			Assert.Equal("ソラ", dataContainer.Profile.name);
			Assert.Equal("よろしく", dataContainer.Profile.profile);
		}

		// A player without a guild finds the server's guild at random and joins it; the guild top shows it from home on.
		static void JoinTheGuild()
		{
			MyPageTransControl.Instance.Trans("GuildTopMenu");
			Assert.True(GameRun.StepUntil(Open<GuildMenuSoloTop>, 600), "a player without a guild is not on the solo screen");
			Assert.True(Trans<GuildMenuSearchGuild>("GuildSearchMenu"));
			Tap(Field<List<OnClickCallAction>>(GuildMenuSearchGuild.hasInstance, "m_ClickActions")[7]);
			Assert.True(GameRun.StepUntil(Open<GuildMenuSearchResult>, 600));
			GuildNode node = GuildMenuSearchResult.hasInstance.GetComponentsInChildren<GuildNode>().Single(n => Field<List<UILabel>>(n, "m_Labels")[0].text == "はじまりの騎士団");
			Tap(Field<OnClickCallAction>(node, "m_Button"));
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Answered("に加入申請しました。", PopupButton.typeClose);
			// Home reads the player's state again (GetMyPage), as the player goes back to it.
			Assert.True(Trans<TopMenu>("HomeTopMenu"));
			Assert.NotEqual(-1, dataContainer.UserBase.clan_id);
			// A finished round's result may greet a new member at home.
			while (Popup<PopupMessage>() != null) Press(Popup<PopupMessage>(), Popup<PopupMessage>().GetComponentsInChildren<PopupButton>().First().type);
			Assert.True(Trans<GuildMenuTop>("GuildTopMenu"));
		}

		static string GuildLabel(MenuBase menu, string name)
		{
			return Field<Dictionary<string, UILabel>>(menu, "m_Labels")[name].text;
		}

		[Fact]
		public void APlayerJoinsAGuildAndSeesItsMembers()
		{
			Home("5201");
			JoinTheGuild();
			Assert.Equal("はじまりの騎士団", GuildLabel(GuildMenuTop.hasInstance, "GuildName"));
			Assert.Equal("アルト", GuildLabel(GuildMenuTop.hasInstance, "MasterValue"));
			Assert.Equal("はじまりの騎士団", dataContainer.UserBase.clan_name);

			Assert.True(Trans<GuildMenuMember>("GuildMemberMenu"));
			GameRun.StepUntil(() => false, 3);
			var rows = GuildMenuMember.hasInstance.GetComponentsInChildren<GuildMemberNode>().Select(n => Field<Dictionary<string, UILabel>>(n, "m_Labels")).ToList();
			Assert.Contains(rows, r => r["Name"].text == dataContainer.UserBase.name && r["JobValue"].text == "メンバー");
			Assert.Contains(rows, r => r["Name"].text == "アルト" && r["JobValue"].text == "マスター");
			Assert.Equal(dataContainer.ClanMemberList.Length + "／20", GuildLabel(GuildMenuTop.hasInstance, "MemberValue"));	// the rows drawn are those the screen fits
		}

		[Fact]
		public void TooLowARankCannotMakeAGuild()
		{
			Home("5202");
			MyPageTransControl.Instance.Trans("GuildMakeMenu");
			Assert.True(GameRun.StepUntil(Open<GuildMenuMakeGuild>, 600));
			Field<UIInput>(GuildMenuMakeGuild.hasInstance, "m_inputGuildName").value = "テスト団";
			Tap(Field<List<OnClickCallAction>>(GuildMenuMakeGuild.hasInstance, "m_ClickActions")[7]);
			Answered("ランク10に達していないため、\nギルドを作成する事ができません。", PopupButton.typeOk);
			Assert.Equal(-1, dataContainer.UserBase.clan_id);
			Assert.True(GuildMenuMakeGuild.hasInstance.gameObject.activeInHierarchy);
		}

		[Fact]
		public void GuildBattleShowsTodaysMapAndSchedule()
		{
			Home("5203");
			JoinTheGuild();
			Assert.True(Trans<GuildMenuSchedule>("GuildScheduleMenu"));
			var labels = Field<Dictionary<string, UILabel>>(GuildMenuSchedule.hasInstance, "m_Labels");
			GvgTodayScheduleListContainer first = Field<GvgTodayScheduleListContainer>(Field<Array>(GuildMenuSchedule.hasInstance, "m_MapDatas").GetValue(0), "m_GvgSchedule");
			Assert.Equal(first.start_date + "～" + first.end_date, labels["Round1Time"].text);
			// The rounds name the rival guild.
			Assert.Equal(first.enemy_clan.name, labels["Round1Name"].text);
			Assert.NotEqual(dataContainer.UserBase.clan_name, first.enemy_clan.name);

			Assert.True(Trans<GuildMenuBattle>("GuildBattleMenu"));
			List<GuildBattleNode> nodes = Field<List<GuildBattleNode>>(GuildMenuBattle.hasInstance, "m_Nodes");
			Assert.Equal(3 * GameServer.World.GvgElements, nodes.Count);
			GetGvgTopExResponse top = Field<GetGvgTopExResponse>(GuildMenuBattle.hasInstance, "m_GvgTop");
			Assert.Equal(dataContainer.UserBase.clan_id, top.GvgMapList[0].element_list[0].clan_id);
			// The other side's castle is the rival guild's; the round's AP, full, takes the player from its base to the attack.
			Assert.DoesNotContain(top.GvgMapList[0].element_list[10].clan_id, new[] { -1L, dataContainer.UserBase.clan_id });
			Assert.Equal(GameServer.Server.GvgApMax, top.Ap);
			Tap(Field<OnClickCallAction>(nodes[10], "m_Click"));
			Assert.True(GameRun.StepUntil(() => MyPageTransControl.Instance.LastTransCode == "QuestGvGFriendMenu", 600), "the base's attack was refused");
			Assert.Equal(GvgConst.MAPACT_STATE_ATTACK, dataContainer.GvgQuestAction);
			Assert.Equal(dataContainer.QuestType.GVG, dataContainer.QuestTypeID);
			// A supporter: the confirmation loads its start buttons from the bundle host (bundles the download lists do not name).
			Assert.True(GameRun.StepUntil(() => GameObject.Find("m_Collider") != null && Open<QuestMenuFriend>(), 600));
			Start.Program.Tap("m_Collider");
			Assert.True(GameRun.StepUntil(() => GameObject.Find("GVGStartNormal") != null && GameObject.Find("GVGStartHard") != null, 600), "no start buttons: " + PopupText());
			Assert.Null(Popup<PopupMessage>());
		}

		// A round of the schedule opens its rival guild's detail window: name, leader, members; its member button lists them.
		[Fact]
		public void AScheduledRoundOpensTheRivalGuildsDetailWindow()
		{
			Home("5209");
			JoinTheGuild();
			Assert.True(Trans<GuildMenuSchedule>("GuildScheduleMenu"));
			Start.Program.Tap("Round1Button");
			Assert.True(GameRun.StepUntil(() => Popup<GuildDetailInfoWindow>() != null, 30), "no detail window");
			var labels = Field<Dictionary<string, UILabel>>(Popup<GuildDetailInfoWindow>(), "m_Labels");
			Assert.Equal("黄昏の傭兵団", labels["GuildNameValue"].text);
			Assert.Equal("ディア", labels["TopNameValue"].text);
			Assert.Equal("1／20", labels["MemberValue"].text);

			Tap(Field<OnClickCallAction>(Popup<GuildDetailInfoWindow>(), "m_GuildMemberButton"));
			Assert.True(GameRun.StepUntil(Open<OtherGuildMemberMenu>, 600));
			GameRun.StepUntil(() => false, 3);
			Assert.Contains(OtherGuildMemberMenu.hasInstance.GetComponentsInChildren<UILabel>(), l => l.name == "Name" && l.text == "ディア");
		}

		// The chat window's room screens: ChatMenu keeps its tabs as children.
		static T Tab<T>() where T : Component
		{
			return ChatMenu.hasInstance.GetComponentInChildren<T>(true);
		}

		static bool Shown<T>() where T : Component
		{
			return ChatMenu.hasInstance != null && Tab<T>().gameObject.activeInHierarchy && MainMenu.GetInstance().isBackAction && dataContainer.Cm.isConnectComplete();
		}

		// The chat window from the footer (its first opening shows the guild tab), then its room list tab.
		static void ToRoomList()
		{
			MyPageTransControl.Instance.Trans("ChatMenu");
			Assert.True(GameRun.StepUntil(Shown<ChatMenuGuild>, 600), "the chat window never opened");
			Tap(Field<List<OnClickCallAction>>(ChatMenu.hasInstance, "m_Clicks")[4]);
			Assert.True(GameRun.StepUntil(Shown<ChatMenuRoomList>, 600), "the room list never opened");
		}

		// The chat window opened on its guild tab, and a line sent there through its confirmation.
		static ChatMenuGuild SendGuildChat(string text)
		{
			MyPageTransControl.Instance.Trans("ChatMenu");
			Assert.True(GameRun.StepUntil(Shown<ChatMenuGuild>, 600), "the chat window never opened");
			ChatMenuGuild guild = Tab<ChatMenuGuild>();
			Field<UIInput>(guild, "m_inputChat").value = text;
			Tap(Field<OnClickCallAction>(guild, "m_buttonSendChat"));
			Press(Popup<PopupInputReadonly>(), PopupButton.typeYes);
			return guild;
		}

		// The room list's button that makes a room.
		static void ToRoomCreate()
		{
			ToRoomList();
			Tap(Field<OnClickCallAction>(Tab<ChatMenuRoomList>(), "m_ClickRoomCreate"));
			Assert.True(GameRun.StepUntil(Shown<ChatMenuRoomCreate>, 600), "the room-making tab never opened");
		}

		[Fact]
		public void AChatRoomIsMadeAndTakesALine()
		{
			Home("5301");
			ToRoomCreate();
			ChatMenuRoomCreate create = Tab<ChatMenuRoomCreate>();
			List<UIInput> inputs = Field<List<UIInput>>(create, "m_Labels");
			inputs[0].value = "てすと部屋";
			inputs[1].value = "よろしく";
			// The comrade room picked: its confirmation tags the name and shows the icon of that type.
			Tap(Field<List<OnClickCallAction>>(create, "m_Clicks")[3]);
			Tap(Field<List<OnClickCallAction>>(create, "m_Clicks")[1]);
			ChatRoomCreateConfirm confirm = Popup<ChatRoomCreateConfirm>();
			Assert.Equal("[戦友] てすと部屋", Field<UILabel>(confirm, "m_LabelRoomName").text);
			Assert.Equal("tx_c_ch_roomsetting_icon_senyuu", Field<UISprite>(confirm, "m_IconRoomType").spriteName);
			Press(confirm, PopupButton.typeYes);
			Assert.True(GameRun.StepUntil(() => Tab<ChatMenuRoom>().gameObject.activeInHierarchy && dataContainer.Cm.isConnectComplete() && MainMenu.GetInstance().isBackAction, 600), "the new room never opened");
			Assert.Equal("てすと部屋", Field<UILabel>(Tab<ChatMenuRoom>(), "m_labelRoomName").text);
			Assert.True(dataContainer.ChatRoomId > 0);

			// A line typed and sent.
			ChatMenuRoom room = Tab<ChatMenuRoom>();
			Field<UIInput>(room, "m_inputChat").value = "はじめまして";
			Tap(Field<OnClickCallAction>(room, "m_buttonSendChat"));
			Press(Popup<PopupInputReadonly>(), PopupButton.typeYes);
			// The answer clears the input and brings the room's newest lines into the screen's table.
			Assert.True(GameRun.StepUntil(() => Field<UIInput>(room, "m_inputChat").value == "" && dataContainer.Cm.isConnectComplete(), 600), "the line was never sent");
			Assert.True(Popup<PopupMessage>() == null, "popup: " + PopupText());
			ChatContainer line = Field<object[]>(room, "mDatas").OfType<ChatContainer>().Single();
			Assert.Equal("はじめまして", line.message);
			Assert.Equal(dataContainer.UserBase.name, line.name);
			Assert.True(GameRun.StepUntil(() => room.GetComponentsInChildren<UILabel>().Any(l => l.text == "[000000]はじめまして"), 600), "the line was never drawn in the room's rows");

			// Its fetches due (ten seconds on each), the room asks for the lines before its oldest, then for those after its newest:
			// the line stays one row.
			FieldInfo fetched = typeof(TableViewExtend).GetField("mFetchDate", BindingFlags.Instance | BindingFlags.NonPublic);
			for (int i = 0; i < 2; i++)
			{
				DateTime before = DateTime.Now;
				fetched.SetValue(room, before.AddSeconds(-11));
				Assert.True(GameRun.StepUntil(() => (DateTime)fetched.GetValue(room) >= before && (DateTime)fetched.GetValue(room) < DateTime.MaxValue && dataContainer.Cm.isConnectComplete(), 600), "no fetch");
			}
			Assert.Single(Field<object[]>(room, "mDatas").OfType<ChatContainer>());
		}

		// The server's rooms drawn as the list's rows; a row's tap and "yes" enter the room.
		[Fact]
		public void ARoomOfTheListIsEntered()
		{
			Home("5304");
			ToRoomList();
			ChatRoomNode row = null;
			Assert.True(GameRun.StepUntil(() => (row = Tab<ChatMenuRoomList>().GetComponentsInChildren<ChatRoomNode>().FirstOrDefault(r => Field<List<UILabel>>(r, "m_Labels")[0].text == "雑談部屋")) != null, 600), "the room was never drawn");
			Tap(Field<OnClickCallAction>(row, "m_Click"));
			Press(Popup<PopupMessage>(), PopupButton.typeYes);
			Assert.True(GameRun.StepUntil(Shown<ChatMenuRoom>, 600), "the room never opened");
			Assert.Equal("雑談部屋", Field<UILabel>(Tab<ChatMenuRoom>(), "m_labelRoomName").text);
		}

		// A member's line in the guild's chat, the tab the chat window opens on: sent after its confirmation, drawn as a row.
		[Fact]
		public void AGuildMembersLineIsDrawnInTheGuildChat()
		{
			Home("5303");
			JoinTheGuild();
			ChatMenuGuild guild = SendGuildChat("ぎるど");
			Assert.True(GameRun.StepUntil(() => guild.GetComponentsInChildren<UILabel>().Any(l => l.text == "[000000]ぎるど"), 600), "the line was never drawn in the guild's rows");
		}

		[Fact]
		public void ABlankRoomNameMakesNoRoom()
		{
			Home("5302");
			ToRoomCreate();
			ChatMenuRoomCreate create = Tab<ChatMenuRoomCreate>();
			Field<List<UIInput>>(create, "m_Labels")[0].value = "   ";
			Tap(Field<List<OnClickCallAction>>(create, "m_Clicks")[1]);
			GameRun.StepUntil(() => false, 5);
			Assert.Null(Popup<ChatRoomCreateConfirm>());
			Assert.Equal(0, PopupBase.PopupBaseTotal());
			Assert.True(create.gameObject.activeInHierarchy);
		}

		// The guild's facilities: a bonus with a fraction is drawn with its digits, a level-1 facility's 0.5 with a 5 in the
		// tenths (the sprites run right to left: the tenths, then the point).
		[Fact]
		public void AFacilitysHalfBonusIsDrawnWithItsTenthsDigit()
		{
			Home("5371");
			JoinTheGuild();
			Assert.True(Trans<GuildMenuFacility>("GuildFacilityMenu"));
			GameRun.StepUntil(() => false, 3);
			var nodes = Field<List<FacilityNode>>(GuildMenuFacility.hasInstance, "m_Nodes");
			Assert.Equal(5, nodes.Count);
			for (int i = 2; i < 5; i++)
			{
				Assert.Equal(0.5f, dataContainer.ClanEquipList[i].value);
				AtlasNumberf number = Field<AtlasNumberf>(nodes[i], "m_AtlasNumberf");
				List<UISprite> drawn = Field<List<UISprite>>(number, "m_SpriteList");
				Assert.Equal(number.m_SpriteName + "5", drawn[0].spriteName);
				Assert.Equal(number.m_SpriteNameDecimal, drawn[1].spriteName);
			}
		}

		// A chat line's age counts up while it is shown: its row's own clock each frame, and the table's data at its ten-second
		// update.
		[Fact]
		public void AChatLinesAgeCountsUpWhileItIsShown()
		{
			Home("5372");
			JoinTheGuild();
			ChatMenuGuild guild = SendGuildChat("とけい");
			BasicPost row = null;
			Assert.True(GameRun.StepUntil(() => (row = guild.GetComponentsInChildren<BasicPost>().FirstOrDefault(p => Field<List<UILabel>>(p, "m_Labels")[2].text == "[000000]とけい")) != null, 600), "the line was never drawn");
			long shown = row.m_PostTime;
			float until = Time.realtimeSinceStartup + 0.1f;
			GameRun.StepUntil(() => Time.realtimeSinceStartup > until, 600);
			Assert.True(row.m_PostTime > shown, row.m_PostTime + " after " + shown);

			ChatContainer line = Field<object[]>(guild, "mDatas").OfType<ChatContainer>().Single(c => c.message == "とけい");
			long age = line.time_ago;
			PropertyInfo updated = typeof(TableViewExtend).GetProperty("mUpdateTimeDate", BindingFlags.Instance | BindingFlags.NonPublic);
			updated.SetValue(guild, DateTime.Now.AddSeconds(-11));
			Assert.True(GameRun.StepUntil(() => line.time_ago != age, 600), "no update");
			Assert.True(line.time_ago >= age + 10000, line.time_ago + " after " + age);
		}

		// The schedule opened again shows one background a round: the first opening's are gone from under its pivot.
		[Fact]
		public void TheScheduleOpenedAgainKeepsOneBackgroundARound()
		{
			Home("5233");
			JoinTheGuild();
			Assert.True(Trans<GuildMenuSchedule>("GuildScheduleMenu"));
			Assert.True(Trans<GuildMenuTop>("GuildTopMenu"));
			Assert.True(Trans<GuildMenuSchedule>("GuildScheduleMenu"));
			GameRun.StepUntil(() => false, 3);
			Assert.Equal(3, Field<Transform>(GuildMenuSchedule.hasInstance, "m_BGPivot").childCount);
		}
	}
}
