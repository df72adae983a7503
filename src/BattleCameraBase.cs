/*
 * Fits the attached camera's viewport to a 960x640 reference shape by letterboxing or
 * pillarboxing. Awake passes the reference size to calc_aspect, assigns the returned normalised
 * rect to the camera, discards the computed resolution scale, and then destroys this component, so
 * the adjustment runs only once.
 */
using UnityEngine;

/// <summary>
/// バトルカメラ基底クラス
/// </summary>
public class BattleCameraBase : MonoBehaviour 
{
	/// <summary>
	/// Awake
	/// </summary>
	void Awake()
	{
		float scale = 0f;
		var rect = calc_aspect( 960f, 640f, out scale );

		this.transform.camera.rect = rect;

		Destroy( this );
	}
	
	/// <summary>
	/// アスペクト比計算
	/// </summary>
	/// <param name="width">横幅</param>
	/// <param name="height">縦幅</param>
	/// <param name="res_scale">解像度倍率</param>
	/// <returns>カメラレクト</returns>
    private Rect calc_aspect( float width, float height, out float res_scale )
    {
		//基準比率
		var base_aspect	= width/height;
		
		//現在比率
		var check_aspect = (float)Screen.width/(float)Screen.height;
		
		//比率算出
		var aspect = check_aspect/base_aspect;
		var result = new Rect(0.0f, 0.0f, 1.0f, 1.0f);
		
		// A ratio below 1 means the screen is taller than 3:2 and gets bars at top and bottom. For
		// example, 4:3 gives 1.333/1.5 = 0.889, so the height is 0.889 and y is 0.056. Otherwise
		// the inverse ratio narrows the width the same way.
		if( 1.0f > aspect )
		{
			result.x = 0.0f;
			result.width = 1.0f;
			
			result.y = ( 1.0f - aspect )/2.0f;
			result.height = aspect;
			res_scale = width/Screen.width;
		}
		else
		{
			aspect = 1.0f/aspect;

			result.x = ( 1.0f - aspect )/2.0f;
			result.width = aspect;	
			
			result.y = 0.0f;
			result.height = 1.0f;
			res_scale = height/Screen.height;
		}
		
		return result;
	}
}
