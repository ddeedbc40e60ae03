using UnityEngine;

public class TouchInput : MonoBehaviour
{
    public delegate void OnSwipe(float shootPower, float rightAngle);
    public static event OnSwipe onSwipe;

    private Vector3 startPosition;

    void Update()
    {
        if (!Global.CAN_SWIPE)
            return;

        if (Input.GetMouseButtonDown(0))
            startPosition = Input.mousePosition;

        if (Input.GetMouseButtonUp(0))
        {
            Vector3 swipe = Input.mousePosition - startPosition;

            // Half a screen upward is the perfect power 1; a swipe that does not go up is no shot.
            if (swipe.y > 0 && onSwipe != null)
                onSwipe(swipe.y / (Screen.height / 2f), swipe.x / swipe.y);
        }
    }
}
