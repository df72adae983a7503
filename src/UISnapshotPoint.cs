using UnityEngine;
using System;

/// <summary>
/// Attach to the rendering camera if you don't like the fact that the texture is rendered with the UICamera.
/// </summary>

[AddComponentMenu("NGUI/Internal/Snapshot Point")]
[ExecuteInEditMode]
public class UISnapshotPoint : MonoBehaviour
{
    public bool isOrthographic = true;
    public float nearClip = -100f;
    public float farClip = 100f;
    [UnityEngine.Range(10f, 80f)]
    public int fieldOfView = 35;
    public float orthoSize = 30f;

    void Start()
    {
        // Tagging the object EditorOnly keeps it out of player builds; the check skips a needless
        // reassignment when the tag is already set.
        if (tag != "EditorOnly")
        {
            tag = "EditorOnly";
        }
    }
}
