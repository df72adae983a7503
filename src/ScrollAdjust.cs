/*
 * Pages a UIPanel horizontally. Once the panel has moved at least 30% of its width from the last
 * page position beforeX, it jumps to the next whole-width page in that direction. It also zeroes Y
 * and Z and sets clipOffset to the negated X.
 */
using UnityEngine;

public class ScrollAdjust : MonoBehaviour {
	[SerializeField]private UIPanel panel;
	private float beforeX;

	void Update () {
		float scroll =  beforeX - panel.transform.localPosition.x;
		float oldBoldPower;

		if(Mathf.Abs(scroll)>=this.panel.width*0.3f) {
			// With width 100, beforeX 0 and the panel at -130, scroll is 130, which gives 2 pages
			// and lands at -200.
			oldBoldPower = Mathf.Floor(Mathf.Abs(scroll) / panel.width) +1;
			if(scroll>0) {
				panel.transform.localPosition = new Vector3(beforeX-(oldBoldPower*panel.width),0,0);
				panel.clipOffset = new Vector3(-panel.transform.localPosition.x,0,0);
			} else {
				panel.transform.localPosition = new Vector3(beforeX+(oldBoldPower*panel.width),0,0);
				panel.clipOffset = new Vector3(-panel.transform.localPosition.x,0,0);
			}
			beforeX = panel.transform.localPosition.x;
		}
	}
}
