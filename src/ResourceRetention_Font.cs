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
    /// Only the registered instance clears the static reference; a duplicate destroyed in
    /// Awake leaves it.
    /// </summary>
    void OnDestroy() {
        MyResource = null;
        if (ResourceRetention_Font.MyInstance == this) {
            ResourceRetention_Font.MyInstance = null;
        }
    }
}
