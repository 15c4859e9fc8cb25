using UnityEngine;

/// <summary>
/// Drives the player car while it is not paused. speed (never below 0) changes by accel times
/// ACCEL_RATE each second; gear 0 drives backward and any other gear forward, the direction being
/// taken while the throttle is positive, so braking and drag slow the car the way it is going.
/// steer (-1..1, negative left) turns the car in proportion to the distance driven.
/// </summary>
public class VehicleControl : MonoBehaviour
{
    private const float ACCEL_RATE = 20f;
    private const float MAX_SPEED = 20f;
    // Degrees turned per unit driven at full lock.
    private const float TURN_RATE = 6f;

    public float steer;
    public float accel;
    public bool brake;
    public int currentGear = 1;
    public float speed;
    public bool isPause;
    public float remainDis;
    public float targetPos;

    private Vector3 startPosition;
    private Vector3 startAngles;
    private float direction = 1;

    void Start()
    {
        startPosition = transform.position;
        startAngles = transform.eulerAngles;
    }

    void FixedUpdate()
    {
        if (isPause)
        {
            return;
        }
        if (accel > 0)
        {
            direction = currentGear == 0 ? -1 : 1;
        }
        speed = brake ? 0 : Mathf.Clamp(speed + accel * ACCEL_RATE * Time.deltaTime, 0, MAX_SPEED);
        float distance = speed * Time.deltaTime;
        transform.eulerAngles += new Vector3(0, steer * TURN_RATE * distance * direction, 0);
        transform.position += transform.forward * (distance * direction);
        remainDis -= distance;
    }

    /// <summary>
    /// Back where the car stood at Start, at rest, in gear 1, with the controls neutral.
    /// </summary>
    public void restart()
    {
        transform.position = startPosition;
        transform.eulerAngles = startAngles;
        stop();
        reset();
        currentGear = 1;
        direction = 1;
    }

    public void stop()
    {
        speed = 0;
        accel = 0;
    }

    /// <summary>
    /// The controls back to neutral where the car stands, for the next stage.
    /// </summary>
    public void reset()
    {
        accel = 0;
        steer = 0;
        brake = false;
    }

    public void Music()
    {
        AudioListener.volume = GameUI.OPENMUSIC ? 1 : 0;
    }
}
