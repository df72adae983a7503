/*
 * Shows a debug outline of a skill's range. A box (LineObj) is used for none and line ranges, and
 * a flattened sphere (SphereObj) for sphere and center ranges. Each release toggles the outline.
 * While it is visible, Update resizes it from RangeWid and RangeHei every frame and shifts it by
 * the panel's current x.
 */
using UnityEngine;

public class DebugSkillRange : MonoBehaviour {

	public GameObject SphereObj;
	public GameObject LineObj;
	public GameObject Panel;
	public SkillAnimeCamera Camera;
	public eRANGE_TYPE	Range;
	public float RangeWid;
	public float RangeHei;
	private bool Visible;
	
	// Update is called once per frame
	void Update () {
		if(Visible){
			float x = Panel.transform.localPosition.x;
			// The none case uses a fixed 1136 × 640 box at the origin and ignores the panel
			// offset.
			if(Range == eRANGE_TYPE.eTYPE_NONE)
			{
				LineObj.transform.localPosition = new Vector3(0,0,0);
				LineObj.transform.localScale = new Vector3(1136,640,0.1f);
			}	
			if(Range == eRANGE_TYPE.eTYPE_LINE)
			{
				// Line and sphere ranges are centred half a width past the panel x; with RangeWid
				// 200 and x -50, the centre lands at 50.
				LineObj.transform.localPosition = new Vector3(RangeWid * 0.5f + x,0,0);
				LineObj.transform.localScale = new Vector3(RangeWid,RangeHei,0.1f);
			}else if(Range == eRANGE_TYPE.eTYPE_SPHERE){
				SphereObj.transform.localPosition = new Vector3(RangeWid * 0.5f + x,0,0);
				SphereObj.transform.localScale = new Vector3(RangeWid,0.1f,RangeWid);
			}else if(Range == eRANGE_TYPE.eTYPE_CENTER){
				SphereObj.transform.localPosition = new Vector3(x+0,0,0);
				SphereObj.transform.localScale = new Vector3(RangeWid,0.1f,RangeWid);
			}
		}
	}
	
	void OnPress(bool pressed){
		if(!pressed){
			if(Visible)
			{
				SphereObj.SetActive(false);
				LineObj.SetActive(false);
				Visible = false;
			}else{
				// Showing the outline resets the camera first. The placement made here leaves out
				// the panel offset, which Update adds on the next frame.
				Camera.ResetCamera();
				Visible = true;
				if(Range == eRANGE_TYPE.eTYPE_NONE || Range == eRANGE_TYPE.eTYPE_LINE)
				{
					SphereObj.SetActive(false);
					LineObj.SetActive(true);
					if(Range == eRANGE_TYPE.eTYPE_NONE)
					{
						LineObj.transform.localPosition = new Vector3(0,0,0);
						LineObj.transform.localScale = new Vector3(1136,640,0.1f);
					}else{
						LineObj.transform.localPosition = new Vector3(RangeWid * 0.5f,0,0);
						LineObj.transform.localScale = new Vector3(RangeWid,RangeHei,0.1f);
					}
					
				}else if(Range == eRANGE_TYPE.eTYPE_SPHERE || Range == eRANGE_TYPE.eTYPE_CENTER){
					SphereObj.SetActive(true);
					LineObj.SetActive(false);
					if(Range == eRANGE_TYPE.eTYPE_SPHERE){
						SphereObj.transform.localPosition = new Vector3(RangeWid * 0.5f,0,0);
						SphereObj.transform.localScale = new Vector3(RangeWid,0.1f,RangeWid);
					}else{
						SphereObj.transform.localPosition = new Vector3(0,0,0);
						SphereObj.transform.localScale = new Vector3(RangeWid,0.1f,RangeWid);
					}
				}
			}
		}
	}
}
