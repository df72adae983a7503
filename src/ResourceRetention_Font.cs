using UnityEngine;

/// <summary>
/// Singleton holding a font reference so it stays loaded.
/// </summary>
public class ResourceRetention_Font : MonoBehaviour {
    [SerializeField] private Font MyResource;

    private static ResourceRetention_Font MyInstance = null;

    public static ResourceRetention_Font Instance { get { return MyInstance; } }

    public Font Resource { get { return MyResource; } }
    
    void Awake() {
        if (ResourceRetention_Font.MyInstance != null) {
            Destroy( base.gameObject );
            return;
        }
        ResourceRetention_Font.MyInstance = this;
    }

    /// <summary>
    /// Any instance destroyed clears the static reference, including a duplicate destroyed in
    /// Awake.
    /// </summary>
    void OnDestroy() {
        MyResource = null;
        ResourceRetention_Font.MyInstance = null;
    }
}
