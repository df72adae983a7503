/*
 * Loads a texture from an asset bundle and installs it as the next sprite of the UI2DSprite on the
 * same object, driven by a per-frame state machine. Start or Init puts it in START; Update waits
 * for the cache, requests the bundle and moves to END, where it polls for completion, sets
 * m_IsSuccess or m_Error for callers to check, unloads the bundle and returns to IDLE.
 */
using UnityEngine;
using System.Collections;
using System;

public class SpriteLoad : MonoBehaviour {
	private const int	m_RetryLimit = 20;
	
	[SerializeField] private string		m_SpritePath = string.Empty;
	[SerializeField] private int		m_Depth = 1;

	public enum STATE{
		IDLE = 0,
		START,
		GET_PACKAGES,
		END,

		NUM,
	}

	public bool m_IsSuccess { get; private set; }

	public bool m_Timeout { get; private set; }

	public bool m_Error { get; private set; }

	private int 		m_RetryCounter;

	private STATE		m_State = STATE.START;
	private int			m_AssetLoadNo;
	private AssetBundleObjects	m_AssetLoad = null;
	private bool 		m_IsAsyncLoad;

	/// <summary>
	/// Init the specified sprite_name.
	/// </summary>
	/// <param name="sprite_name">Sprite_name.</param>
	public void Init( string sprite_name ){
		// An empty name leaves the path, flags and state untouched.
		if(sprite_name != string.Empty){
			m_SpritePath = sprite_name;
			
			m_RetryCounter = 0;
			
			m_IsSuccess	= false;
			m_Timeout	= false;
			m_Error		= false;

			m_State = STATE.START;
		}
	}

	void Start(){
		if(m_SpritePath != string.Empty) {
			Init(m_SpritePath);
		} else {
			m_State = STATE.IDLE;
		}
	}
	
	/// <summary>
	/// アップデート
	/// </summary>
	void Update () {
		switch(m_State) {
		case STATE.IDLE:
			break;
		case STATE.START:
			/*---アセットバンドルファイル存在チェック---*/
			if (Caching.ready){
				m_AssetLoadNo = Global.assetBundleManager.Load(m_SpritePath);
				m_AssetLoad = Global.assetBundleManager.Get(m_AssetLoadNo);
				m_State = STATE.END;
			}
			break;
		case STATE.GET_PACKAGES:
			break;
		case STATE.END:
			// Polled every frame until the load finishes; the bundle is unloaded on both the
			// success and the error path before going idle.
			if (m_AssetLoad.isDone){
				Texture2D texture		= (Texture2D)m_AssetLoad.Object [0].asset;
				
				if(texture != null) {
					UI2DSprite ui_texture	= gameObject.SafeGetComponent<UI2DSprite>();
					
					// The sprite covers the whole texture with its pivot at Vector2.zero, the
					// bottom-left corner.
					ui_texture.nextSprite	= Sprite.Create(texture, new Rect(0,0,texture.width,texture.height), Vector2.zero);
					
					m_IsSuccess				= true;
				} else {
					m_Error					= true;
				}
				
				//テクスチャをコピーするのでアンロード
				Global.assetBundleManager.Unload(m_AssetLoadNo);
				
				m_State					= SpriteLoad.STATE.IDLE;
			}
			break;
		}
	}

	/// <summary>
	/// タイムアウト用にカウント
	/// </summary>
	/// <returns>The out.</returns>
	IEnumerator TimeOutCount() {
		yield return new WaitForSeconds(1); 
		m_RetryCounter++;
	}
}
