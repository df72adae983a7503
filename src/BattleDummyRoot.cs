/*
 * Fills the shared dataContainer with a fixed tutorial battle setup. It builds quest info, five
 * player cards, three enemies and one boss, leaves item and badge lists empty, and creates a
 * non-friend support user. It loads the map and wave formation text for the given tutorial number
 * from Resources. Per-card and per-enemy values come from parallel arrays indexed by list
 * position, and everything else is a literal shared by all entries.
 */
using UnityEngine;

public class BattleDummyRoot : MonoBehaviour
{
    /// <summary>
    /// nID picks the pair of assets. For example, 2 loads OnRom/BattleData/BattleTutorial/Tutorial2
    /// and TutorialWave2. If either asset is missing, its .text read throws.
    /// </summary>
    public void SetTutrialDummyParam(int nID)
    {
        // クエスト一覧
        dataContainer.QuestInfo = new LitJson.CalreTo.DbResQuest();
        // The tutorial category is written only when the tutorial phase is not BATTLE. In the
        // BATTLE phase, category keeps whatever a fresh DbResQuest holds.
        if (Global.Get_TutorialPhase() != Global.TUTORIAL_STATE.BATTLE)
        {
            dataContainer.QuestInfo.category = Global.QUEST_CATEGORY_TUTORIAL;

        }

        // カード一覧
        dataContainer.QuestCardList = new LitJson.CalreTo.UserBattleCardContainer[5];
        dataContainer.QuestEnemyList = new LitJson.CalreTo.EnemyContainer[3];
        dataContainer.QuestBossList = new LitJson.CalreTo.BossContainer[1];

        // アイテム一覧
        dataContainer.QuestItemList = new LitJson.CalreTo.UserItemContainer[0];

        // バッジ一覧
        dataContainer.QuestBadgeList = new LitJson.CalreTo.UserBadgeContainer[0];

        //応援リスト
        dataContainer.SupportUser = new LitJson.CalreTo.SupportUserListContainer();
        dataContainer.SupportUser.is_friend = 0;

        //戦団装備
        dataContainer.ClanEquipBattle = null;

        
        TextAsset txt1 = (TextAsset)Resources.Load("OnRom/BattleData/BattleTutorial/Tutorial" + nID.ToString(), typeof(TextAsset));
        TextAsset txt2 = (TextAsset)Resources.Load("OnRom/BattleData/BattleTutorial/TutorialWave" + nID.ToString(), typeof(TextAsset));

        dataContainer.MapXml = txt1.text;
        dataContainer.FormationXml = txt2.text;

        // The background and both BGM fields are index 0 for every tutorial.
        dataContainer.QuestInfo.battlebg = 0;

        dataContainer.QuestInfo.bgm_normal = 0;
        dataContainer.QuestInfo.bgm_boss = 0;

        // Card numbers per slot. The same position in each array below belongs to the same card,
        // named in the trailing comment.
        int[] cno = new int[] { 
			177, 	// 1	ロキ
			416, 	// 2	村正
			272, 	// 3 	ヤマトタケル
			124, 	// 4	タマモ
            361		// 5	スプリガン

        };
        // Root IDs equal the card numbers except at slot 2, where the card number is 272 and the
        // root ID is 271.
        int[] rid = new int[] { 
            177, 	// 1	ロキ
			416, 	// 2	村正
			271, 	// 3	ヤマトタケル
			124, 	// 4	タマモ
            361		// 5	スプリガン
        };
        int[] am = new int[] { 
			0, 	// 1	ロキ
			1, 	// 2	村正
			2, 	// 3	ヤマトタケル
			4, 	// 4	タマモ
            5	// 5	スプリガン
        };
        int[] et = new int[] { 
			2, 	// 1	ロキ
			4, 	// 2	村正
			0, 	// 3	ヤマトタケル
			3, 	// 4	タマモ
            1	// 5	スプリガン
        };
        int[] cst = new int[] { 
			300, 	// 1	ロキ
			400, 	// 2	村正
			400, 	// 3	ヤマトタケル
			400, 	// 4	タマモ
            400		// 5	スプリガン
        };
        // Feeds finish_type: -1 at slots 0, 2 and 3, and 0 at slots 1 and 4. A short array matches
        // the field it is copied into.
        short[] ft = new short[] { 
			-1, 	// 1	ロキ
			0, 	// 2	村正
			-1, 	// 3	ヤマトタケル
			-1, 	// 4	タマモ
			0		// 5	スプリガン
        };

        // Attack range per card, from 60 for slot 0 up to 300 for slot 2.
        float[] atr = new float[]{ 
			60f,	// 1	ロキ
			120f,	// 2	村正
			300f,	// 3	ヤマトタケル
			240f,	// 4	タマモ
			120f 	// 5	スプリガン
        };
        // Bullet ID -1 at slots 0, 1 and 4, and 0 at slots 2 and 3.
        int[] bid = new int[] { 
			-1,	// 1	ロキ
			-1,	// 2	村正
			0,	// 3	ヤマトタケル
			0,	// 4	タマモ
			-1 	// 5	スプリガン
        };
        float[] mv = new float[] { 
			2.5f,	// 1	ロキ
			2.2f,	// 2	村正
			2.2f,	// 3	ヤマトタケル
			2f,	// 4	タマモ
			1.6f,	// 5	スプリガン
        };
        // Copied into elementRed, while the other four element values are fixed at 100 for every
        // card.
        int[] ero = new int[] { 
			30, 	// 1	ロキ
			100, 	// 2	村正
			100, 	// 3	ヤマトタケル
			100, 	// 4	タマモ
			800,	// 5	スプリガン
        };

        // Builds each card anew. Per slot, only cardno, root_id, army_type, elementType, cost,
        // elementRed, moveSpeed, attackRange, bulletID and finish_type differ. Everything else,
        // including rarity 4, level 1, the skill text and its numbers, is identical. For example,
        // slot 1 gets card 416, army 1, element 4, cost 400, red 100, speed 2.2, range 120, bullet
        // -1 and finish 0.
        for (int i = 0; i < dataContainer.QuestCardList.Length; i++)
        {
            dataContainer.QuestCardList[i] = new LitJson.CalreTo.UserBattleCardContainer();
            dataContainer.QuestCardList[i].cardno = cno[i];
            dataContainer.QuestCardList[i].root_id = rid[i];
            dataContainer.QuestCardList[i].army_type = am[i];
            dataContainer.QuestCardList[i].leader_skill_id = 0;
            dataContainer.QuestCardList[i].skill_id = 0;
            dataContainer.QuestCardList[i].elementType = et[i];
            dataContainer.QuestCardList[i].cost = cst[i];
            dataContainer.QuestCardList[i].rarity = 4;
            dataContainer.QuestCardList[i].evo_lv = 0;
            dataContainer.QuestCardList[i].evo_max = 4;
            dataContainer.QuestCardList[i].user_card_id = 0;
            dataContainer.QuestCardList[i].user_id = 1;
            dataContainer.QuestCardList[i].level = 1;
            dataContainer.QuestCardList[i].elementRed = ero[i];
            dataContainer.QuestCardList[i].elementBlue = 100;
            dataContainer.QuestCardList[i].elementGreen = 100;
            dataContainer.QuestCardList[i].elementYellow = 100;
            dataContainer.QuestCardList[i].elementPurple = 100;
            dataContainer.QuestCardList[i].damageType = 0;
            dataContainer.QuestCardList[i].moveSpeed = mv[i];
            dataContainer.QuestCardList[i].attackSpeed = 2;
            dataContainer.QuestCardList[i].attackRange = atr[i];
            dataContainer.QuestCardList[i].searchRange = 0;
            dataContainer.QuestCardList[i].bulletID = bid[i];
            dataContainer.QuestCardList[i].bulletHitRange = 16f;
            dataContainer.QuestCardList[i].objectHitRange = 32f;
            dataContainer.QuestCardList[i].rushSpeedMax = 0f;
            dataContainer.QuestCardList[i].rushAcceleration = 0f;
            dataContainer.QuestCardList[i].priorityOffset = 16f;
            dataContainer.QuestCardList[i].iconOffset = 32f;
            dataContainer.QuestCardList[i].summonEffectOffsetX = 0f;
            dataContainer.QuestCardList[i].summonEffectOffsetY = -27f;
            dataContainer.QuestCardList[i].hitEffectOffsetX = 0f;
            dataContainer.QuestCardList[i].hitEffectOffsetY = -5f;

            // Bullet fields are set on every card, including those whose bulletID is -1.
            dataContainer.QuestCardList[i].blBulletRotateType = 1;
            dataContainer.QuestCardList[i].blStartAnimIndex = 0;
            dataContainer.QuestCardList[i].blObjectHitRange = 32f;
            dataContainer.QuestCardList[i].blDamageRange = 0f;
            dataContainer.QuestCardList[i].blMoveSpeed = 15f;
            dataContainer.QuestCardList[i].blMoveSpeedAcceleration = 0f;
            dataContainer.QuestCardList[i].blMoveMaxSpeed = 15f;
            dataContainer.QuestCardList[i].blEffectOffsetX = 0f;
            dataContainer.QuestCardList[i].blEffectOffsetY = 0f;
            dataContainer.QuestCardList[i].blStartEffectID = -1;
            dataContainer.QuestCardList[i].blTrackEffectID = -1;
            dataContainer.QuestCardList[i].blSubTrackEffectID = -1;
            dataContainer.QuestCardList[i].blEndEffectID = -1;

            // All five cards carry this same skill name, summary and skill values.
            dataContainer.QuestCardList[i].skill_name = "魔槍ゲイボルグ";
            dataContainer.QuestCardList[i].skill_summary = "範囲内に闇の特大ダメージ";
            dataContainer.QuestCardList[i].damage_rate = 40.5f;
            dataContainer.QuestCardList[i].recovery_rate = 0;
            dataContainer.QuestCardList[i].atk_count = 3;
            dataContainer.QuestCardList[i].eff_type = 2;
            dataContainer.QuestCardList[i].range_type = 1;
            dataContainer.QuestCardList[i].skill_cost = 100;
            dataContainer.QuestCardList[i].cutin_type = 120;
            dataContainer.QuestCardList[i].finish_type = ft[i];
            dataContainer.QuestCardList[i].rangeWid = 400f;
            dataContainer.QuestCardList[i].rangeHei = 400f;
            dataContainer.QuestCardList[i].eff_id = 171;
            dataContainer.QuestCardList[i].eff_sub_id = -1;
            dataContainer.QuestCardList[i].eff_unit_id = 37;
            dataContainer.QuestCardList[i].eff_unit_sub_id = -1;
            dataContainer.QuestCardList[i].eff_alpha = 1f;
            dataContainer.QuestCardList[i].skill_sub = 0;
            dataContainer.QuestCardList[i].type1 = 0;
            dataContainer.QuestCardList[i].target1 = 0;
            dataContainer.QuestCardList[i].value1 = 0;
            dataContainer.QuestCardList[i].type2 = 0;
            dataContainer.QuestCardList[i].target2 = 0;
            dataContainer.QuestCardList[i].value2 = 0;
            dataContainer.QuestCardList[i].type3 = 0;
            dataContainer.QuestCardList[i].target3 = 0;
            dataContainer.QuestCardList[i].value3 = 0;
            // The final attack, defense and HP are fixed literals, the same for each card.
            dataContainer.QuestCardList[i].last_atk = 2500;
            dataContainer.QuestCardList[i].last_def = 2000;
            dataContainer.QuestCardList[i].last_hp = 2500;
        }

        // Enemy parallel arrays, three entries each, matching QuestEnemyList's length.
        int[] ecno = new int[] { 
			32, //ゴブリン
			45, //ラット
			49, //クモ
        };
        int[] hp = new int[] {
            500,  //ゴブリン
			6000,  //ラット
			6000,  //クモ
        };
        int[] atk = new int[] {
            100,  //ゴブリン
			500,  //ラット
			100,  //クモ
        };
        int[] ele = new int[] {
            2,  //ゴブリン
            0,  //ラット
            4,  //クモ
        };
        // Each enemy gets fresh literals, including the shared name and base stats. Per index,
        // cardno comes from ecno, elementType from ele, elementGreen from atk and last_atk from
        // hp. For example, index 1 gets cardno 45, element 0, elementGreen 500 and last_atk 6000.
        for (int i = 0; i < dataContainer.QuestEnemyList.Length; i++)
        {
            dataContainer.QuestEnemyList[i] = new LitJson.CalreTo.EnemyContainer();
            dataContainer.QuestEnemyList[i].drop_sp = 50;
            dataContainer.QuestEnemyList[i].drop_money = 50;
            dataContainer.QuestEnemyList[i].drop_orb = 50;
            dataContainer.QuestEnemyList[i].level = 1;
            dataContainer.QuestEnemyList[i].id = 0;
            dataContainer.QuestEnemyList[i].cardno = ecno[i];
            dataContainer.QuestEnemyList[i].name = "ゴブリン剣兵";
            dataContainer.QuestEnemyList[i].army_type = 0;
            dataContainer.QuestEnemyList[i].enemy_kind = 0;
            dataContainer.QuestEnemyList[i].critical = 0;
            dataContainer.QuestEnemyList[i].base_hp = 500;
            dataContainer.QuestEnemyList[i].base_attack = 500;
            dataContainer.QuestEnemyList[i].base_defense = 500;
            dataContainer.QuestEnemyList[i].growth_hp = 10;
            dataContainer.QuestEnemyList[i].growth_attack = 10;
            dataContainer.QuestEnemyList[i].growth_defense = 10;
            dataContainer.QuestEnemyList[i].player_attack = 0;
            dataContainer.QuestEnemyList[i].elementType = ele[i];
            dataContainer.QuestEnemyList[i].elementRed = 100;
            dataContainer.QuestEnemyList[i].elementBlue = 100;
            dataContainer.QuestEnemyList[i].elementGreen = atk[i];
            dataContainer.QuestEnemyList[i].elementYellow = 100;
            dataContainer.QuestEnemyList[i].elementPurple = 100;
            dataContainer.QuestEnemyList[i].moveSpeed = 2.1f;
            dataContainer.QuestEnemyList[i].attackSpeed = 1.2f;
            dataContainer.QuestEnemyList[i].attackRange = 60;
            dataContainer.QuestEnemyList[i].bulletID = -1;
            dataContainer.QuestEnemyList[i].bulletHitRange = 16f;
            dataContainer.QuestEnemyList[i].objectHitRange = 32f;
            dataContainer.QuestEnemyList[i].priorityOffset = 16f;
            dataContainer.QuestEnemyList[i].iconOffset = 32f;
            // Enemies use -64 here, while the boss below uses -32.
            dataContainer.QuestEnemyList[i].hpBarOffset = -64f;
            dataContainer.QuestEnemyList[i].sub = 0;
            dataContainer.QuestEnemyList[i].blBulletRotateType = 0;
            dataContainer.QuestEnemyList[i].blStartAnimIndex = 0;
            dataContainer.QuestEnemyList[i].blObjectHitRange = 0f;
            dataContainer.QuestEnemyList[i].blDamageRange = 0f;
            dataContainer.QuestEnemyList[i].blMoveSpeed = 0f;
            dataContainer.QuestEnemyList[i].blMoveSpeedAcceleration = 0f;
            dataContainer.QuestEnemyList[i].blMoveMaxSpeed = 0f;
            dataContainer.QuestEnemyList[i].blEffectOffsetX = 0f;
            dataContainer.QuestEnemyList[i].blEffectOffsetY = 0f;
            dataContainer.QuestEnemyList[i].blStartEffectID = 0;
            dataContainer.QuestEnemyList[i].blTrackEffectID = 0;
            dataContainer.QuestEnemyList[i].blSubTrackEffectID = 0;
            dataContainer.QuestEnemyList[i].blEndEffectID = 0;
            dataContainer.QuestEnemyList[i].last_hp = 500;
            dataContainer.QuestEnemyList[i].last_atk = hp[i];
            dataContainer.QuestEnemyList[i].last_def = 500;
        }

        // 敵BOSS1
        dataContainer.QuestBossList[0] = new LitJson.CalreTo.BossContainer();
        // The boss drops no SP, money or orbs, whereas each enemy drops 50 of each.
        dataContainer.QuestBossList[0].drop_sp = 0;
        dataContainer.QuestBossList[0].drop_money = 0;
        dataContainer.QuestBossList[0].drop_orb = 0;
        dataContainer.QuestBossList[0].level = 1;
        dataContainer.QuestBossList[0].add_level = 0;
        dataContainer.QuestBossList[0].id = 0;
        dataContainer.QuestBossList[0].cardno = 0;
        dataContainer.QuestBossList[0].name = "グリフォン";
        dataContainer.QuestBossList[0].army_type = 7;
        dataContainer.QuestBossList[0].enemy_kind = 3;
        dataContainer.QuestBossList[0].critical = 0;
        dataContainer.QuestBossList[0].base_hp = 6000;
        dataContainer.QuestBossList[0].base_attack = 2000;
        dataContainer.QuestBossList[0].base_defense = 2500;
        dataContainer.QuestBossList[0].growth_hp = 10;
        dataContainer.QuestBossList[0].growth_attack = 10;
        dataContainer.QuestBossList[0].growth_defense = 10;
        dataContainer.QuestBossList[0].player_attack = 0;
        dataContainer.QuestBossList[0].anger_attack = 500;
        dataContainer.QuestBossList[0].anger_hp = 70;
        dataContainer.QuestBossList[0].anger_probability = 0;
        dataContainer.QuestBossList[0].anger_wid = 300f;
        dataContainer.QuestBossList[0].anger_hei = 100f;
        dataContainer.QuestBossList[0].move_time = 3f;
        dataContainer.QuestBossList[0].wait_time = 5f;
        dataContainer.QuestBossList[0].push_power = 15f;
        dataContainer.QuestBossList[0].anger_push_power = 20f;
        dataContainer.QuestBossList[0].elementType = 2;
        dataContainer.QuestBossList[0].elementRed = 100;
        dataContainer.QuestBossList[0].elementBlue = 100;
        dataContainer.QuestBossList[0].elementGreen = 100;
        dataContainer.QuestBossList[0].elementYellow = 100;
        dataContainer.QuestBossList[0].elementPurple = 100;
        dataContainer.QuestBossList[0].moveSpeed = 1.5f;
        dataContainer.QuestBossList[0].attackSpeed = 4f;
        dataContainer.QuestBossList[0].attackRange = 240;
        dataContainer.QuestBossList[0].bulletID = -1;
        dataContainer.QuestBossList[0].bulletHitRange = 32f;
        dataContainer.QuestBossList[0].objectHitRange = 64f;
        dataContainer.QuestBossList[0].priorityOffset = 16f;
        dataContainer.QuestBossList[0].iconOffset = 32f;
        dataContainer.QuestBossList[0].hpBarOffset = -32f;
        dataContainer.QuestBossList[0].drawOffset = -100f;
        dataContainer.QuestBossList[0].sub = 0;
        dataContainer.QuestBossList[0].blBulletRotateType = 0;
        dataContainer.QuestBossList[0].blStartAnimIndex = 0;
        dataContainer.QuestBossList[0].blObjectHitRange = 0f;
        dataContainer.QuestBossList[0].blDamageRange = 0f;
        dataContainer.QuestBossList[0].blMoveSpeed = 0f;
        dataContainer.QuestBossList[0].blMoveSpeedAcceleration = 0f;
        dataContainer.QuestBossList[0].blMoveMaxSpeed = 0f;
        dataContainer.QuestBossList[0].blEffectOffsetX = 0f;
        dataContainer.QuestBossList[0].blEffectOffsetY = 0f;
        dataContainer.QuestBossList[0].blStartEffectID = 0;
        dataContainer.QuestBossList[0].blTrackEffectID = 0;
        dataContainer.QuestBossList[0].blSubTrackEffectID = 0;
        dataContainer.QuestBossList[0].blEndEffectID = 0;
    }
}
