/* MenuRoot.cs
 * Description	:	メニューシーンのルート管理クラス
 * */

using UnityEngine;
using LitJson.CalreTo;

public class MenuRoot : SceneRootBase
{
	protected override void Awake()
	{
		base.Awake();
	}

	// Use this for initialization
	protected override void Start()
	{
		base.Start();

		// Resets time scale in case a previous scene left the game paused or slowed.
		Time.timeScale = 1f;
	}

	// Update is called once per frame
	protected override void Update()
	{
		base.Update();



	}

}
