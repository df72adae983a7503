/*
 * Lays out card face icons in a 7-column grid for the part of the card list that starts at
 * m_TopIndex, then starts their image loads a few at a time. Init creates the icons, counts the
 * visible cards and places them through SetParam. Load is then called repeatedly, and each call
 * starts at most one icon's load in one of six slots until isLoadDone turns true. Unload releases
 * every icon's image and clears the slots. Card data and the display-order index list come from
 * dataContainer.
 */
using System.Collections.Generic;
using UnityEngine;

public class CardListLoader : MonoBehaviour
{
    /// <summary>
    /// NON after Init, Loading while the last call started a load, LoadEnd once Load finds nothing
    /// left to start, and UnloadEnd after Unload.
    /// </summary>
    enum Mode
    {
        NON,
        Loading,
        LoadEnd,
        UnloadEnd,
    }
    Mode m_Mode;
    /// <summary>
    /// Number of cards shown from m_TopIndex, capped at CardMax; Load walks only this many icons.
    /// </summary>
    int m_CardNum;
    public System.Action<int> m_FaceClick;
    public int m_TopIndex;
	/// <summary>
	/// Number of slots for icons whose image load is in flight; Load's use_capacity may limit it to
	/// fewer.
	/// </summary>
	private const int LoadCapacity = 6;
	/// <summary>
	/// Three rows of seven, matching the grid arithmetic in SetParam.
	/// </summary>
	private const int CardMax = 21;
    public int Capacity { get { return CardMax; } }
    public bool isLoadDone { get { return m_Mode == Mode.LoadEnd; } }

    [SerializeField]
    FaceIcon m_Prefab;
    [SerializeField]
    Transform m_Pivot;
    List<FaceIcon> m_FaceIcon = new List<FaceIcon>();
	FaceIcon[] m_LoadingFaceIcon;
    void Awake()
    {
        m_FaceIcon.Capacity = CardMax;
		m_LoadingFaceIcon  = new FaceIcon[LoadCapacity];
    }
    public void Init()
    {
        m_Mode = Mode.NON;
        for (int i = 0; i < m_LoadingFaceIcon.Length; i++)
        {
            m_LoadingFaceIcon[i] = null;
        }
        // Starts at the current count, so only the first Init instantiates icons and later calls
        // reuse them.
        for (int i = m_FaceIcon.Count; i < CardMax; i++)
        {
            FaceIcon icon = (FaceIcon)Instantiate(m_Prefab, Vector3.zero, Quaternion.identity);
            icon.transform.parent = m_Pivot;
            icon.transform.localScale = Vector3.one;
            m_FaceIcon.Add(icon);
        }
        // For example, 30 cards with m_TopIndex 14 gives 16, and m_TopIndex 0 gives 21.
        if (dataContainer.ZukanCardList.Length - m_TopIndex < CardMax)
        {
            m_CardNum = dataContainer.ZukanCardList.Length - m_TopIndex;
        }
        else
        {
            m_CardNum = CardMax;
        }
        SetParam();
    }
    public void Unload()
    {
        // Acts only after a load has begun, so a repeated call, or a call straight after Init,
        // does nothing.
        if (m_Mode != Mode.NON && m_Mode != Mode.UnloadEnd)
        {
            for (int i = 0; i < m_FaceIcon.Count; i++)
            {
                m_FaceIcon[i].Release();
            }
            for (int i = 0; i < m_LoadingFaceIcon.Length; i++)
            {
                m_LoadingFaceIcon[i] = null;
            }
            m_Mode = Mode.UnloadEnd;
        }
    }

    void SetParam()
    {
        int facelen = m_FaceIcon.Count;
        int cardlen = dataContainer.ZukanCardList.Length;
        for (int i = 0; i < facelen; i++)
        {
            int index = m_TopIndex + i;
            if (index < cardlen)
            {
                LitJson.CalreTo.MasterCardContainer mc = dataContainer.ZukanCardList[dataContainer.CardParamIndexList[index]];//カードIDから表示したいカードのIndexを抽出
                m_FaceIcon[i].SetFrame(mc.card_id, mc.elementType, mc.army_type);
                // index is declared inside the loop, so each icon's closure reports its own list
                // position.
                m_FaceIcon[i].Click = () => { m_FaceClick(index); };
                m_FaceIcon[i].gameObject.SetActive(true);
                // Columns are 120 apart and rows 118 apart; for i = 9, x = -358 + 2*120 = -118 and
                // y = 121 - 118 = 3.
                var x = -358 + (i % 7) * 120;
                var y = 121 - (i / 7) * 118;
                m_FaceIcon[i].transform.localPosition = new Vector3(x, y, 0);
            }
            else
            {
                m_FaceIcon[i].gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// Meant for repeated calls: each call fills at most one slot and returns.
    /// </summary>
    public void Load(int use_capacity = 1)
    {
        if (m_Mode == Mode.LoadEnd)
        {
            return;
        }
        // Clamped to 1..6, and only slot indexes below it may take a new load.
        if (use_capacity < 1)
        {
            use_capacity = 1;
        }
        else if (use_capacity > LoadCapacity)
        {
            use_capacity = LoadCapacity;
        }

		int load_index = -1;
        // Picks the first usable slot, which is either empty or holds an icon whose image is done.
        // A done slot is cleared even when its index is at or above use_capacity. The scan stops
        // at the first pick, so done slots further along are cleared on later calls.
        for (int i = 0; i < m_LoadingFaceIcon.Length; i++)
        {
			if (m_LoadingFaceIcon[i] == null)
            {
                if (i < use_capacity)
                {
			        load_index = i;
                    break;
                }
            }
			else if(m_LoadingFaceIcon[i].IsFaceImageDone)
            {
                m_LoadingFaceIcon[i] = null;
                if (i < use_capacity)
                {
			        load_index = i;
                    break;
                }
            }
        }
        // Every usable slot is still busy, so the mode is left as it was.
        if (load_index == -1)
        {
			return;
        }

        // Set first so the loader ends finished if the loop starts nothing, which happens once
        // every card is done, already in a slot, or has card_id -1.
        m_Mode = Mode.LoadEnd;
        for (int i = 0; i < m_CardNum; i++)
        {
            if (!m_FaceIcon[i].IsFaceImageDone)
            {
                bool exist = false;
                for (int j = 0; j < m_LoadingFaceIcon.Length; j++)
                {
					if (m_FaceIcon[i] == m_LoadingFaceIcon[j])
                    {
						exist = true;
                    }
                }
                if (exist)
                {
                    continue;
                }
                int index = m_TopIndex + i;
                LitJson.CalreTo.MasterCardContainer mc = dataContainer.ZukanCardList[dataContainer.CardParamIndexList[index]];
                if (mc.card_id == -1)
                {
                    continue;
                }
				// The icon holds this slot until a later call sees IsFaceImageDone.
				m_LoadingFaceIcon[load_index] = m_FaceIcon[i];
                if (mc.card_id == -1)
                {
			        m_LoadingFaceIcon[load_index].Set(mc.card_id, mc.elementType, mc.army_type);
                }
                else
                {
			        m_LoadingFaceIcon[load_index].Load();
                }
                m_LoadingFaceIcon[load_index].Click = () => { m_FaceClick(index); };
                m_Mode = Mode.Loading;
                return;
            }
        }
    }

    /// <summary>
    /// Touches the pivot only when its state differs.
    /// </summary>
    public void SetViewActive(bool active)
    {
        if (m_Pivot.gameObject.activeSelf != active)
        {
            m_Pivot.gameObject.SetActive(active);
        }
    }
}
