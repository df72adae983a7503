/*
 * Runs a scratch animation as a per-frame state machine in which each state handler logs its name
 * and returns the next state. Begin sets the state to Appearance. Update then calls the handler
 * for the current state once per frame, so the menu steps through WaitMining, Mining, GetItem,
 * WaitNextMining and Disappearance, and ends in Non, which returns itself. A separate path fetches
 * a layout XML through the data container's task queue and walks its ScratchAnim elements.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class ScratchAnimMenu : MenuBaseSingleton<ScratchAnimMenu>
{
	/// <summary>
	/// Update replaces this every frame with the handler's return value. Before Begin it holds the
	/// enum default, Non.
	/// </summary>
	private MenuState m_MenuState;

	private Dictionary<string, Animator> m_Anims;
	/// <summary>
	/// Update indexes this table directly, so a state without an entry would throw
	/// KeyNotFoundException. Awake registers all seven states.
	/// </summary>
	private Dictionary<MenuState, AnimStateUpdate> m_AnimStateUpdates;

	public static new ScratchAnimMenu GetInstance()
	{
		return MenuBaseSingleton<ScratchAnimMenu>.GetInstance("Prefabs/MyPage/Loto/ScratchAnimMenu");
	}

	public MenuManagerBase Manager
	{
		get { return LotoMenu.GetInstance(); }
	}

	protected override void Awake()
	{
		base.Awake();

		m_Anims = new Dictionary<string, Animator>();
		m_AnimStateUpdates = new Dictionary<MenuState, AnimStateUpdate>();
		// Dictionary.Add throws on a duplicate key, so each state must be registered exactly once.
		m_AnimStateUpdates.Add(MenuState.Non, Non);
		m_AnimStateUpdates.Add(MenuState.Appearance, Appearance);
		m_AnimStateUpdates.Add(MenuState.WaitMining, WaitMining);
		m_AnimStateUpdates.Add(MenuState.Mining, Mining);
		m_AnimStateUpdates.Add(MenuState.GetItem, GetItem);
		m_AnimStateUpdates.Add(MenuState.WaitNextMining, WaitNextMining);
		m_AnimStateUpdates.Add(MenuState.Disappearance, Disappearance);

		// The object starts inactive, so Update does not run until the object is activated.
		gameObject.SetActive(false);
	}

	public override void Initialize()
	{
		base.Initialize();

	}

	public override void Begin()
	{
		base.Begin();

		// Trace: the first frame runs Appearance and returns WaitMining, and the next runs
		// WaitMining and returns Mining. Six frames later the state reaches Non and stays there.
		m_MenuState = MenuState.Appearance;
	}

	private void Update()
	{
		m_MenuState = m_AnimStateUpdates[m_MenuState]();
	}

	private MenuState Non()
	{
		Debug.Log("Scratch Anim: Non");
		// Non returns itself, so the cycle halts here until Begin sets Appearance again.
		return MenuState.Non;
	}

	private MenuState Appearance()
	{
		Debug.Log("Scratch Anim: Appearance");
		return MenuState.WaitMining;
	}

	private MenuState WaitMining()
	{
		Debug.Log("Scratch Anim: WaitMining");
		return MenuState.Mining;
	}

	private MenuState Mining()
	{
		Debug.Log("Scratch Anim: Mining");
		return MenuState.GetItem;
	}

	private MenuState GetItem()
	{
		Debug.Log("Scratch Anim: GetItem");
		return MenuState.WaitNextMining;
	}

	private MenuState WaitNextMining()
	{
		Debug.Log("Scratch Anim: WaitNextMining");
		return MenuState.Disappearance;
	}

	private MenuState Disappearance()
	{
		Debug.Log("Scratch Anim: Disappearance");
		return MenuState.Non;
	}

	private void DecompressXml(string xml_text)
	{
		XmlDocument doc = new XmlDocument();
		// LoadXml throws XmlException if the text is not well-formed.
		doc.LoadXml(xml_text);

		XmlElement root = doc.DocumentElement;
		XmlNodeList anim_data = root.GetElementsByTagName("ScratchAnim");
		foreach (XmlNode node in anim_data)
		{
			// Elements without children, or without a gacha_id attribute, are skipped. If the
			// attribute is not an integer, int.Parse throws FormatException.
			if (!node.HasChildNodes)
				continue;

			XmlNode id = node.Attributes["gacha_id"];
			if (id == null)
				continue;

			int gacha_id = int.Parse(id.Value);

			foreach (XmlNode anim in node.ChildNodes)
			{
				// Only children named AnimData are logged, and every other child is ignored.
				if (anim.Name == "AnimData")
				{
					Debug.Log("AnimData state= " + anim["state"].Value);
				}
			}
		}
	}

	private void LoadXml()
	{
		// The action is declared as null first so the lambda can pass itself to
		// PopupError.GetHandler, which lets the error popup retry the same request.
		System.Action get_xml = null;
		get_xml = () =>
		{
			//ローディング開始
			WaitIcon.Go(0.8f);

			var task = dataContainer.Cm.setTask
				(
					dataContainer.Con.GetLayoutXml("ScratchAnimMenu.xml", (CalreTo.SummonRoad.GetLayoutXmlResponse GetLayoutXmlRes) =>
					{
						// Only a Rescode of 0 leads to parsing. Any other code leaves nothing
						// loaded.
						if (GetLayoutXmlRes.Rescode == 0)
						{
							DecompressXml(GetLayoutXmlRes.XmlData);
						}
					}, PopupError.GetHandler(get_xml), () =>
					{
					}, WaitIcon.Progress)
				);
		};

		get_xml();
	}

	private delegate MenuState AnimStateUpdate();

	private enum MenuState
	{
		Non,
		Appearance,
		WaitMining,
		Mining,
		GetItem,
		WaitNextMining,
		Disappearance,
	}

}
