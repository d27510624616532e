/*
 * Moves this object's transform every frame from arrow keys and the mouse wheel, and also from
 * touch when useTouch is set. A two-finger pinch moves it along its forward axis, and a one-finger
 * drag pans it. firstpoint keeps the drag's starting point across frames.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
	
	public float speed = 4.0f;
	public float turnSpeed = 4.0F;
	public float panSpeed = 4.0F;
	public float zoomSpeed = 4.0F;

	public bool useTouch;
 
	private Vector3 mouseOrigin;
	private bool isPanning;
	private bool isRotating;
	private bool isZooming;
	private Vector3 firstpoint;
	private Vector3 secondpoint;
      
	void Update ()
    {
        KeyboardMouseControls();
        if (useTouch)
        {
            TouchControls();
        }
        
	}
    private void KeyboardMouseControls() 
    {
        if (Input.GetKey(KeyCode.RightArrow))
        {
            // Scaling by Time.deltaTime makes speed a rate in units per second, independent of
            // frame rate.
            transform.Translate(new Vector3(speed * Time.deltaTime, 0, 0));
        }
        if (Input.GetKey(KeyCode.LeftArrow))
        {
            transform.Translate(new Vector3(-speed * Time.deltaTime, 0, 0));
        }
        if (Input.GetKey(KeyCode.DownArrow))
        {
            transform.Translate(new Vector3(0, -speed * Time.deltaTime, 0));
        }
        if (Input.GetKey(KeyCode.UpArrow))
        {
            transform.Translate(new Vector3(0, speed * Time.deltaTime, 0));
        }

        Vector3 mousePos = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        // mousePos.y runs from 0 at the bottom of the view to 1 at the top. Scrolling with the
        // cursor at the bottom therefore does nothing, and at the top it uses the full zoomSpeed.
        Vector3 zoomGeschwindigkeitVariabel = mousePos.y * zoomSpeed * Input.GetAxis("Mouse ScrollWheel") * transform.forward;
        // transform.forward is already a world direction, so the move is applied in world space
        // rather than rotated again.
        transform.Translate(zoomGeschwindigkeitVariabel, Space.World);
    }
    private void TouchControls() 
    {
        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 2)
            {
                // get current touch positions
                Touch tZero = Input.GetTouch(0);
                Touch tOne = Input.GetTouch(1);
                // get touch position from the previous frame
                Vector2 tZeroPrevious = tZero.position - tZero.deltaPosition;
                Vector2 tOnePrevious = tOne.position - tOne.deltaPosition;

                float oldTouchDistance = (tZeroPrevious - tOnePrevious).magnitude;
                float currentTouchDistance = (tZero.position - tOne.position).magnitude;

                // get offset value
                float deltaDistance = oldTouchDistance - currentTouchDistance;
                Vector3 zoomGeschwindigkeitVariabel = -deltaDistance * zoomSpeed * transform.forward;
                transform.Translate(zoomGeschwindigkeitVariabel, Space.World);
           }
            else if (Input.touchCount < 2)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began)
                {
                    // The start point is set only when the touch begins, so each Moved frame
                    // measures the offset from there, and pan speed grows with total drag
                    // distance.
                    firstpoint = Input.GetTouch(0).position;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Moved)
                {

                    secondpoint = Input.GetTouch(0).position;
                    float differenceX = secondpoint.x - firstpoint.x ;
                    float differenceY = secondpoint.y - firstpoint.y ;
                    // Offsets within threshold pixels are dropped and larger ones are reduced by
                    // it; with 0 they pass through unchanged.
                    const int threshold = 0;
                    if (Mathf.Abs(differenceX) <= threshold)
                    {
                        differenceX = 0;
                    }
                    else
                    {
                        differenceX -= threshold *Mathf.Sign(differenceX);
                    }
                    if (Mathf.Abs(differenceY) <= threshold)
                    {
                        differenceY = 0;
                    }
                    else
                    {
                        differenceY -= threshold * Mathf.Sign(differenceY);
                    }
                    // The negative sign moves the object opposite to the drag. A 100-pixel drag
                    // right at speed 4 and 60 fps moves it about 0.67 units left per frame.
                    transform.Translate(new Vector3(-differenceX /10 * speed * Time.deltaTime, 0, 0));
                    transform.Translate(new Vector3(0, -differenceY/10 * speed * Time.deltaTime, 0));
                    return;
                }
                if (Input.GetTouch(0).phase == TouchPhase.Ended)
                {
                    secondpoint = Input.GetTouch(0).position;
                    if (!firstpoint.Equals(secondpoint))
                    {
                        return;
                    }
                }
            }
        }
    }
}
