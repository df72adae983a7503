/*
 * Runs a caller's enumerator on a throwaway GameObject and destroys that object once the
 * enumerator is exhausted.
 */
using UnityEngine;
using System.Collections;

public class GlobalCoroutine : MonoBehaviour {
    public static void GoCoroutine(IEnumerator coroutine) {
        GameObject gameObject = new GameObject();
        gameObject.name = "GlobalCoroutine";
        GlobalCoroutine component = gameObject.AddComponent<GlobalCoroutine>();
        if (component != null) {
            component.StartCoroutine(component.DoCoroutine(coroutine));
        }
    }

    private IEnumerator DoCoroutine(IEnumerator src) {
        // Advances src by hand once per frame and ignores what it yields, so a yielded wait object
        // lasts a single frame.
        while (src.MoveNext()) {
            yield return null;
        }
        Destroy(gameObject);
    }
}
