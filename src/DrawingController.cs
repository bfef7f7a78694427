/*
 * Tracks the first touch each frame. CheckTouch records its screen positions into the recognizer's
 * point list on Began and Moved. DrawTouch then moves a trail object onto a plane in front of the
 * camera. When there is no touch, or the touch ends, the trail is cleared and the recognizer's
 * Final is called.
 */
using UnityEngine;

public class DrawingController : MonoBehaviour
{
    Plane planeCanvas;
    public GameObject drawingTrail;
    public RecognizeFormController recognizeFormController;

    private void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Unity normalizes the plane normal, so the -.2 factor only flips the camera's forward to
        // face back toward the camera. The plane passes through this object's position.
        planeCanvas = new Plane(Camera.main.transform.forward * -.2f, this.transform.position);
    }

    // Update is called once per frame
    void Update()
    {
        CheckTouch();
        DrawTouch();
    }

    void CheckTouch()
    {
        if (Input.touchCount > 0)
        {
            Touch touch = Input.touches[0];
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    recognizeFormController.pointList.Add(new Vector2(touch.position.x, touch.position.y));
                    break;
                case TouchPhase.Stationary:
                    break;
                case TouchPhase.Ended:
                    break;
                case TouchPhase.Moved:
                    recognizeFormController.pointList.Add(new Vector2(touch.position.x, touch.position.y));
                    break;
            }
        }
    }

    void DrawTouch()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(0).phase == TouchPhase.Began)
            {
                Ray rayPoint = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
                float distance;
                if (planeCanvas.Raycast(rayPoint, out distance))
                {
                    drawingTrail.transform.position = rayPoint.GetPoint(distance);
                }

                // Returning here skips the clear-and-finish branch below while the finger is still
                // drawing.
                return;
            }
        }
        // This condition is also true on every frame with no touch, so the trail is cleared and
        // Final is called each idle frame, not only when a touch ends.
        if (Input.touchCount == 0 || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended))
        {
            drawingTrail.GetComponent<TrailRenderer>().Clear();
            recognizeFormController.Final();
        }
    }
}
