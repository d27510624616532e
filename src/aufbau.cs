using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Click puts the scene into its assembly view and has Tasks run transition, which stops any
/// running sequence first. transition then shows each toEnable object alone, in list order, for
/// transitionTime seconds.
/// </summary>
public class aufbau : MonoBehaviour {

    public List<GameObject> Bodeneinheiten;
    public Coroutine activeRoutine;
    public Material Grey;
    public GameObject Rohr;
    public GameObject Zulauferhitzer;
    public float transitionTime = 2.0f;
    public List<GameObject> toEnable;
    public List<GameObject> toDisable;

    public void Click() {
        foreach (GameObject obj in toDisable) {
            obj.SetActive(false);
        }

        foreach (GameObject obj in Bodeneinheiten) {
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

        // The taps belong to StartAnimation, so one must be in the scene with at least three
        // entries; resetting them undoes its turned-on state.
        List<GameObject> watertaps = FindObjectOfType<StartAnimation>().watertaps;
        watertaps[0].transform.localRotation = Quaternion.identity;
        watertaps[1].transform.localRotation = Quaternion.identity;
        watertaps[2].transform.localRotation = Quaternion.identity;


        FindObjectOfType<Tasks>().StartAufbau(this);
    }    

    public IEnumerator transition() {
        // A stopped run leaves its current object shown, so a new run hides them all first.
        foreach (GameObject obj in toEnable) {
            obj.SetActive(false);
        }

        // Each object gets one slot; for example, four objects at 2.0 s take 8 s in all, and
        // nothing stays shown at the end.
        for (short index = 0; index < toEnable.Count; index++) {
            GameObject obj = toEnable[index];
            obj.SetActive(true);

            yield return new WaitForSeconds(transitionTime);

            obj.SetActive(false);
        }
    }
}
