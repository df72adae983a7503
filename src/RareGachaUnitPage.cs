/*
 * Carousel page for one unit that LotoRarePrefab drives. Set starts loading the unit's image and
 * voice from URLs built from its ID, and the page counts as loaded only when both finish.
 * Attention and Ignore start and stop that voice, and isPlaying reports it so the carousel can
 * advance when it ends. Load failures on either asset open the asset bundle manager's retry
 * window, which leads back to the HOME scene.
 */
using UnityEngine;
using LitJson;
using LitJson.CalreTo;
using CalreTo.SummonRoad;

public class RareGachaUnitPage : RareGachaPageBase
{
	[SerializeField]
	private AssetBundleLoadUITexture MyUnitLoad;
	[SerializeField]
	private AssetBundleLoadSound MyUnitVoiceLoad;

	[SerializeField]
	private UILabel MyLeaderSkillNameLabel;
	[SerializeField]
	private UILabel MyLeaderSkillInfoLabel;

	[SerializeField]
	private UILabel MyUnitSkillNameLabel;
	[SerializeField]
	private UILabel MyUnitSkillInfoLabel;

	[SerializeField]
	private UILabel MyVoiceLabel;
	
	private int MyNo;
	private int MyID;
	
	public void Set(int no, int id, UIAtlas atlas)
	{
		MyNo = no;
		MyID = id;

		// 絵画ロード
		MyUIAtlas = atlas;
		MyUnitLoad.Load(Global.GetMImageUrl(id), CreateErrorAssetBundleWindow);
		MyUnitVoiceLoad.Load(Global.GetVoiceDataUrl(id, false), CreateErrorAssetBundleWindow);
	}
	
	private UIAtlas MyUIAtlas;

	public override bool isAssetLoad {
		get {
			// LotoRarePrefab waits until this is true for every page before it accepts input.
			return MyUnitLoad.isLoadDone && MyUnitVoiceLoad.isLoadDone;
		}
	}
	
	public override bool isPlaying {
		get {
			return MyUnitVoiceLoad.isPlaying;
		}
	}
	
	public override void Attention()
	{
		MyUnitVoiceLoad.Play();
	}
	
	public override void Ignore()
	{
		MyUnitVoiceLoad.Stop();
	}
	
	void CreateErrorAssetBundleWindow(AssetBundleLoadBase assetBundleLoad)
	{
		Global.assetBundleManager.AddRetryList(assetBundleLoad);
		Global.assetBundleManager.RetryWindow(assetBundleLoad, AssetBundleManager.GOTO_SCENE.HOME, () => {
		});
	}
	
}
