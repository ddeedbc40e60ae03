/*
 * Moves the camera toward a point stopDistance short of the hoop (Global.TARGET) once Follow or
 * SmoothFollow starts it, and stops on arrival or if it is already that close. Follow moves at
 * followSpeed at once, while SmoothFollow starts at 0 and gains followSpeed per second, so it
 * reaches full speed after one second. Reset places and aims the camera and ends any follow.
 */
using UnityEngine;

public class MyCamera : MonoBehaviour
{
    public static MyCamera instance;

    public float followSpeed = 10f;
    public float stopDistance = 5f;    // how far short of the hoop a follow stops

    private bool isFollowing;
    private float speed, acceleration;

    void Awake()
    {
        instance = this;
    }

    public void Reset(Vector3 pos)
    {
        transform.position = pos;
        transform.LookAt(Global.TARGET);
        isFollowing = false;
    }

    public void Follow()
    {
        speed = followSpeed;
        acceleration = 0f;
        isFollowing = true;
    }

    /// <summary>
    /// Follows like Follow, but eases in from standing still.
    /// </summary>
    public void SmoothFollow()
    {
        speed = 0f;
        acceleration = followSpeed;
        isFollowing = true;
    }

    void Update()
    {
        if (!isFollowing)
            return;

        Vector3 fromTarget = transform.position - Global.TARGET.position;
        if (fromTarget.magnitude <= stopDistance)
        {
            isFollowing = false;
            return;
        }

        // The stop point lies on the line from the hoop to the camera; from (0, 7, 22) with the
        // hoop at (0, 10, 0), it is the point 5 units from the hoop toward the camera.
        Vector3 stop = Global.TARGET.position + fromTarget.normalized * stopDistance;
        speed = Mathf.Min(speed + acceleration * Time.deltaTime, followSpeed);
        transform.position = Vector3.MoveTowards(transform.position, stop, speed * Time.deltaTime);
        isFollowing = transform.position != stop;
    }
}
