/*
 * Click jumps the scene straight to the end state that the StartAnimation sequence builds step by
 * step, without any animation. It reads StartAnimation's lists and taps, and applies them in one
 * frame. It hides and shows objects and gives the listed renderers their border-plus-texture
 * materials. It sets the stream objects fully opaque, puts the three taps at their final angles,
 * moves the two parts and colours the three coils.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class ButtonMitte : MonoBehaviour {
    public List<GameObject> toEnable, toDisable;
    public List<MeshRenderer> textures;
    public List<Material> materials;
    public Material Red;
    public Material Blue;
    public GameObject Rohr;
    public GameObject Zulauferhitzer;
    public float RohrPos;
    public float ZulauferhitzerPos;
    public Material TextureBorder;



    public void Click () {
        // Requires a StartAnimation in the scene; its toDisable, toEnable and watertaps lists
        // drive the steps below.
        StartAnimation init = GameObject.FindObjectOfType<StartAnimation>();

        foreach (GameObject obj in init.toDisable) {
            obj.SetActive(false);
        }

        foreach (GameObject obj in toEnable) {
            obj.SetActive(true);
        }

        foreach (GameObject obj in toDisable) {
            obj.SetActive(false);
        }

        // textures and materials are paired by index, so materials needs at least as many entries
        // as textures.
        for (short i = 0; i < textures.Count; i++) {
            textures[i].materials = new Material[2] { TextureBorder, materials[i] };
        }

        // Alpha 1 is the value the StartAnimation fade moves towards, so the streams appear as
        // they would after that sequence.
        foreach (GameObject obj in init.toEnable) {
            MeshRenderer renderer = obj.GetComponent<MeshRenderer>();
            if (renderer != null) {
                renderer.material.SetColor("_TopColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
                renderer.material.SetColor("_BottomColor", new Color(1.0f, 1.0f, 1.0f, 1.0f));
            }
        }

        List<GameObject> watertaps = init.watertaps;
        // Resetting to identity first makes the following turns absolute, so pressing twice still
        // leaves tap 0 at 90° rather than 180°.
        watertaps[0].transform.localRotation = Quaternion.identity;
        watertaps[1].transform.localRotation = Quaternion.identity;
        watertaps[2].transform.localRotation = Quaternion.identity;

        watertaps[0].transform.RotateAround(watertaps[0].transform.position, Vector3.forward, 90.0f);
        watertaps[1].transform.RotateAround(watertaps[1].transform.position, Vector3.forward, 45.0f);
        watertaps[2].transform.RotateAround(watertaps[2].transform.position, Vector3.forward, 45.0f);

        Rohr.transform.localPosition = new Vector3(0, RohrPos, 0);
        Zulauferhitzer.transform.localPosition = new Vector3(0, ZulauferhitzerPos, 0);

        GameObject GO = GameObject.Find("Rohrschlange");
        GO.GetComponent<MeshRenderer>().material = Red;
        GO = GameObject.Find("Rohrschlange002");
        GO.GetComponent<MeshRenderer>().material = Blue;
        GO = GameObject.Find("Rohrschlange001");
        GO.GetComponent<MeshRenderer>().material = Red;
    }
}
