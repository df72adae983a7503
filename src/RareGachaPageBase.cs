/*
 * Default carousel page with plain settable flags and no-op Attention and Ignore, which subclasses
 * override to report loading and playback.
 */
using UnityEngine;

public class RareGachaPageBase : MonoBehaviour
{
	public virtual bool isAssetLoad {get; set;}
	public virtual bool isPlaying {get; set;}
	
	public virtual void Attention() {}
	public virtual void Ignore() {}
}
