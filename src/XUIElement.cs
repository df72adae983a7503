using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Stores an element's properties by key, together with its GameObject, parent element, type and
/// progress state.
/// </summary>
public class XUIElement : Dictionary<string, object> {
    public GameObject GameObject;
    public XUIElement Parent;
    public XUIElement(XUIElement parent)
    {
        Parent = parent;
    }

    public enum PROGSTAT
    {
        /// <summary>
        /// NON and CREATE share value 0, so a new element's default Progress equals both.
        /// </summary>
        NON = 0,
        CREATE = 0,
        BEGIN = 1,
        WAIT = 2,
        SUCCESS = 3,
        ERROR = 4,
    }

    public PROGSTAT Progress;
    public string Type;
}
