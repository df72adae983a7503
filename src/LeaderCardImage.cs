/*
 * Loads a leader card texture from an asset bundle URL and shows it in m_Texture, with a retry
 * popup if the load fails.
 */
using UnityEngine;

public class LeaderCardImage : MonoBehaviour
{
	[SerializeField]
	private UITexture m_Texture;

	[SerializeField]
	private Texture2D m_Card;

	[SerializeField]
	private Texture2D m_Mask;

	private Texture2D m_View;

	private string m_LoadUrl = string.Empty;

	private AssetBundleObjects m_Objects;

	public void Reload(string url = "")
	{
		// An empty URL, including the default argument, does nothing.
		if (url == string.Empty)
		{
			return;
		}
		// A new URL clears the card and hides the texture until the load finishes; reloading the
		// same URL does not hide it.
		if (url != this.m_LoadUrl)
		{
			this.m_Card = null;
			this.m_LoadUrl = url;
			this.m_Texture.enabled = false;
		}
		AssetBundleLoadAuto component = UnityEngine.Object.Instantiate(Resources.Load<AssetBundleLoadAuto>("Prefabs/System/AssetBundleLoadAuto")) as AssetBundleLoadAuto;
		this.m_Objects = component.LoadStart(url, delegate(UnityEngine.Object asset)
		{
			// The load finishes later, so this checks whether the component was destroyed in the
			// meantime.
			if (this != null && base.gameObject != null)
			{
				GameObject gameObject = (GameObject)asset;
				UITexture cardTexture = gameObject.GetComponent<UITexture>();
				if (cardTexture != null)
				{
					this.m_Card = (Texture2D)cardTexture.mainTexture;
					this.m_Texture.transform.localPosition = new Vector3(-250f, 0f, 0f);
					this.m_Texture.mainTexture = this.m_Card;
					this.m_Texture.MakePixelPerfect();
					this.m_Texture.enabled = true;
					this.m_Texture.SetDirty();
				}
				this.m_Objects = null;
			}
		}, delegate
		{
			if (this != null && base.gameObject != null)
			{
				WaitIcon.Stop();
				PopupError.Open(this.m_Objects, delegate
				{
					// A retry calls Reload again with the same URL, which creates another loader.
					this.Reload(url);
				});
			}
		}, false);
	}

	private void Update()
	{
	}
}
