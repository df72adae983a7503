/*
 * Shows a scrollable popup listing the war attack entries that belong to the player's own clan.
 * Open loads the prefab, and _Open stores the attack array and builds the list inside the appear
 * callback. CreateList keeps a pool of row nodes: it creates only the nodes that are missing,
 * places the used rows 144 units apart and hides the rest. Closing, by button or Escape, destroys
 * every node first, so each opening starts from an empty pool.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LitJson.CalreTo;

public class GVGMemberWindow : PopupStackable
{
    const float OpenTime = 0.3f;

    [SerializeField]
    UISprite m_Frame;
    [SerializeField]
    OnClickCallAction m_Close;

    [SerializeField]
    GVGMemberNode m_Prefab;
    [SerializeField]
    List<Transform> m_ListPivot;
    [SerializeField]
    UIScrollView m_ScrollView;
    [SerializeField]
    UIWidget m_Widget;

    /// <summary>
    /// Row pool reused by CreateList; only DeleteNode empties it.
    /// </summary>
    List<GVGMemberNode> m_Nodes = new List<GVGMemberNode>();

    long m_ViewClanId;

    GvgMapAttackContainer[] m_AttackContainer;

    public static void Open(string l_clan_name,
                            string r_clan_name,
                            long l_clan_id,
                            long r_clan_id,
                            GvgMapAttackContainer[] attack)
    {
        PopupBase.load<GVGMemberWindow>("Prefabs/Frontmost/GVGMemberWindow")._Open(l_clan_name,
                                                                                r_clan_name,
                                                                                l_clan_id,
                                                                                r_clan_id,
                                                                                attack);
    }
    void _Open(string l_clan_name,
                string r_clan_name,
                long l_clan_id,
                long r_clan_id,
                GvgMapAttackContainer[] attack)
    {
        // Wired on every open. Escape reuses this action.
        m_Close.m_Action = delegate ()
        {
            CommonAudio.PlaySE(CommonAudio.SE.NOMAL_TAP);
            close();
        };
        gameObject.SetActive(true);


        m_ViewClanId = dataContainer.UserBase.clan_id;
        m_AttackContainer = attack;

        // The list is built only once the appear transition's callback fires, using the array
        // stored just above.
        appear(() =>
        {
            CreateList();
        });
        gameObject.SetActive(true);
        // Recomputes the scroll view's position and returns it to the start.
        m_ScrollView.UpdatePosition();
        m_ScrollView.ResetPosition();
    }
    void CreateList()
    {
        List<GvgMapAttackContainer> attack_list = new List<GvgMapAttackContainer>();
        for (int i = 0; i < m_AttackContainer.Length; i++)
        {
            GvgMapAttackContainer attack = m_AttackContainer[i];
            // Keeps only entries whose clan id equals the player's own clan and drops the rest.
            if (attack.clan_id == dataContainer.ClanTop.clan_id)
            {
                attack_list.Add(attack);
            }
        }
        // Creates nodes only for rows beyond the current pool size, each parented to the first
        // pivot with unit scale.
        for (int i = m_Nodes.Count; i < attack_list.Count; i++)
        {
            GVGMemberNode node = (GVGMemberNode)Instantiate(m_Prefab);
            node.transform.parent = m_ListPivot[0];
            node.transform.localScale = Vector3.one;
            m_Nodes.Add(node);
        }

        for (int i = 0; i < m_Nodes.Count; ++i)
        {
            if (i < attack_list.Count)
            {
                m_Nodes[i].gameObject.SetActive(true);
                // Rows stack downward 144 units apart, so rows 0, 1 and 2 sit at y 0, -144 and
                // -288.
                float y = -144 * i;
                m_Nodes[i].transform.localPosition = new Vector3(0, y, 0);
                m_Nodes[i].Set(attack_list[i], true);
            }
            else
            {
                // Pool nodes beyond the filtered count are kept but hidden.
                m_Nodes[i].gameObject.SetActive(false);
            }
        }
    }
    void DeleteNode()
    {
        for (int i = 0; i < m_Nodes.Count; ++i)
        {
            Destroy(m_Nodes[i].gameObject);
        }
        m_Nodes.Clear();
    }
    void Awake()
    {
        gameObject.SetActive(false);
    }
    void EscapeKeyAction()
    {
        // Same Escape handling as the daily ranking popup: Android and editors only, ignored while
        // the wait icon moves, and acted on at key release.
        if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
            return;
        //WaitIconが動いている場合には、入力判定を行わないように
        if (WaitIcon.IsMoving()) return;


        if (!Input.GetKeyUp(KeyCode.Escape)) return;

        if (m_Close != null && m_Close.m_Action != null)
        {
            m_Close.m_Action();
            return;
        }
        return;
    }
    // Update is called once per frame
    void Update()
    {
        //escキーの動作
        EscapeKeyAction();
    }

    public override void close()
    {
        // Destroys the rows before the base close runs, so the next CreateList rebuilds from an
        // empty pool.
        DeleteNode();
        base.close();
    }
}
