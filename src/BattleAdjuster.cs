/*
 * Sets this object's camera viewport once in Awake, comparing the screen aspect with a 960 by 640
 * base, then removes the component.
 */
using UnityEngine;

public class BattleAdjuster : MonoBehaviour {
	
	public BattleAdjuster(){
	}
	
	void Awake() {
		calc_aspect( 960, 640, 1136 );
		Destroy( this );
	}
	
	Rect calc_aspect( float width, float height, float sub_wid ) {
		
		float def_aspect = width / height;
		float aspect = (float)Screen.width / (float)Screen.height;
		float bias = aspect / def_aspect;
		
		Rect new_rect = new Rect( 0, 0, 1, 1 );
		
		// Narrower screens are letterboxed: a 1.2 aspect against the 1.5 base gives a bias of 0.8,
		// so y is 0.1 and height is 0.8.
		if ( 1.0f > bias ) {
			new_rect.x = 0;
			new_rect.width = 1;
			
			new_rect.y = ( 1.0f - bias ) / 2.0f;
			new_rect.height = bias;
			transform.camera.rect = new_rect;
		}
		else {
			bias = 1.0f / bias;
					
			new_rect.x = ( 1.0f - bias ) / 2.0f;
			new_rect.width = bias;
			
			new_rect.y = 0;
			new_rect.height = 1;
			
			// UIサイズ調整.
			Rect ui_rect = new Rect( 0, 0, 1, 1 );
			
			// Wider screens are measured against a 1136-wide reference instead.
			float d = sub_wid / height;
			float bb = aspect / d;
			bb = 1.0f / bb;

			ui_rect.x = ( 1.0f - bb ) / 2.0f;
			ui_rect.width = bb;
			
			ui_rect.y = 0;
			ui_rect.height = 1;
			transform.camera.rect = ui_rect;
		}
		
		return new_rect;
	}
}
