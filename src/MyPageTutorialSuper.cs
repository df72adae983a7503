using UnityEngine;

/// <summary>
/// Base of the in-menu guides that MyPageTutorialManager opens. A guide with pages overrides
/// Initilaize to draw its first page and Forward to go on after a screen change; this base has no
/// pages, so it finishes when the screen it waits for has opened.
/// </summary>
public class MyPageTutorialSuper : MonoBehaviour
{
	private System.Action m_Finalize;

	/// <summary>
	/// finalize ends the guide once its last page is done; cancel ends it without finishing.
	/// </summary>
	public virtual void Initilaize( System.Action finalize , System.Action cancel )
	{
		m_Finalize = finalize;
	}

	/// <summary>
	/// Called when the screen that a page waits for has opened.
	/// </summary>
	public virtual void Forward()
	{
		if( m_Finalize != null ) { m_Finalize(); }
	}
}
