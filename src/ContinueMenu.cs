/*
 * Runs the continue prompt shown after defeat. OnEnable fills the score, SP, jewel and drop
 * displays and clears the choice, and Update watches the two ContinueSelect buttons. mSelectBtn is
 * -1 until a choice is made, 0 for continue and 1 for giving up. After a choice, work waits until
 * the battle manager reports no connection wait. Continuing resets players, enemies, bosses and
 * generals for another try, while giving up fades mFade in and loads the battle end scene.
 */
using Battle;
using UnityEngine;

public class ContinueMenu : MonoBehaviour {

	private const	float	ADD_ALPHA	= 0.1f;
	
	public 	BattleManager_Script	mBattleManager;
	public	ContinueSelect			mBtnYes;
	public	ContinueSelect			mBtnNo;
	public	UISprite				mFade;
	public	UILabel					mYuniLabel;
	public	UILabel					mGjLabel;	
	public	UILabel					mSpLabel;
	public	UILabel					mJewelLabel;
	public  BattleDropSelect[]      mDropSelect;
	
	private int 					mSelectBtn;
	private	float					mAlpha;
	private Color					mColor;
	// Use this for initialization
	void Awake () {
		mAlpha		= 0;
		mColor		= new Color(1f,1f,1f, mAlpha);
		mFade.color = mColor;
		mSelectBtn  = -1;
	}
	// Update is called once per frame
	void Update () {
		if(mSelectBtn == -1) {
			if(mBtnYes.GetSelectFlag() == true) {
				// Setting the other button's flag as well locks both buttons, so a second choice
				// cannot be made.
				mBtnNo.SetSelectFlag(true);
				mSelectBtn = 0;
				mBattleManager.SetContinueOrder();
			}
			else if(mBtnNo.GetSelectFlag() == true) {
				mBtnYes.SetSelectFlag(true);
				mSelectBtn = 1;
				mBattleManager.SetBattleGameOver();
				
				// The GameOver request is queued only while connected, and its callbacks do
				// nothing.
				if(dataContainer.Connecting){
					dataContainer.Cm.setTask(dataContainer.Con.GameOver (
						delegate(CalreTo.SummonRoad.GameOverResponse GameOverRes){
					}, null, delegate {
					}, null));
				}
			}
		}
		else {
			//接続中はさらに操作は受け付けない
			if(mBattleManager.IsConnectWait() == false) {
				if(mSelectBtn == 0) {
					// When IsShopUse is true the reset is skipped and the continue check object is
					// shown instead.
					if(mBattleManager.IsShopUse() == false) {
						mBattleManager.SetGamePauseFlag(false);
			
						mBattleManager.SetBattleContinueSelect();	
						for(var i = 0; i < mBattleManager.GetPlayerCount(); i++) {
							if(mBattleManager.GetPlayerUnit(i).GetHp() > 0) {
								mBattleManager.GetPlayerUnit(i).ResetParam();
							}
						}
						//召喚ポイントをリセットする
						mBattleManager.ResetSummonPoint();


						int now_wave_no = -1;
						int wave_no = 0;
						int count = 0;

						//出現条件が0:0のウェーブを取得できるようにリセットしておく
						mBattleManager.SetNowWave(0);

						// Surviving enemies are regrouped into consecutive wave numbers starting
						// at 0, by runs of equal original wave number in index order, so one wave
						// split by another forms two groups. For original waves 3, 3, 5, the first
						// two become wave 0 and call ReinforcementEnemy(3). The third becomes wave
						// 1 with ResetWaveWait, and SetNextWaveEnemy receives (0, 2) then (1, 1).
						for(var i = 0; i < mBattleManager.GetEnemyCount(); i++) {
							//生き残っているもののみ復活処理
							if(!mBattleManager.GetEnemyUnit(i).GetActiveDeadFlag()) {

								int get_enemy_wave_no = mBattleManager.GetEnemyUnit(i).GetWaveNo();

								if(now_wave_no == -1) {
									now_wave_no = get_enemy_wave_no;
									wave_no = 0;
								}

								if(now_wave_no == get_enemy_wave_no) {
									if(mBattleManager.GetEnemyUnit(i).GetHp() > 0) {
										mBattleManager.GetEnemyUnit(i).ResetParamUpdate();
									}
									if(wave_no == 0) {
										mBattleManager.GetEnemyUnit(i).ReinforcementEnemy(now_wave_no);
									}
									else {
										mBattleManager.GetEnemyUnit(i).ResetWaveWait();
									}
									mBattleManager.GetEnemyUnit(i).SetWaveNo(wave_no);
									mBattleManager.GetEnemyUnit(i).ForceCalcInitPos();
									count++;
								}
								else {
									mBattleManager.SetNextWaveEnemy(wave_no,count);
									count = 0;
									wave_no++;
									now_wave_no = get_enemy_wave_no;

									if(mBattleManager.GetEnemyUnit(i).GetHp() > 0) {
										mBattleManager.GetEnemyUnit(i).ResetParamUpdate();
									}
					
									mBattleManager.GetEnemyUnit(i).ResetWaveWait();
									mBattleManager.GetEnemyUnit(i).SetWaveNo(wave_no);
									mBattleManager.GetEnemyUnit(i).ForceCalcInitPos();

									count++;
								}
							}
						}

						// Records the count of the last group; this is skipped when no enemy
						// survived.
						if(now_wave_no != -1) {
							mBattleManager.SetNextWaveEnemy(wave_no,count);
							mBattleManager.ResetWaveEnemyTime();
						}

						for(var i = 0; i < mBattleManager.GetBossCount(); i++) {
								mBattleManager.GetBossUnit(i).ResetParam();
								mBattleManager.GetBossUnit(i).ForceCalcInitPos();
						}

						for(var i = 0; i < mBattleManager.GetGeneralCount(); i++) {
							mBattleManager.GetGeneralUnit(i).ResetParam();
						}
						mBattleManager.CalcHitEnableUnit();
					}
					else {
						mBattleManager.GetContinueCheckObj().SetActive(true);
					}
					mBattleManager.GetContinueObj().SetActive(false);
				}
				else if(mSelectBtn == 1) {
					// Each call adds 0.1 to the fade alpha, so the scene change happens after
					// about ten frames.
					if(CheckEndEffect()) {
						Destroy(mBattleManager.mBattleRoot.gameObject);
						Resources.UnloadUnusedAssets();
						BattleData.StoryStartFlag	= false; //バトル終了シーンはリザルトに飛ばすので封印
						BattleData.StoryEndFlag		= false; //バトル終了シーンはリザルトに飛ばすので封印
						BattleData.NextSceneName	= "MyPage";
						Application.LoadLevel("BattleEndScene");
					}
				}
			}
		}
	}
	
	void OnEnable() {
		mYuniLabel.text = mBattleManager.GetYuniScoreManager().GetScore().ToString();
		mGjLabel.text   = mBattleManager.GetGjScoreManager().GetScore().ToString();
		mSpLabel.text   = "[000000]拾ったアイテムを持ち帰れませんでした。[-]\n[FF0000]ジュエル１個[-][000000]消費してコンティニューすると\nSP";
		mSpLabel.text  += mBattleManager.GetContinueAfterSp() + "から再開できます。[-]";
		
		// All drop slots are hidden first, so a slot shown earlier stays hidden when its count is
		// now 0; slot i shows drop i.
		for(var i = 0; i < mDropSelect.Length; i++){
			mDropSelect[i].SetActive(false);
		}
		
		for(var i = 0; i < mDropSelect.Length; i++){
			if(mBattleManager.GetDropNum(i) > 0){
				mDropSelect[i].SetSpriteData(mBattleManager.GetDropBadgeFlag(i),mBattleManager.GetDropRarity(i));
				mDropSelect[i].SetVal(mBattleManager.GetDropNum(i));
				mDropSelect[i].SetActive(true);
			}
		}
		
		Debug.Log("JuelDrawUpdate");
		mJewelLabel.text = dataContainer.UserBase.juel + "個";
		mSelectBtn = -1;
		mBtnYes.SetSelectFlag(false);
		mBtnNo.SetSelectFlag(false);
	}
	
	private bool CheckEndEffect() {
		bool res = false;
		
		mAlpha += ADD_ALPHA;
		if(mAlpha >= 1f) {
			res = true;
			mAlpha = 1f;
		}
		mColor.a = mAlpha;
		mFade.color = mColor;
		
		return res;
	}
	
	public void OnEscapePress() {
		// Does the same as choosing No, but only while nothing is chosen and no connection wait is
		// pending.
		if(mSelectBtn == -1 && !mBattleManager.IsConnectWait()) {
			mBtnNo.SetSelectFlag(true);
			mBtnYes.SetSelectFlag(true);
			mSelectBtn = 1;
			mBattleManager.SetBattleGameOver();
			
			if(dataContainer.Connecting){
				dataContainer.Cm.setTask(dataContainer.Con.GameOver (
					delegate(CalreTo.SummonRoad.GameOverResponse GameOverRes){
				}, null, delegate {
				}, null));
			}
			mBattleManager.GetAudioManager().PlaySe(Common.SE_ARMY_SELECT_1_INDEX);
			
		}
	}
}
