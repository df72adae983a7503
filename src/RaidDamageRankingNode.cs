/*
 * Fills one damage ranking row with the rank, the player's name and their damage.
 */
using UnityEngine;
using LitJson.CalreTo;

public class RaidDamageRankingNode : MonoBehaviour
{
    [SerializeField]
    private UILabel MyRankerLabel = null;

    [SerializeField]
    private UILabel MyDamageLabel = null;

    public void Set(int rank, RaidFriendContainer container)
    {
        // The local player's own row, matched by user id, gets the name wrapped in an NGUI color
        // tag, [FFFF00] to [-].
        if (container.user_id == dataContainer.UserBase.user_id)
        {
            MyRankerLabel.text = string.Format("{0}位　[FFFF00]{1}[-]", rank, container.name);
        }
        else
        {
            MyRankerLabel.text = string.Format("{0}位　{1}", rank, container.name);
        }
        MyDamageLabel.text = string.Format("{0}", container.damage);
    }
}
