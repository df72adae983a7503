using UnityEngine;
using LitJson.CalreTo;

/// <summary>
/// Meter-up screen of the step-up summon. Open shows the meter at one progress; MaterUp runs the
/// meter from the progress before a draw to the progress after it, holds a moment and closes
/// itself. LotoStepUpPrefab polls isActive to know when the screen has gone.
/// </summary>
public class StepUpGachaAnimControl : MonoBehaviour
{
	enum STATE
	{
		NONE,
		WAIT,			//!< 表示中.
		MATER_UP,		//!< マテリアルアップ中.
		HOLD,			//!< アップ後の表示.
	}

	[SerializeField]
	private UISlider MyMaterSlider;									//!< マテリアルスライダー.
	[SerializeField]
	private float[] MyMaterSliderValue = new float[3] { 0.33f, 0.66f, 1.0f };	//!< ステージ毎のスライダー値.
	[SerializeField]
	private float MyMaterUpTime = 1.0f;								//!< マテリアルアップの時間.
	[SerializeField]
	private float MyHoldTime = 1.0f;								//!< アップ後に表示しておく時間.

	private STATE MyState;
	private float MyTime;
	private float MyFromValue;
	private float MyToValue;

	//!< 稼働中か.
	public bool isActive { get { return MyState != STATE.NONE && gameObject.activeSelf; } }

	/// <summary>
	/// Gives every sprite of the screen the step-up atlas.
	/// </summary>
	public void Set( UIAtlas atlas )
	{
		foreach ( UISprite sprite in GetComponentsInChildren<UISprite>( true ) )
		{
			sprite.atlas = atlas;
		}
	}

	public void Open( StepUpGachaContainer container )
	{
		Global.SetActiveCompletion( gameObject, true );
		SetSlider( GetSliderValue( container ) );
		MyState = STATE.WAIT;
	}

	public void MaterUp( StepUpGachaContainer before, StepUpGachaContainer after )
	{
		Global.SetActiveCompletion( gameObject, true );
		MyFromValue = GetSliderValue( before );
		MyToValue = GetSliderValue( after );
		SetSlider( MyFromValue );
		MyTime = 0.0f;
		MyState = STATE.MATER_UP;
	}

	public void Close()
	{
		MyState = STATE.NONE;
		Global.SetActiveCompletion( gameObject, false );
	}

	/// <summary>
	/// Same mapping as the meter on LotoStepUpPrefab: each of the three stages fills its share of
	/// the slider, and a value at the last maximum or above is full.
	/// </summary>
	private float GetSliderValue( StepUpGachaContainer container )
	{
		if ( container == null || container.meter_max == null || container.meter_max.Length < 3 )
		{
			return 0.0f;
		}
		if ( container.meter_value >= container.meter_max[2] )
		{
			return MyMaterSliderValue[2];
		}
		if ( container.meter_value <= container.meter_max[0] )
		{
			float mag = (float)container.meter_value / (float)container.meter_max[0];
			return MyMaterSliderValue[0] * mag;
		}
		if ( container.meter_value <= container.meter_max[1] )
		{
			float mag = (float)(container.meter_value-container.meter_max[0]) / (float)(container.meter_max[1]-container.meter_max[0]);
			return MyMaterSliderValue[0] + (MyMaterSliderValue[1]-MyMaterSliderValue[0]) * mag;
		}
		float last = (float)(container.meter_value-container.meter_max[1]) / (float)(container.meter_max[2]-container.meter_max[1]);
		return MyMaterSliderValue[1] + (MyMaterSliderValue[2]-MyMaterSliderValue[1]) * last;
	}

	private void SetSlider( float value )
	{
		if ( MyMaterSlider != null )
		{
			MyMaterSlider.value = value;
		}
	}

	void Update()
	{
		switch ( MyState )
		{
			case STATE.MATER_UP:
				MyTime += Time.deltaTime;
				float rate = Mathf.Clamp01( MyTime / MyMaterUpTime );
				SetSlider( Mathf.Lerp( MyFromValue, MyToValue, rate ) );
				if ( rate >= 1.0f )
				{
					MyTime = 0.0f;
					MyState = STATE.HOLD;
				}
				break;
			case STATE.HOLD:
				MyTime += Time.deltaTime;
				if ( MyTime >= MyHoldTime )
				{
					Close();
				}
				break;
		}
	}
}
