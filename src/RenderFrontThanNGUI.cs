/*
 * Once at Start, sets the render queue of this object's material and of each direct child's
 * material to _RenderQueue, 4000 by default; grandchildren are not visited.
 */
using UnityEngine;

// 前に配置しても3Dオブジェクトは最前面に表示することができない
// そのためマテリアルのレンダーキューを4000にして見えるようにする
public class RenderFrontThanNGUI : MonoBehaviour {
	[SerializeField]
    int _RenderQueue = 4000;
	
    void Start () {
        renderer.material.renderQueue = _RenderQueue;
		
		Transform tf = transform;
		
		int nCount = tf.childCount;
		for( int i = 0 ; i < nCount ; ++ i )
		{
			tf.GetChild( i ).gameObject.renderer.material.renderQueue = _RenderQueue;
		}
    }
}
