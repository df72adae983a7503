/*
 * Destroys its own GameObject in Awake, so it is removed at startup.
 */
using UnityEngine;

//開発用の常時起動オブジェクト(起動時にすぐに削除)
public class DevelopObject : MonoBehaviour {

    void Awake()
    {
        Destroy(gameObject);
    }
}
