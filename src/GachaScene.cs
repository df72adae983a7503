using UnityEngine;
using System.Collections.Generic;

public class GachaScene : MonoBehaviour
{
	//--サブタスクリスト-----------------
	enum SubTask
	{
		Wait = 0,       //待機
		Ready,          //表示
		PalyWaitEffect, //待機エフェクト再生
		WaitJewel,      //ジュエル待機
			OnJewel,        //ジュエル選択中
			PullJewel,      //ジュエル引っ張った
			ReleaseJewel,   //ジュエル離した
			End,            //終了
			Release,  //リリース
		MultiRelease, //連続ガチャリリース
		MultiReady,   //連続ガチャ準備
		MultiMagic,  //連続ガチャエフェクト

		Max,
	}
	SubTask subTask;

	//--カードレアリティリスト-----------
	enum Rarity
	{
		None = 0,
		//カードレアリティリスト
		Blue,
		Gold,
		Rainbow,

		//連続ペイリアリティリスト
		MultiGold,
		MultiRainbow,
		MultiGoldBreakW,
		MultiGoldBreakR,
		MultiGoldR,
		
		Max,
	}
	public int rarity;

	//--------------------------------------------
	//ステージ設定----
	//--------------------------------------------
	public GameObject stageModel;

	//--------------------------------------------
	//ジュエル設定----
	//--------------------------------------------
	public GameObject jewelModel;
	public GameObject arrowUI; 
	public GameObject effectSmork;
	public GameObject effectWhiteOut;
	public GameObject effectJewelWait;
	public GameObject effectJewelPull;
	private GameObject effectSmorkClone;
	private GameObject effectWhiteOutClone;
	private GameObject effectJewelWaitClone;
	private GameObject effectJewelPullClone;

	//----------------------------------
	//通常エフェクト
	//----------------------------------
	public GameObject blueEffect;
	public GameObject goldEffect;
	public GameObject rainbowEffect;
	
	//------------------------------------
	//連続ガチャ
	//------------------------------------
	public GameObject multiGoldEffect;
	public GameObject multiRainbowEffect;
	public GameObject multiGoldBreakWEffect;
	public GameObject multiGoldBreakREffect;
	public GameObject multiGoldREffect;

	//フレンドガチャ
	public bool friendFlag;

	private GameObject magicEffectClone;


	//--------------------------------------------
	//Camera撮影用
	//--------------------------------------------
	public GameObject cameraCtrl;
	private Camera cameraMain;
	private Vector3 prevMainCemaraPos;
	private Quaternion prevMainCemaraRot;
	private float prevMainCemaraFieldOfView;
	private float prevMainCemaraNearClipPlane;
	//----
	public float cameraPosX;
	public float cameraPosY;
	public float cameraPosZ;
	//----
	public float cameraRotX;
	public float cameraRotY;
	public float cameraRotZ;
	//----
	public float fieldOfView;
	public float nearClip;
	//----
	public float movement;
	//----
	private bool isShake = false;
	public float shakeAmount = 0.7f;
	public int  shakeTime = 2;//テストプレイID 332189
	private int  halfshakeTime = 1;
	private Vector3 shakeAmountFrame;
	private Vector3 shakeRand;
	private int count;

	bool isPlay = false;     //演出再生開始フラグ
	bool isRelease = false;  //リリース演出開始フラグ

	List<GameObject> Effects = new List<GameObject>();

	//演出終了通知
	public System.Action effectComplete;
	public System.Action OnSkipDraw;

	Vector2 touchPositionFirst = new Vector2(0, 0);

	//サウンド
	private int pullSE;
	private int throwSe;

	// チュートリアル時用
	public bool isTutorialWait;

	// 連続ガチャ
	public  int multiListNo;
	public float multiReleaseTime;

	//--------------------------------------------
	//Task　起動時の処理
	//--------------------------------------------
	void Start ()
	{
		//各所初期化処理
		subTask = SubTask.Wait;
	}

	//--------------------------------------------
	//Task　実行処理
	//--------------------------------------------
	void Update ()
	{
		switch(subTask)
		{
			case SubTask.Wait:        wait();         break;//待機
			case SubTask.Ready:       ready();        break;//準備
			case SubTask.PalyWaitEffect: palyWaitEffect();  break;//待機エフェクト再生
			case SubTask.WaitJewel:   waitJewel();    break;//ジュエル待機
				case SubTask.OnJewel:     onJewel();      break;//ジュエル選択中
				case SubTask.PullJewel:   pullJewel();    break;//ジュエル引っ張った
				case SubTask.ReleaseJewel:releaseJewel(); break;//ジュエル離した
				case SubTask.End:         end();          break;//終了
				case SubTask.Release:     release();      break;//リリース

			case SubTask.MultiRelease: multiRelease();  break;//連続ガチャリリース
			case SubTask.MultiReady: multiReady();  break;//連続ガチャリリース準備
			case SubTask.MultiMagic: multiMagic();  break;//連続ガチャエフェクト
		}
		setCameraPos();
	}

	//--------------------------------------------
	//待機
	//--------------------------------------------
	public void wait()
	{
		if(isPlay == true)
		{
			subTask = SubTask.Ready;

			CommonAudio.PlayBGM(CommonAudio.BGM.GACHA_THEME, true);
		}
	}

	//--------------------------------------------
	//準備
	//--------------------------------------------
	void ready()
	{
		//カメラを見つける
		if(cameraMain == null)
		{
			cameraMain = GameObject.Find("Main Camera").GetComponent<Camera>();
		}
		
		//カメラ設定
		float rotX;
		float rotZ;
		rotX = cameraRotX + 180f;
		if(rotX >= 360f)
		{
			rotX -= 360f;
		}
		rotZ = cameraRotZ + 180f;
		if(rotZ >= 360f)
		{
			rotZ -= 360f;
		}
		cameraCtrl.transform.position = new Vector3(cameraPosX, cameraPosY, cameraPosZ);
		cameraCtrl.transform.rotation = Quaternion.Euler(cameraRotX, cameraRotY, cameraRotZ);
		//メインカメラの状態を退避する
		prevMainCemaraPos              = cameraMain.transform.position;
		prevMainCemaraRot              = cameraMain.transform.rotation;
		prevMainCemaraFieldOfView      = cameraMain.fieldOfView;
		prevMainCemaraNearClipPlane    = cameraMain.nearClipPlane;
		//メインカメラの状態を更新
		cameraMain.transform.position  = cameraCtrl.transform.position;
		cameraMain.transform.rotation  = Quaternion.Euler(rotX, cameraRotY, rotZ);
		cameraMain.fieldOfView         = this.fieldOfView;
		cameraMain.nearClipPlane       = this.nearClip;
		//--------------
		if(shakeTime < 1)
		{
			//0以下だったらバイブが無限ループになってしまうのでテストプレイIDを挿入する
			shakeTime = 2;
		}
		count = shakeTime;
		stageModel.SetActive(true);
		jewelModel.SetActive(true);
		arrowUI.SetActive(true);
		subTask = SubTask.PalyWaitEffect;
	}

	//--------------------------------------------
	//ジュエル待機エフェクト
	//--------------------------------------------
	void palyWaitEffect()
	{		
		//モンスタージュエル
		//--紫色の煙エフェクト再生
		//--待機エフェクト再生

		effectSmorkClone = Instantiate(effectSmork) as GameObject;
		effectJewelWaitClone = Instantiate(effectJewelWait, jewelModel.transform.position, Quaternion.identity) as GameObject;
		effectJewelWaitClone.transform.parent = jewelModel.transform;

		subTask = SubTask.WaitJewel;
	}

	//--------------------------------------------
	//ジュエル待機
	//--------------------------------------------
	void waitJewel()
	{
		if(isTutorialWait)
		{
			return;
		}
		
		#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
		if(Input.touchCount > 0)
		{
			
			Touch t = Input.GetTouch(0);
			touchPositionFirst = t.position;
			subTask = SubTask.OnJewel;
		}
		#endif
	}

	//--------------------------------------------
	//ジュエル　引っ張り中
	//--------------------------------------------
	void onJewel()
	{
		if(Input.touchCount == 0)
		{
			return;
		}
		#if UNITY_EDITOR || UNITY_ANDROID || UNITY_IPHONE
		{
			Touch t = Input.GetTouch(0);

			Vector2 touchPoint = t.position;

			if(touchPositionFirst.y - touchPoint.y > movement)
			{
				touchPositionFirst = Input.mousePosition;
				cameraCtrl.GetComponent<Animation>().Play("PullCamera");
				jewelModel.GetComponent<Animator>().SetTrigger("onPull");

				Destroy(effectJewelWaitClone);
				effectJewelPullClone = Instantiate(effectJewelPull, jewelModel.transform.position, Quaternion.identity) as GameObject;
				effectJewelPullClone.transform.parent = jewelModel.transform;
				isShake = true;
				
				arrowUI.SetActive(false);
				
				subTask = SubTask.PullJewel;
				pullSE = CommonAudio.PlaySE(CommonAudio.SE.GACHA_PULL);
			}
			else if (t.phase == TouchPhase.Ended)
			{
				subTask = SubTask.WaitJewel;
			}
		}
		#endif
	}

	//--------------------------------------------
	//ジュエル　リリース後エフェクト再生
	//--------------------------------------------
	void pullJewel()
	{
		if(Input.touchCount > 0 && Input.GetTouch(0).phase != TouchPhase.Ended)
		{
			return;
		}

		cameraCtrl.GetComponent<Animation>().Stop("PullCamera");
		cameraCtrl.GetComponent<Animation>().Play("ReleaseCamera");
		
		jewelModel.GetComponent<Animator>().SetTrigger("onRelease");
		subTask = SubTask.ReleaseJewel;
		isShake = false;

		throwSe = CommonAudio.PlaySE(CommonAudio.SE.GACHA_THROW);
		CommonAudio.StopSE(pullSE);

		if (dataContainer.GachaResultList.Length > 1 && dataContainer.UserBase != null && (friendFlag == false))//　ガチャ回数
		{
			multiReleaseTime = Time.time + 1.8f;
			subTask = SubTask.MultiRelease;
		}
		else
		{
			GetComponent<Animator>().enabled = true;
			GetComponent<Animation>().enabled = true;
			GetComponent<Animation>().Play("Effect");
		}
	}

	//--------------------------------------------
	//ジュエル離した
	//--------------------------------------------
	void releaseJewel()
	{
		if(cameraCtrl.GetComponent<Animation>().isPlaying == false)
		{
			Debug.Log("Gacha Scene releaseJewel"  + Time.realtimeSinceStartup);
			Destroy(effectJewelPullClone);
			subTask = SubTask.End;
		}
	}

	//--------------------------------------------
	//終了
	//--------------------------------------------
	void end(bool bgm = true)
	{
		if(isRelease == true)
		{
			//排出エフェクトを削除
			foreach(GameObject effect in Effects)
			{
				Destroy(effect);
			}
			deleteSmorkEffect();
			deleteMagicEffect();
			subTask = SubTask.Release;

			if(bgm)
			{
				CommonAudio.StopBGM();
				CommonAudio.PlayBGM(CommonAudio.BGM.COMMON_THEME, true);
			}
		}
	}

	//--------------------------------------------
	//リリース
	//--------------------------------------------
	void release()
	{ 
		Debug.Log("Gacha Release"  + Time.realtimeSinceStartup);
		
		cameraMain.transform.position              = this.prevMainCemaraPos;
		cameraMain.transform.rotation              = this.prevMainCemaraRot;
		cameraMain.fieldOfView                     = this.prevMainCemaraFieldOfView;
		cameraMain.nearClipPlane                   = this.prevMainCemaraNearClipPlane;
		if(effectComplete != null)
		{
			effectComplete();
		}
		if (isRelease)
		{
			//外待機演出を削除
			Destroy(effectWhiteOutClone);
		}
		Destroy(this.gameObject);
	}

	//--------------------------------------------
	//連続ガチャリリース
	//--------------------------------------------
	void multiRelease()
	{
		if (multiReleaseTime < Time.time)
		{
			FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
			FadeManager.Instance.FadeOut(0.4f);
			multiListNo = 0;
			subTask = SubTask.MultiReady;
		}
	}

	//--------------------------------------------
	//連続ガチャリリース準備
	//--------------------------------------------
	void multiReady(bool bForce = false)
	{
		if(bForce || FadeManager.Instance.isEnd == true)
		{
			//ガチャ取得
			if(throwSe != -1)
			{
				CommonAudio.StopSE(throwSe);
				FadeManager.Instance.Set(FadeManager.FadeColor.WHITE);
				FadeManager.Instance.FadeIn(0.4f);
			}

			//ガチャスキップ
			if (OnSkipDraw != null)
			{
				OnSkipDraw();
			}

			if(effectSmorkClone != null)
			{
				deleteSmorkEffect();
			}
			gameObject.SetActive(true);
			
			stageModel .SetActive(true);
			jewelModel .SetActive(false);
			arrowUI    .SetActive(false);
			GetComponent<Animator>() .enabled = true;
			GetComponent<Animation>().enabled = false;
			GetComponent<Animator>().Play("Base Layer.MultiEffect");
			cameraCtrl .GetComponent<Animation>().Play("MultiCamera");

			//魔法陣色決定
			int tmpRarity = dataContainer.GachaResultList[multiListNo].rarity;
			//乱数決定
			Random.seed = (int)Time.time;
			//連続魔法陣色決定
			if(tmpRarity < 2)
				rarity = (int)Rarity.Blue;
			else if (tmpRarity < 4)
			{
				//N
				if(tmpRarity < 3)
				{
					rarity = (int)Rarity.MultiGold;
				}
				else
				{
					//R
					int rand = Random.Range(0, 3);//0-2
					if (rand == 0)
						rarity = (int)Rarity.MultiGold;
					else if (rand == 1)
						rarity = (int)Rarity.MultiGoldBreakW;
					else
						rarity = (int)Rarity.MultiGoldBreakR;
				}
			}
			else
			{
				//SR
				int rand = Random.Range(0, 2);
				if(rand == 0)
					rarity = (int)Rarity.MultiRainbow;
				else
					rarity = (int)Rarity.MultiGoldR;
			}
			
			subTask = SubTask.MultiMagic;
		}
	}

	//--------------------------------------------
	//連続ガチャエフェクト
	//--------------------------------------------
	void multiMagic()
	{
		if(magicEffectClone != null)
		{
			Animator anim = magicEffectClone.GetComponent<Animator>();
			if(anim.GetCurrentAnimatorStateInfo(0).normalizedTime > 1)
			{
				if(multiListNo+1 >= dataContainer.GachaResultList.Length)
				{
					ForceRelease(false);
				}
				else
				{
					//排出演出Magic削除
					foreach(GameObject effect in Effects)
					{
						Destroy(effect);
					}
					
					//煙削除
					deleteSmorkEffect();
					deleteMagicEffect();
					
					//白フェード削除
					Destroy(effectWhiteOutClone);
					if(effectComplete != null)
					{
						effectComplete();
					}
					gameObject.SetActive(false);//やめる
				}
			}            
		}
	}

	//--------------------------------------------
	//カメラを動かす
	//--------------------------------------------
	void setCameraPos()
	{
		if(cameraMain == null)
			return;

		//カメラ位置を進行状況毎に設定
		if(cameraCtrl.GetComponent<Animation>().isPlaying == true)
		{
			float rotX;
			float rotZ;
			rotX = cameraCtrl.transform.eulerAngles.x + 180f;
			if(rotX >= 360f)
			{
				rotX -= 360f;
			}
			rotZ = cameraCtrl.transform.eulerAngles.z + 180f;
			if(rotZ >= 360f)
			{
				rotZ -= 360f;
			}
			cameraMain.transform.position = cameraCtrl.transform.localPosition;
			cameraMain.transform.rotation = Quaternion.Euler(rotX, cameraCtrl.transform.eulerAngles.y, rotZ);
		}
		//カメラ振動
		else if(isShake)
		{
			if(count < shakeTime)
			{
				if(count < halfshakeTime)
				{
					cameraMain.transform.position += shakeAmountFrame;
					count++;
				}
				else
				{
					cameraMain.transform.position -= shakeAmountFrame;
					count++;
				}
			}
			else
			{
				halfshakeTime = shakeTime/2;
				shakeAmountFrame = Random.insideUnitSphere * (shakeAmount * 2f / shakeTime);
				cameraMain.transform.position += shakeAmountFrame;
				count = 1;
			}
		}
	}

	//--------------------------------------------
	//煙エフェクト消す
	//--------------------------------------------
	public void deleteSmorkEffect()
	{
		Destroy(effectSmorkClone);
	}
	
	//--------------------------------------------
	//排出演出エフェクト再生
	//--------------------------------------------
	public void playEffect(GameObject prefab)
	{
		Effects.Add(Instantiate(prefab) as GameObject);
	}

	//--------------------------------------------
	//排出演出魔法陣エフェクト再生
	//--------------------------------------------
	public void playMagicEffect()
	{
		GameObject tmpRarityEffect = null;
		switch((Rarity)rarity)
		{
			case Rarity.Blue:
				tmpRarityEffect = blueEffect;
				CommonAudio.PlaySE(CommonAudio.SE.GACHA_CIRCLE);
				break;
			case Rarity.Gold:
				tmpRarityEffect = goldEffect;
				CommonAudio.PlaySE(CommonAudio.SE.GACHA_CIRCLE);
				break;
			case Rarity.Rainbow:
				tmpRarityEffect = rainbowEffect;
				CommonAudio.PlaySE(CommonAudio.SE.GACHA_CIRCLE);
				break;
			case Rarity.MultiGold:
				tmpRarityEffect = multiGoldEffect;
				break;
			case Rarity.MultiRainbow:
				tmpRarityEffect = multiRainbowEffect;
				break;
			case Rarity.MultiGoldBreakW:
				tmpRarityEffect = multiGoldBreakWEffect;
				break;
			case Rarity.MultiGoldBreakR:
				tmpRarityEffect = multiGoldBreakREffect;
				break;
			case Rarity.MultiGoldR:
				tmpRarityEffect = multiGoldREffect;
				break;
		}
		magicEffectClone = Instantiate(tmpRarityEffect, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity) as GameObject;

		//魔法フレームの音量を調整する
		if( rarity >= (int)Rarity.MultiGold && rarity <= (int)Rarity.MultiGoldR)
		{
			AudioSource[] audioSrc = magicEffectClone.GetComponentsInChildren<AudioSource>(true);
			if(audioSrc != null)
			{
				foreach(AudioSource source in audioSrc)
				{
					source.volume = CommonAudio.GetSeVolume();
				}
			}
		}
	}

	//--------------------------------------------
	//排出演出魔法陣エフェクト消す
	//--------------------------------------------
	public void deleteMagicEffect()
	{
		Destroy(magicEffectClone);
	}

	//--------------------------------------------
	//排出演出外待機白フェードエフェクト再生
	//--------------------------------------------
	public void playWhiteOut()
	{
		effectWhiteOutClone = Instantiate(effectWhiteOut) as GameObject;
	}

	//--------------------------------------------
	//ジュエル消す
	//--------------------------------------------
	public void deleteJewel()
	{
		jewelModel.SetActive(false);
	}

	//--------------------------------------------
	//ガチャ開始
	//--------------------------------------------
	public void playGacha()
	{
		isPlay = true;
	}

	//--------------------------------------------
	//ガチャ終了開始
	//--------------------------------------------
	public void releaseGacha()
	{
		isRelease = true;
	}
	
	//--------------------------------------------
	//レアリティ設定
	//--------------------------------------------
	public void setRarity(int cardRarity)
	{
		rarity = cardRarity;
	}

	//--------------------------------------------
	//カメラ設定
	//--------------------------------------------
	public void setCamera(Camera mainCamera)
	{
		cameraMain = mainCamera;
	}
	

	//--------------------------------------------
	//強制リリース処理
	//--------------------------------------------
	public void ForceRelease(bool bgm = true)
	{
		releaseGacha();
		end(bgm);
		release();
		FadeManager.Instance.Set(FadeManager.FadeColor.BLACK);
		FadeManager.Instance.Wait(false);
	}
	
	//--------------------------------------------
	//強制リリース処理
	//--------------------------------------------
	public void ForceReleaseOnly()
	{
		
		//排出演出Magic削除
		foreach(GameObject effect in Effects)
		{
			Destroy(effect);
		}
		
		//煙削除
		deleteSmorkEffect();
		deleteMagicEffect();
		
		//白フェード削除
		Destroy(effectWhiteOutClone);
		
		Destroy(gameObject);
		
	}

	public void NextGachaAnim()
	{
		multiListNo += 1;

		throwSe = -1;
		multiReady(true);

	}

	public int GetListNo()
	{
		return multiListNo;
	}
}
