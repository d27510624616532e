using UnityEngine;

/// <summary>
/// Captures the main camera position at Start so Reset can return to it; rotation is not stored.
/// </summary>
public class ResetCamera : MonoBehaviour
{
    private Vector3 pos;

    // Start is called before the first frame update
    void Start()
    {
        pos = Camera.main.transform.position;
    }

    public void Reset() {
        Camera.main.transform.position = pos;
    }
}
