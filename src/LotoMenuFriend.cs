/*
 * Runs a friend-point lottery screen with a low tier and a high tier of draws. Initialize takes
 * the group from the starting gacha id and fetches both tier lists. It then chains callbacks: the
 * layout XML loads, then the needed atlases, then the background, and only the background's
 * callback sets the flag that IsInitializeEnd reports. Begin shows the screen and applies sprites
 * from m_SpriteAssets, using atlases from LotoMenu or m_Atlas. Each of the four summon buttons
 * opens a confirmation popup; its Yes button sends the draw request, stores the results in
 * dataContainer and moves to the animation menu.
 */
using CalreTo.SummonRoad;
using LitJson.CalreTo;
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class LotoMenuFriend : MenuBaseSingleton<LotoMenuFriend>
{
  /// <summary>
  /// Filled by DefaultAtlasSetting or by the layout XML; each entry names a child object, an atlas
  /// and a sprite for SetAtlas to apply.
  /// </summary>
  private List<LotoMenuFriend.SpriteAsset> m_SpriteAssets;
  /// <summary>
  /// Holds only atlases that LotoMenu did not already provide, keyed by the path they were loaded
  /// from; it is rebuilt on every LoadAtlasListUp.
  /// </summary>
  private Dictionary<string, UIAtlas> m_Atlas;
  /// <summary>
  /// Keyed by object name through ListupComponent; Awake indexes four button names directly, so
  /// each must exist under this object or the indexer throws.
  /// </summary>
  private Dictionary<string, OnClickCallAction> m_Clicks;
  private Dictionary<string, UISprite> m_Sprites;
  /// <summary>
  /// -1 means no gacha was requested; GetInstance(int) overwrites it only with other values, so an
  /// earlier id stays until replaced.
  /// </summary>
  private int m_StartGachaId = -1;
  [SerializeField]
  private UILabel m_FP;
  [SerializeField]
  private UILabel m_Info;
  [SerializeField]
  private UITexture m_BG;
  private GachaListContainer m_LowGachaList;
  private GachaListContainer m_HighGachaList;
  private bool m_IsBGLoaded;
  /// <summary>
  /// Set to the matching LotoData's groupId, or -1 when none matches; Begin builds the top button
  /// name from it, e.g. group 3 gives "Normal3" and -1 gives "Normal-1".
  /// </summary>
  private int m_Group = -1;

  public LotoMenuFriend()
  {
  }

  public static LotoMenuFriend GetInstance()
  {
    return LotoMenuFriend.GetInstance(-1);
  }

  public static LotoMenuFriend GetInstance(int gacha_id)
  {
    LotoMenuFriend lotoMenuFriend = MenuBaseSingleton<LotoMenuFriend>.GetInstance("Prefabs/MyPage/Loto/FriendLotoMenu");
    if (gacha_id != -1)
      lotoMenuFriend.m_StartGachaId = gacha_id;
    return lotoMenuFriend;
  }

  public override MenuManagerBase Manager
  {
    get
    {
      return (MenuManagerBase) LotoMenu.GetInstance();
    }
  }

  protected override void Awake()
  {
    base.Awake();
    this.m_Clicks = MyPageUtility.ListupComponent<OnClickCallAction>(((Component) this).gameObject, false);
    this.m_Sprites = MyPageUtility.ListupComponent<UISprite>(((Component) this).gameObject, false);
    // The lambdas read the list fields when clicked, so they use whatever the latest Initialize
    // stored; Low buttons use tier 1 and High buttons tier 2, drawing 10 or 1.
    this.m_Clicks["LowSummon10"].m_Action = (Action) (() =>
    {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      this.OpenGachaWindow(this.m_LowGachaList, 10);
    });
    this.m_Clicks["LowSummon1"].m_Action = (Action) (() =>
    {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      this.OpenGachaWindow(this.m_LowGachaList, 1);
    });
    this.m_Clicks["HighSummon10"].m_Action = (Action) (() =>
    {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      this.OpenGachaWindow(this.m_HighGachaList, 10);
    });
    this.m_Clicks["HighSummon1"].m_Action = (Action) (() =>
    {
      CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
      this.OpenGachaWindow(this.m_HighGachaList, 1);
    });
    ((Component) this).gameObject.SetActive(false);
  }

  public override void Initialize()
  {
    this.m_LowGachaList = (GachaListContainer) null;
    this.m_HighGachaList = (GachaListContainer) null;
    // Find returns null when no LotoData id equals m_StartGachaId, which leaves the group at -1.
    LotoMenuDataContainers.LotoData lotoData = dataContainer.LotoDatas.Find((Predicate<LotoMenuDataContainers.LotoData>) (x => x.id == this.m_StartGachaId));
    this.m_Group = -1;
    if (lotoData != null)
      this.m_Group = lotoData.groupId;
    // Type 1 fills the low list and type 2 the high list; a failure only logs and leaves that list
    // null.
    if (!LotoMenu.TryOnceLotoData(1, this.m_Group, out this.m_LowGachaList))
      Debug.Log((object) "not once FriendLoto10");
    if (!LotoMenu.TryOnceLotoData(2, this.m_Group, out this.m_HighGachaList))
      Debug.Log((object) "not once ChanceLoto10");
    // Without both tier lists nothing is loaded and m_IsBGLoaded stays false.
    this.m_IsBGLoaded = false;
    if (this.m_LowGachaList == null || this.m_HighGachaList == null)
      return;
    // Order matters: LoadXml sets m_SpriteAssets, LoadAtlasListUp reads it, and BGLoad needs
    // m_LowGachaList; the ready flag flips last.
    this.LoadXml((Action) (() => this.LoadAtlasListUp((Action) (() => this.BGLoad((Action) (() => this.m_IsBGLoaded = true))))));
  }

  /// <summary>
  /// Collects each distinct atlas name that LotoMenu cannot already supply, e.g. four default
  /// entries sharing one atlas give a single name, or none if LotoMenu holds it.
  /// </summary>
  private void LoadAtlasListUp(Action complete)
  {
    List<string> atlasNames = new List<string>();
    using (List<LotoMenuFriend.SpriteAsset>.Enumerator enumerator = this.m_SpriteAssets.GetEnumerator())
    {
      while (enumerator.MoveNext())
      {
        string atlasName = enumerator.Current.m_AtlasName;
        if (!atlasNames.Contains(atlasName) && !((UnityEngine.Object) LotoMenu.GetInstance().GetLotoAtlas(atlasName) != (UnityEngine.Object) null))
          atlasNames.Add(atlasName);
      }
    }
    this.m_Atlas = new Dictionary<string, UIAtlas>();
    this.LoadAtlas(atlasNames, complete);
  }

  /// <summary>
  /// Loads the first name, removes it from the caller's list and recurses until the list is empty,
  /// so atlases load one at a time; an asset without a UIAtlas is skipped but still removed, so the
  /// chain still reaches complete.
  /// </summary>
  private void LoadAtlas(List<string> atlas_names, Action complete)
  {
    if (atlas_names == null || atlas_names.Count == 0)
    {
      if (complete == null)
        return;
      complete();
    }
    else
    {
      WaitIcon.Go(0.0f);
      string path = atlas_names[0];
      AssetBundleLoadAuto.GetInstance((AssetBundleLoader) null).LoadStartDefaultRetry(path, (Action<UnityEngine.Object>) (asset =>
      {
        UIAtlas component = ((GameObject) asset).GetComponent<UIAtlas>();
        if ((UnityEngine.Object) component != (UnityEngine.Object) null && !this.m_Atlas.ContainsKey(path))
          this.m_Atlas.Add(path, component);
        atlas_names.RemoveAt(0);
        this.LoadAtlas(atlas_names, complete);
      }), false, true);
    }
  }

  /// <summary>
  /// The background always comes from the low tier's bg_path; if the asset has no UITexture, m_BG
  /// keeps its texture and complete still runs.
  /// </summary>
  private void BGLoad(Action complete)
  {
    WaitIcon.Go(0.0f);
    AssetBundleLoadAuto.GetInstance((AssetBundleLoader) null).LoadStartDefaultRetry(this.m_LowGachaList.bg_path, (Action<UnityEngine.Object>) (asset =>
    {
      WaitIcon.Stop();
      UITexture component = ((GameObject) asset).GetComponent<UITexture>();
      if ((UnityEngine.Object) component != (UnityEngine.Object) null)
      {
        this.m_BG.mainTexture = component.mainTexture;
        this.m_BG.SetDirty();
      }
      if (complete == null)
        return;
      complete();
    }), false, true);
  }

  public override bool IsInitializeEnd()
  {
    return this.m_IsBGLoaded;
  }

  /// <summary>
  /// Reads m_LowGachaList.info, so this relies on Initialize having found both tier lists.
  /// </summary>
  public override void Begin()
  {
    ((Component) this).gameObject.SetActive(true);
    LotoMenu instance = LotoMenu.GetInstance();
    instance.GetTopParts().SetActiveButton("Normal" + this.m_Group.ToString());
    MenuFrame.SetTitlePlate(MenuFrame.TitlePlateType.Loto);
    MenuStatusBar.GetInstance().SetMoneyJuelBar_Shop((Action) (() => MyPageTransControl.Instance.Trans("ShopMenu", (object) null)));
    this.SetAtlas();
    this.m_FP.text = instance.m_FriendPoint.ToString();
    this.m_Info.text = this.m_LowGachaList.info;
    // The tutorial advances only while the GachaTop flag is not yet set.
    if (MyPageTutorialData.Get(MyPageTutorialData.TutorialType.GachaTop))
      return;
    MyPageTutorialManager.Forward(MyPageTutorialManager.Type.Gacha);
  }

  /// <summary>
  /// LotoMenu's atlas takes priority over m_Atlas; entries whose object or atlas cannot be found
  /// are skipped, and an empty sprite name keeps the sprite's current name while still changing its
  /// atlas.
  /// </summary>
  private void SetAtlas()
  {
    foreach (LotoMenuFriend.SpriteAsset spriteAsset in this.m_SpriteAssets)
    {
      UISprite uiSprite;
      if (this.m_Sprites.TryGetValue(spriteAsset.m_ObjectName, out uiSprite))
      {
        UIAtlas atlas = LotoMenu.GetInstance().GetLotoAtlas(spriteAsset.m_AtlasName);
        if ((UnityEngine.Object) atlas == (UnityEngine.Object) null && !this.m_Atlas.TryGetValue(spriteAsset.m_AtlasName, out atlas))
          continue;
        uiSprite.atlas = atlas;
        if (!string.IsNullOrEmpty(spriteAsset.m_SpriteName))
          uiSprite.spriteName = spriteAsset.m_SpriteName;
        uiSprite.MakePixelPerfect();
      }
    }
  }

  public override void End()
  {
    ((Component) LotoMenu.GetInstance().GetTopParts()).gameObject.SetActive(false);
    ((Component) this).gameObject.SetActive(false);
  }

  /// <summary>
  /// Returning false while an alert window is open refuses the back step and plays no sound.
  /// </summary>
  public override bool Prev()
  {
    if (LotoMenu.GetInstance().IsOpenAlretMessageWindow())
      return false;
    CommonAudio.PlaySE(CommonAudio.SE.CANCEL);
    MyPageTransControl.Instance.Back();
    return true;
  }

  private void OpenGachaWindow(GachaListContainer gacha_list, int amount)
  {
    // The shown cost is the unit value times the draw count, e.g. value 200 with amount 10 shows
    // 2000 FP.
    int num = gacha_list.value * amount;
    string name = gacha_list.name;
    new PopupMessage.Builder().setTitle("召喚確認").setText("[ff0000]" + name + "[000000]をしますか？\n[ff0000]" + (object) num + "FP[000000]必要").addButton(PopupButton.typeNo, (Action<PopupMessage>) null).addButton(PopupButton.typeYes, (Action<PopupMessage>) (x =>
    {
      x.close();
      this.Gacha(gacha_list, amount);
    })).open();
  }

  private void Gacha(GachaListContainer gacha_list, int num)
  {
    Action action = (Action) null;
    action = (Action) (() =>
    {
      WaitIcon.Go(0.8f);
      // Runs on the server reply: it records the results, updates friend points and preloads card
      // images before moving to the animation menu.
      Action<RunGachaResponse> onResponse = (Action<RunGachaResponse>) (runGachaRes =>
      {
        dataContainer.Cm.finish();
        WaitIcon.Stop();
        dataContainer.GachaResultList = runGachaRes.GachaCardList.ToArray();
        // The server's user base is applied, its juel and money are copied into GachaNewJuel and
        // GachaNewMoney, and then the old amounts are restored, so the shown balances stay at
        // pre-draw values while the new ones are kept aside.
        int oldJuel = dataContainer.UserBase.juel;
        int oldMoney = dataContainer.UserBase.money;
        dataContainer.SetUserBase(runGachaRes.UserBase[0]);
        dataContainer.GachaNewJuel = dataContainer.UserBase.juel;
        dataContainer.GachaNewMoney = dataContainer.UserBase.money;
        dataContainer.UserBase.juel = oldJuel;
        dataContainer.UserBase.money = oldMoney;
        dataContainer.IsReloadUserCardList = true;
        LotoMenu.GetInstance().m_FriendPoint = runGachaRes.FriendPoint;
        this.m_FP.text = runGachaRes.FriendPoint.ToString();
        dataContainer.AdjustGachaAwake();
        AssetBundleLoader loaderPrefab = Resources.Load<AssetBundleLoader>("OnRom/MyPage/AssetBundleLoader");
        AssetBundleLoader loader = (AssetBundleLoader) UnityEngine.Object.Instantiate((UnityEngine.Object) loaderPrefab);
        // One image URL per result card, all loaded by a fresh loader instance.
        string[] urls = new string[dataContainer.GachaResultList.Length];
        for (int i = 0; i < dataContainer.GachaResultList.Length; i++)
          urls[i] = Global.GetMImageUrl(dataContainer.GachaResultList[i].cardno);
        loader.LoadAssetBundles(urls, 0, true);
        Action return_act = (Action) (() => MyPageTransControl.Instance.Back());
        // Retry reopens the confirmation with the same list and count, so another draw still needs
        // a Yes.
        Action retry = (Action) (() =>
        {
          CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
          LotoMenuResultList.GetInstance();
          this.OpenGachaWindow(gacha_list, num);
        });
        Action onMyPage = (Action) (() =>
        {
          FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
          FadeManager.Instance.Wait(false);
          LotoMenuResultList.ResultType resultType;
          // Type 1 maps to Noraml, 2 to Chance, and any other value falls back to Noraml.
          if (gacha_list.gacha_type == 1)
            resultType = LotoMenuResultList.ResultType.Noraml;
          else if (gacha_list.gacha_type == 2)
            resultType = LotoMenuResultList.ResultType.Chance;
          else
            resultType = LotoMenuResultList.ResultType.Noraml;
          MyPageTransControl.Instance.Trans("LotoAnimMenu", (object) new MyPageTransControl.LOTO_ANIM_INFO(return_act, resultType, LotoAnimMenu.LOTO_STONE.Normal, dataContainer.GetRarest(dataContainer.GachaResultList), retry));
        });
        LotoMenu.GetInstance().GetMyPage(onMyPage);
      });
      MyPageConnectAPI.RunGacha.Request(gacha_list.gacha_id, num, onResponse);
    });
    action();
  }

  private void LoadXml(Action complete)
  {
    Action action = (Action) null;
    // The action refers to itself through PopupError.GetHandler, so the error popup can send the
    // same layout request again.
    action = (Action) (() =>
    {
      WaitIcon.Go(0.8f);
      dataContainer.Cm.setTask(dataContainer.Con.GetLayoutXml("Loto/LotoMenuFriend.xml", (Action<GetLayoutXmlResponse>) (GetLayoutXmlRes =>
      {
        // Rescode 0 parses the received XML; any other code uses the built-in sprites, and
        // complete runs in both cases.
        if (GetLayoutXmlRes.Rescode == 0)
          this.DecompressXmlVer_0_1(GetLayoutXmlRes.XmlData);
        else
          this.DefaultAtlasSetting();
        if (complete == null)
          return;
        complete();
      }), PopupError.GetHandler(action), (Action) (() => {}), new Action<float>(WaitIcon.Progress)));
    });
    action();
  }

  private void DefaultAtlasSetting()
  {
    this.m_SpriteAssets = new List<LotoMenuFriend.SpriteAsset>();
    // Every default entry uses the same atlas path, so at most one atlas bundle is loaded for
    // them.
    this.m_SpriteAssets.Add(new LotoMenuFriend.SpriteAsset("LowSummon1", "LotoImage/Loto_Bundle_Common", "tx_g_gacya_btn_01"));
    this.m_SpriteAssets.Add(new LotoMenuFriend.SpriteAsset("LowSummon10", "LotoImage/Loto_Bundle_Common", "tx_g_gacya_btn_02"));
    this.m_SpriteAssets.Add(new LotoMenuFriend.SpriteAsset("HighSummon1", "LotoImage/Loto_Bundle_Common", "tx_g_gacya_btn_chance01"));
    this.m_SpriteAssets.Add(new LotoMenuFriend.SpriteAsset("HighSummon10", "LotoImage/Loto_Bundle_Common", "tx_g_gacya_btn_chance02"));
  }

  /// <summary>
  /// Chooses one Layout element that has children and a gacha_id: one matching either tier's
  /// gacha_id wins, the last such match if several, and the first -1 Layout is used only when none
  /// matches; a non-integer gacha_id makes int.Parse throw.
  /// </summary>
  private void DecompressXmlVer_0_1(string xml_text)
  {
    XmlDocument xmlDocument = new XmlDocument();
    xmlDocument.XmlResolver = (XmlResolver) null;
    xmlDocument.LoadXml(xml_text);
    XmlNodeList elementsByTagName = xmlDocument.DocumentElement.GetElementsByTagName("Layout");
    XmlNode xmlNode1 = (XmlNode) null;
    foreach (XmlNode current1 in elementsByTagName)
    {
      if (!current1.HasChildNodes)
        continue;
      XmlNode xmlNode2 = current1.Attributes["gacha_id"];
      if (xmlNode2 != null)
      {
        int num = int.Parse(xmlNode2.Value);
        if (num == -1)
        {
          if (xmlNode1 == null)
            xmlNode1 = current1;
        }
        else if (this.m_LowGachaList.gacha_id == num || this.m_HighGachaList.gacha_id == num)
          xmlNode1 = current1;
      }
    }
    // With no usable Layout, m_SpriteAssets keeps whatever it held before, or the built-in sprites if it held none.
    if (xmlNode1 == null)
    {
      if (this.m_SpriteAssets == null)
        this.DefaultAtlasSetting();
      return;
    }
    this.m_SpriteAssets = new List<LotoMenuFriend.SpriteAsset>();
    foreach (XmlNode current2 in xmlNode1.SelectNodes("Sprite"))
    {
      // Sprites lacking an attribute, or whose game_object has no UISprite under this menu, are ignored.
      string str1 = current2.Attributes["game_object"] == null ? null : current2.Attributes["game_object"].Value;
      if (str1 != null && this.m_Sprites.ContainsKey(str1))
      {
        string str2 = current2.Attributes["atlas"] == null ? null : current2.Attributes["atlas"].Value;
        if (str2 != null)
        {
          // An empty atlas attribute stands for the name of LotoMenu's atlas at index 0.
          if (str2 == string.Empty)
            str2 = ((UnityEngine.Object) LotoMenu.GetInstance().GetLotoAtlas(0)).name;
          string str3 = current2.Attributes["sprite_name"] == null ? null : current2.Attributes["sprite_name"].Value;
          // An entry is added only when game_object, atlas and sprite_name are all present.
          if (str3 != null)
            this.m_SpriteAssets.Add(new LotoMenuFriend.SpriteAsset(str1, str2, str3));
        }
      }
    }
  }

  /// <summary>
  /// One sprite assignment: which child UISprite to change, the atlas name to look up, and the
  /// sprite name to set, where empty means keep the current one.
  /// </summary>
  private class SpriteAsset
  {
    public string m_ObjectName;
    public string m_AtlasName;
    public string m_SpriteName;

    public SpriteAsset()
      : this(string.Empty, string.Empty, string.Empty)
    {
    }

    public SpriteAsset(string obj, string atlas, string sprite)
    {
      this.m_ObjectName = obj;
      this.m_AtlasName = atlas;
      this.m_SpriteName = sprite;
    }
  }
}
