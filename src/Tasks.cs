/*
 * Keeps at most one sequence coroutine running: starting either sequence stops the current one
 * first, and StopAll stops it and clears the handle.
 */
using UnityEngine;

public class Tasks : MonoBehaviour {

    private Coroutine active;

    public void StartAufbau(aufbau a) {
        if (active != null) {
            StopCoroutine(active);
        }
        active = StartCoroutine(a.transition());
    }

    public void StartAnimation(StartAnimation a) {
        if (active != null) {
            StopCoroutine(active);
        }
        active = StartCoroutine(a.transition());
    }

    public void StopAll() {
        if (active != null) {
            StopCoroutine(active);
        }
        active = null;
    }
}
