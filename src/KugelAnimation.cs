using System.Collections;
using UnityEngine;

/// <summary>
/// Shows this object's children two at a time for 0.1 s each pair while enabled, then hides them
/// and moves on. After the last pair it wraps back to the first.
/// </summary>
public class KugelAnimation : MonoBehaviour
{
    private Coroutine animation;

    private void OnEnable() {
        animation = StartCoroutine(animate());
    }

    private void OnDisable()
    {
        if (animation!=null) {
            StopCoroutine(animation);
            animation = null;
        }
    }
    private IEnumerator animate() {

        // With six children index runs 0, 2, 4, then wraps to 0. The child count must be even, or
        // index + 1 goes past the last child.
        short index = 0;

        while(true) {
            transform.GetChild(index).gameObject.SetActive(true);
            transform.GetChild(index + 1).gameObject.SetActive(true);
            yield return new WaitForSeconds(0.1f);
            transform.GetChild(index).gameObject.SetActive(false);
            transform.GetChild(index + 1).gameObject.SetActive(false);
            index += 2;
            if (index >= transform.childCount) {
                index = 0;
            }
        }
    }
}
