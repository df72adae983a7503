/*
 * Mirrors one raid boss entry onto a node widget. Set stores the container and renames the button
 * object after this node. It then writes the level and name, and switches the mark, gauge and
 * bonus objects on or off from owner_user_status, status and new_flag. A defeated boss gets the
 * dead gauge and the second finder label. Any other status gets the alive gauge, HP text, slider
 * and bonus icons. The time label is only exposed through hasTimerLabel; Set never writes it, so
 * any countdown text comes from other code.
 */
using UnityEngine;

/// <summary>
///  ギルドレイド 各ノードの状態
/// </summary>
public class RaidVersusNode : MonoBehaviour
{
    [SerializeField]
    /// <summary>
    ///  ノードボタンのオブジェクト
    /// </summary>
    GameObject MyButtonObject;

    [SerializeField]
    /// <summary>
    ///  ノードレベルのアトラス数字
    /// </summary>
    private AtlasNumber_v2 MyRaidBossLevelNumber;
    
    [SerializeField]
    /// <summary>
    ///  ノード名のラベル
    /// </summary>
    private UILabel MyRaidBossNameLabel;

    [SerializeField]
    /// <summary>
    ///  生存時ゲージオブジェクト
    /// </summary>
    private GameObject MyRaidBossAliveObject;

    [SerializeField]
    /// <summary>
    ///  F連合時ノードオブジェクト
    /// </summary>
    private GameObject MyFMarkObject;

    [SerializeField]
    /// <summary>
    ///  G連合時ノードオブジェクト
    /// </summary>
    private GameObject MyGMarkObject;

    [SerializeField]
    /// <summary>
    ///  発見者ユーザー名のラベル
    /// </summary>
    private UILabel  MyUserNameLabel;

    [SerializeField]
    /// <summary>
    ///  残りHPのラベル
    /// </summary>
    private UILabel MyRaidBossHPLabel;

    [SerializeField]
    /// <summary>
    ///  HPバー
    /// </summary>
    private UISlider MyRaidBossHPSlider;

    [SerializeField]
    /// <summary>
    ///  残り時間があれば使用する
    /// </summary>
    private UILabel MyRaidBossTimeLabel;

    /// <summary>
    /// Read-only access to the time label, for callers that fill in remaining time themselves.
    /// </summary>
    public UILabel hasTimerLabel
    {
        get { return this.MyRaidBossTimeLabel; }
    }

    [SerializeField]
    /// <summary>
    ///  討伐時ゲージオブジェクト
    /// </summary>
    private GameObject MyRaidBossDeadObject;

    [SerializeField]
    /// <summary>
    ///  ボーナス1のオブジェクト
    /// </summary>
    private GameObject MyBonusIcon1Object;

    [SerializeField]
    /// <summary>
    ///  ボーナス2のオブジェクト
    /// </summary>
    private GameObject MyBonusIcon2Object;

    [SerializeField]
    /// <summary>
    ///  発見者ユーザー名のラベル2
    /// </summary>
    private UILabel MyUserName2Label;

    /// <summary>
    /// 保持しているレイドボスデータ
    /// </summary>
    private LitJson.CalreTo.RaidBossContainer MyRaidBossContainer;


    /// <summary>
    /// Can be called again on the same node: each group of marks and gauges is switched off before
    /// the matching one is switched on, so an earlier state does not linger.
    /// </summary>
    public void Set(LitJson.CalreTo.RaidBossContainer container, UIAtlas atlas)
    {
        MyRaidBossContainer = container;
        // The button object takes this node's GameObject name, so both carry the same name.
        MyButtonObject.name = base.gameObject.name;

        // レイドレベル
        MyRaidBossLevelNumber.hasAtlas = atlas;
        // The level number is given to the atlas number as a string.
        MyRaidBossLevelNumber.hasValue = MyRaidBossContainer.level.ToString();

        // ボス名前
        MyRaidBossNameLabel.text = MyRaidBossContainer.name;

        // 連合フラグ初期化
        Global.SetActiveCompletion(MyFMarkObject, false);
        // Both marks are hidden first; owner_user_status 1 shows the F mark, 2 shows the G mark,
        // and any other value leaves both hidden.
        Global.SetActiveCompletion(MyGMarkObject, false);
        switch ( MyRaidBossContainer.owner_user_status )
        {
            case 1: // F連合
                Global.SetActiveCompletion( MyFMarkObject, true );
                break;
            case 2: // G連合
                Global.SetActiveCompletion( MyGMarkObject, true );
                break;
        }

        // 生存中・討伐中フラグ初期化
        Global.SetActiveCompletion(MyRaidBossAliveObject, false);
        Global.SetActiveCompletion(MyRaidBossDeadObject, false);
        // Only the DEAD status takes the defeated layout; every other status value, known or not,
        // falls to the default branch and is shown as alive.
        switch (MyRaidBossContainer.status)
        {
            case (int)CalreTo.Constant.RAID_BOSS_STATUS_TYPE.DEAD:    // 討伐完了
                Global.SetActiveCompletion(MyRaidBossDeadObject, true);
                // 発見者ユーザー名
                MyUserName2Label.text = string.Format("発見者：{0}", container.owner_user_name);
                break;
            default:
                Global.SetActiveCompletion(MyRaidBossAliveObject, true);   
                // 発見者ユーザー名
                MyUserNameLabel.text = string.Format("発見者：{0}", container.owner_user_name);
                // 残りHP
                MyRaidBossHPLabel.text = string.Format("{0}/{1}", MyRaidBossContainer.hp, MyRaidBossContainer.max_hp);
                // Both operands are cast to float so the ratio is not cut to 0 by integer
                // division; for example hp 50 and max_hp 200 give a slider value of 0.25.
                MyRaidBossHPSlider.value = (float)MyRaidBossContainer.hp / (float)MyRaidBossContainer.max_hp;

                // ボーナス特別NEW初期化
                Global.SetActiveCompletion(MyBonusIcon1Object, false);
                Global.SetActiveCompletion(MyBonusIcon2Object, false);
                // A bonus icon appears only when new_flag equals NewEntry.ON: owner status 2 shows
                // icon 2, and any other status, including 1, shows icon 1.
                if ( MyRaidBossContainer.new_flag == (int)CalreTo.Constant.NewEntry.ON )
                {
                    if (MyRaidBossContainer.owner_user_status == 2 ) 
                    {
                        Global.SetActiveCompletion(MyBonusIcon2Object, true);
                    }
                    else 
                    {
                        Global.SetActiveCompletion(MyBonusIcon1Object, true);       
                    }
                }

                break;
        } // switch
    }
}
