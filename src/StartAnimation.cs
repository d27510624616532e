using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Click hides the objects aufbau and this script manage and shows aufbau's floor units. It then
/// resets the two parts, greys the coils and hands transition to Tasks. transition opens tap 0 and
/// reveals each toEnable object in order, fading in those with renderers. On the way it colours
/// each coil as its stream appears and starts the sphere animation after the column step.
/// </summary>
public class StartAnimation : MonoBehaviour {
    public List<GameObject> toDisable;
    public List<GameObject> toEnable;
    public List<GameObject> watertaps;
    public List<GameObject> spheres;
    public Material Red;
    public Material Blue;
    public Material Grey;
    public Coroutine activeRoutine;
    public KugelAnimation kugeln;
    public GameObject Rohr;
    public GameObject Zulauferhitzer;
    public float transitionTime = 2.5f;

    public void Click() {
        // Requires an aufbau in the scene; its lists decide what is hidden and shown.
        aufbau init = GameObject.FindObjectOfType<aufbau>();

        foreach (GameObject obj in init.toDisable) {
            obj.SetActive(false);
        }

        // aufbau's toEnable objects are hidden too, since a stopped aufbau run can leave one of
        // them showing.
        foreach (GameObject obj in init.toEnable) {
            obj.SetActive(false);
        }

        foreach (GameObject obj in toDisable) {
            obj.SetActive(false);
        }

        foreach (GameObject obj in init.Bodeneinheiten) {
            obj.SetActive(true);
        }

        Rohr.transform.localPosition = Vector3.zero;
        Zulauferhitzer.transform.localPosition = Vector3.zero;

        GameObject GO = GameObject.Find("Rohrschlange");
        GO.GetComponent<MeshRenderer>().material = Grey;
        GO = GameObject.Find("Rohrschlange002");
        GO.GetComponent<MeshRenderer>().material = Grey;
        GO = GameObject.Find("Rohrschlange001");
        GO.GetComponent<MeshRenderer>().material = Grey;


        // Tasks stops whichever sequence is running before starting this one.
        FindObjectOfType<Tasks>().StartAnimation(this);
    }    

    public IEnumerator transition() {
        // The spheres stay hidden until the Dampf_Kolonne step turns them back on.
        kugeln.gameObject.SetActive(false);
        watertaps[0].transform.localRotation = Quaternion.identity;
        watertaps[1].transform.localRotation = Quaternion.identity;
        watertaps[2].transform.localRotation = Quaternion.identity;

        float time = 0;
        while (time < transitionTime) {
            // The angle per frame follows deltaTime, so the turns add up to about 90° over
            // transitionTime. At 2.5 s and 50 fps each frame turns 0.72°, and 125 frames give 90°.
            float angle = 90.0f * Time.deltaTime / transitionTime;
            watertaps[0].transform.RotateAround(watertaps[0].transform.position, Vector3.forward, angle);
            time += Time.deltaTime;
            yield return null;
        }

        foreach (GameObject obj in toEnable) {
            // Before "Produkt 1" appears, taps 1 and 2 are each turned a further 45° over one
            // transitionTime.
            if (obj.name.Equals("Produkt 1")) {
                float time2 = 0;
                while (time2 < transitionTime) {
                    float angle = 45.0f * Time.deltaTime / transitionTime;
                    watertaps[1].transform.RotateAround(watertaps[1].transform.position, Vector3.forward, angle);
                    watertaps[2].transform.RotateAround(watertaps[2].transform.position, Vector3.forward, angle);
                    time2 += Time.deltaTime;
                    yield return null;
                }
            }

            obj.SetActive(true);
            MeshRenderer renderer = obj.GetComponent<MeshRenderer>();

            if (renderer != null) {
                // renderer.material returns this object's own material instance, so the fade does
                // not change other objects that share the material.
                Material material = renderer.material;

                // Lerp from alpha 0 to alpha 1
                float time2 = 0;
                while (time2 < transitionTime) {
                    // Alpha follows elapsed time linearly, e.g. 1.25 s into a 2.5 s fade gives
                    // 0.5.
                    float lerpAlpha = Mathf.Lerp(0.0f, 1.0f, time2 / transitionTime);
                    material.SetColor("_TopColor", new Color(1.0f, 1.0f, 1.0f, lerpAlpha));
                    material.SetColor("_BottomColor", new Color(1.0f, 1.0f, 1.0f, lerpAlpha));
                    time2 += Time.deltaTime;
                    yield return null;
                }

                // Once its fade ends, the coil belonging to this stream gets its colour.
                if (obj.name.Equals("Feed_Zulauferhitzer")) {
                    GameObject waterschlange = GameObject.Find("Rohrschlange");
                    waterschlange.GetComponent<MeshRenderer>().material = Red;
                }
                else if (obj.name.Equals("Fluid_Kondensator")) {
                    GameObject waterschlange = GameObject.Find("Rohrschlange002");
                    waterschlange.GetComponent<MeshRenderer>().material = Blue;
                }
                else if (obj.name.Equals("Fluid_Verdampfer")) {
                    GameObject waterschlange = GameObject.Find("Rohrschlange001");
                    waterschlange.GetComponent<MeshRenderer>().material = Red;
                }
            }
            else if (obj.name.Equals("Dampf_Kolonne")) {
                // A fixed 13-second wait, independent of transitionTime, comes before the spheres
                // start.
                yield return new WaitForSeconds(13);

                kugeln.gameObject.SetActive(true);
            }
            else {
                // Any other object without a renderer just holds the sequence for one
                // transitionTime.
                yield return new WaitForSeconds(transitionTime);
            }
        }
    }
}
