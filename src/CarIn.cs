/*
 * Slides two small mirror camera viewports on and off the top of the screen. ChangeState picks a
 * target (In, Out or Wait). Each Update then moves the left viewport's x 60% of the way toward
 * that target, snapping to it and returning to Wait once within 0.01. The right viewport is always
 * placed as the left one's mirror image, so only the left camera's x decides where the pair is.
 */
using UnityEngine;

public class CarIn : MonoBehaviour
{

    private Camera Camera_left;
    private Camera Camera_right;

    private Rect cameraLeftRect;
    private Rect cameraRightRect;

    /// <summary>
    /// These are viewport rects. In puts the left mirror at 0.2 to 0.4 and, mirrored, the right one
    /// at 0.6 to 0.8. Out parks them just past the left and right screen edges.
    /// </summary>
    private Rect cameraLeftInRect = new Rect(0.2f, 0.55f, 0.2f, 0.4f);
    private Rect cameraRightInRect = new Rect(0.6f, 0.55f, 0.2f, 0.4f);

    private Rect cameraLeftOutRect = new Rect(-0.2f, 0.55f, 0.2f, 0.4f);
    private Rect cameraRightOutRect = new Rect(1f, 0.55f, 0.2f, 0.4f);

    private CarInMirrorCameraState carInMirrorState = CarInMirrorCameraState.Wait;



    // Use this for initialization
    void Start()
    {
        Camera_left = transform.Find("Camera_Left").GetComponent<Camera>();
        Camera_right = transform.Find("Camera_Right").GetComponent<Camera>();

    }

    // Update is called once per frame
    void Update()
    {
        // Rects are re-read every frame, so any outside change to the cameras becomes the starting
        // point of the next step.
        cameraLeftRect = Camera_left.rect;
        cameraRightRect = Camera_right.rect;

        switch (carInMirrorState)
        {
            case CarInMirrorCameraState.In:
                CameraIn();
                break;
            case CarInMirrorCameraState.Out:
                CameraOut();
                break;
            case CarInMirrorCameraState.Wait:
                break;
        }

    }

    public void ChangeState(CarInMirrorCameraState state)
    {
        cameraLeftRect = Camera_left.rect;
        cameraRightRect = Camera_right.rect;
        // A request for the position already reached is dropped. Wait is never counted as reached,
        // so it always applies and freezes a slide midway.
        if (!isCameraAtPost(state))
        {
            carInMirrorState = state;
        }
    }

    bool isCameraAtPost(CarInMirrorCameraState state)
    {
        bool temp = false;
        switch (state)
        {
            case CarInMirrorCameraState.In:
                // Exact float equality works here because arrival snaps x to the target value.
                if (cameraLeftRect.x == cameraLeftInRect.x)
                {
                    temp = true;
                }
                break;
            case CarInMirrorCameraState.Out:
                if (cameraLeftRect.x == cameraLeftOutRect.x)
                {
                    temp = true;
                }
                break;
        }
        return temp;
    }

    void CameraIn()
    {
        float tempLeftX = cameraLeftRect.x;
        float tempInLeftX = cameraLeftInRect.x;
        // From -0.2 toward 0.2 the x values run -0.2, 0.04, 0.136, 0.174, 0.190, 0.196. The last
        // is within 0.01, so x snaps on the fifth frame.
        tempLeftX = Mathf.Lerp(tempLeftX, tempInLeftX, 0.6f);
        cameraLeftRect.x = tempLeftX;
        if (cameraLeftRect.x - cameraLeftInRect.x > -0.01f)
        {
            cameraLeftRect.x = cameraLeftInRect.x;
            carInMirrorState = CarInMirrorCameraState.Wait;
        }

        Camera_left.rect = cameraLeftRect;
        // Right x = 1 - left x - left width: a left x of 0.2 gives 0.6, and -0.2 gives 1.0.
        Camera_right.rect = new Rect(1 - Camera_left.rect.x - Camera_left.rect.width, Camera_right.rect.y, Camera_right.rect.width, Camera_right.rect.height);
    }

    void CameraOut()
    {
        float tempLeftX = cameraLeftRect.x;
        float tempOutLeftX = cameraLeftOutRect.x;
        tempLeftX = Mathf.Lerp(tempLeftX, tempOutLeftX, 0.6f);
        cameraLeftRect.x = tempLeftX;
        // Here x moves toward a smaller value, so arrival is tested from above.
        if (cameraLeftRect.x - cameraLeftOutRect.x < 0.01f)
        {
            cameraLeftRect.x = cameraLeftOutRect.x;
            carInMirrorState = CarInMirrorCameraState.Wait;
        }

        Camera_left.rect = cameraLeftRect;
        Camera_right.rect = new Rect(1 - Camera_left.rect.x - Camera_left.rect.width, Camera_right.rect.y, Camera_right.rect.width, Camera_right.rect.height);
    }

    public Rect RightCameraRect()
    {
        return Camera_right.rect;
    }
    public Rect LeftCameraRect()
    {
        return Camera_left.rect;
    }
}
