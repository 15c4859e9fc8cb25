/*
 * Tracks one car against a target bay and against obstacle tags. A hit on any listed obstacle tag
 * takes one from GameUI.lifeNum, never below zero. After init picks the level's bay, Update runs a
 * three-second hold timer kept in static fields shared by every instance. When the hold runs out,
 * Update calls check, which tests position, fit and facing. A pass sets the GameUI finish flags
 * and clears target, which stops further checks.
 */
using UnityEngine;

public class CheckCar : MonoBehaviour
{
    public VehicleControl player;

    public BoxCollider collider;

    /// <summary>
    /// Static, so every instance shares one bay; while it is null, Update returns at once.
    /// </summary>
    public static Transform target = null;

    public static bool Success;

    /// <summary>
    /// Largest distance between the bay's position and this object's position at which the fit test
    /// runs; with 3, centres 3.5 apart are not checked at all.
    /// </summary>
    public float HalfSize = 3f;

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.tag.Equals("Car") || collision.collider.tag.Equals("RoadBlock") || collision.collider.tag.Equals("Tree") || collision.collider.tag.Equals("StreetLight") || collision.collider.tag.Equals("PostBox") || collision.collider.tag.Equals("WasteBin") || collision.collider.tag.Equals("TelephoneBooth") || collision.collider.tag.Equals("Station") || collision.collider.tag.Equals("VendingMachine") || collision.collider.tag.Equals("Building") || collision.collider.tag.Equals("Tables&Chairs") || collision.collider.tag.Equals("TrafficSign") || collision.collider.tag.Equals("Can") || collision.collider.tag.Equals("Container"))
            if (GameUI.lifeNum > 0)
            {
                GameUI.lifeNum--;
            }
    }

    static bool checkFlag = false;
    static float checkTime;
    void check()
    {
        Bounds b2 = collider.bounds;
        if (Vector3.Distance(target.position, transform.position) <= HalfSize)
        {
            Bounds b1 = target.GetComponent<BoxCollider>().bounds;
            Debug.Log(b1.size);
            // Tests two opposite corners of this collider's axis-aligned bounds. Both are taken at
            // the bay's centre height, so only x and z decide. Both corners must lie inside the
            // bay's bounds to pass.
            Vector3 p1 = new Vector3(b2.min.x, b1.center.y, b2.min.z);
            Debug.Log("===p1===" + p1);
            Debug.Log(" targetBounds==" + b1);
            bool flag = true;
            if (!b1.Contains(p1))
            {
                Debug.Log( "!!");
                flag = false;
            }
            Vector3 p2 = new Vector3(b2.max.x, b1.center.y, b2.max.z);
            if (!b1.Contains(p2))
            {
                Debug.Log( "++");
                flag = false;
            }
            if (flag)
            {
                // Facing rule: on levels 11 and 18 the bay's Arrow child must point the same way
                // as this object (positive dot product); on every other level it must point the
                // opposite way.
                if (GameUI.LevelPlay == 11|| GameUI.LevelPlay == 18)
                {
                    if (Vector3.Dot(target.Find("Arrow").forward, transform.forward) > 0)
                    {
                        Success = true;
                        GameUI.FinishTarget = true;
                        GameUI.started = false;
                        // Clearing target ends all checks, since Update returns while target is
                        // null.
                        target = null;

                    }
                }
                else
                {
                    if (Vector3.Dot(target.Find("Arrow").forward, transform.forward) < 0)
                    {
                        Success = true;
                        GameUI.FinishTarget = true;
                        GameUI.started = false;
                        target = null;

                    }
                }
            }



        }
    }
    public static void init(int level)
    {
        // Needs the bay GameUI.Awake found as "target{level}", with a child named "target", for
        // example "target3/target". If it is missing, .transform throws.
        target = GameUI.targets[level].transform.Find("target");
        // Each start waits for a new three-second hold.
        checkFlag = true;
        checkTime = Time.realtimeSinceStartup;
    }
    void Update()
    {
        if (target == null)
        {
            return;
        }
        if (GameUI.started)
        {
            if (GameUI.rFlag && !GameUI.accFlag)
            {
                // The first frame in this state starts the timer; later frames call check once
                // three seconds have passed.
                if (checkFlag)
                {
                    checkFlag = false;
                    checkTime = Time.realtimeSinceStartup;

                }
                else
                {
                    if ((Time.realtimeSinceStartup - checkTime) >= 3)
                    {
                        check();
                    }
                }


            }
            else if (!GameUI.rFlag || GameUI.accFlag)
            {

                // Leaving that state within three seconds leaves the bay unchecked and makes the
                // next entry restart the timer. After a full hold the bay is checked every frame.
                if ((Time.realtimeSinceStartup - checkTime) < 3)
                {
                    checkFlag = true;
                    checkTime = Time.realtimeSinceStartup;

                }
                else
                {
                    check();
                }
            }
        }
    }
}
