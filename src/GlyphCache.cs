/*
 * For each font size, keeps one label whose text is every distinct text element passed to add. The
 * instance property lazily instantiates a prefab and holds it through a WeakReference, which
 * re-creates the cache if it is destroyed. add clones m_Origin under m_Root the first time a size
 * appears. Text then accumulates, and labels change only when update copies the strings into them;
 * clear empties both the labels and the sets.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Globalization;

public class GlyphCache : MonoBehaviour {
    private class Value {
        private UILabel m_Label;
        private string m_Text = string.Empty;
        /// <summary>
        /// Used as a set; the char values are placeholders.
        /// </summary>
        private Dictionary<string, char> m_Set = new Dictionary<string, char>();

        public Value(UILabel label) {
            m_Label = label;
        }

        public void add(string text) {
            if (0 < text.Length) {
                // Splits into text elements so surrogate pairs and combining sequences stay whole.
                // For example, "aab" followed by "bc" builds "abc".
                var enumerator = StringInfo.GetTextElementEnumerator(text);
                while (enumerator.MoveNext()) {
                    var element = enumerator.GetTextElement();
                    char dummy;
                    if (!m_Set.TryGetValue(element, out dummy)) {
                        m_Text += element;
                        m_Set.Add(element, '.');
                    }
                }
            }
        }

        public void update() {
            // Adds made between update calls are batched into this single assignment.
            m_Label.text = m_Text;
            Debug.Log("GlyphCache " + m_Text.Length);
        }

        public void clear() {
            m_Label.text = string.Empty;
            m_Text = string.Empty;
            m_Set.Clear();
        }

        public void destroy() {
            GameObject.Destroy(m_Label.gameObject);
        }
    }
    [SerializeField]
    Transform m_Root;
    [SerializeField]
    UILabel m_Origin;
    [System.NonSerialized]
    Dictionary<int, Value> m_Values = new Dictionary<int, Value>();

    // シングルトン /////////////////////////////////////
    [System.NonSerialized]
    private static System.WeakReference m_Instance = new System.WeakReference(null);
    public static GlyphCache instance {
        get {
            GlyphCache obj = m_Instance.Target as GlyphCache;
            // The UnityEngine.Object equality also treats a destroyed instance as null, which
            // triggers a fresh load.
            if (obj == null) {
                var go = Instantiate(Resources.Load<GameObject>("Prefabs/MyPage/Utility/GlyphCache")) as GameObject;
                if (go != null) {
                    obj = go.GetComponent<GlyphCache>();
                    m_Instance.Target = obj;
                }
            }
            return obj;
        }
    }

    // フォントサイズ
    public const int fontSize15 = 15;
    public const int fontSize20 = 20;
    public const int fontSize25 = 25;

    public void add(int fontSize, string text) {
        Value tmp;
        if (!m_Values.TryGetValue(fontSize, out tmp)) {
            // Each new size gets its own active clone, with its local transform reset under
            // m_Root.
            var label = Instantiate(m_Origin) as UILabel;
            label.transform.parent = m_Root;
            label.transform.localPosition = Vector3.zero;
            label.transform.localRotation = Quaternion.identity;
            label.transform.localScale = Vector3.one;
            label.gameObject.SetActive(true);
            label.fontSize = fontSize;
            tmp = new Value(label);
            m_Values.Add(fontSize, tmp);
        }
        tmp.add(text);
    }

    public void update() {
        foreach (var value in m_Values.Values) {
            value.update();
        }
    }

    public void clear() {
        foreach (var value in m_Values.Values) {
            value.clear();
        }
    }
}
