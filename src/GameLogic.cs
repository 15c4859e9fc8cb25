/*
 * Runs rounds of rising difficulty for the player vehicle, shows a target wall near the end of
 * each round, and passes pause state on to the player.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class GameLogic : MonoBehaviour
{
    private const float MIN_HARD_TIME = 1.7f;
    private const float MAX_HARD_TIME = 8.0f;

    public int hardLevel = 0;
    public VehicleControl player;
    public ParticleSystem targetWall;
    public GameObject wrongWayLabel;

    [HideInInspector]
    public int curStreet = 0;
    private int nextStreet = -1;
    private Transform End;
    private float hardTime = MAX_HARD_TIME, hardDuration;
    private readonly Transform[] pos = new Transform[4];
    private float lastCheckTime;

    void FixedUpdate()
    {
        if (End == null)
        {
            return;
        }

        if (player.remainDis <= 0.0f)
        {
            // Raises the level by one for each finished round, capped at 10, then resets the
            // player and sets the next round's distance.
            hardLevel = ++hardLevel > 10 ? 10 : hardLevel;
            player.reset();
            setHardTime();
        }
        else if (player.remainDis < 1000.0f)
        {
            if (!targetWall.gameObject.activeSelf)
            {
                // Places the wall at the round's target z once fewer than 1000 units remain. It is
                // hidden when the player passes more than 30 units beyond it.
                targetWall.transform.position = new Vector3(0, 0, player.targetPos);
                targetWall.gameObject.SetActive(true);
                targetWall.loop = true;
                targetWall.Play();
            }
            else if (player.transform.position.z > targetWall.transform.position.z + 30)
            {
                targetWall.gameObject.SetActive(false);
            }
        }
    }

    public void restartGame()
    {
        player.restart();

        player.transform.position = new Vector3(-136.5436f, 2.326782f, -19.97222f);

        player.gameObject.SetActive(true);

        player.enabled = true;
    }

    private void setHardTime()
    {
        // hardTime falls linearly from 8.0 at level 0 to 1.7 at level 10. At level 5 it is 1.7 +
        // 6.3 * 0.5 = 4.85, and hardDuration is drawn from between half of that and all of it.
        hardTime = MIN_HARD_TIME + (MAX_HARD_TIME - MIN_HARD_TIME) * (1 - hardLevel / 10f);
        hardDuration = Random.Range(hardTime * 0.5f, hardTime);

        // At level 5 a round is 4000 units long, counted from the player's current z.
        player.remainDis = 3000 + hardLevel * 200;
        player.targetPos = player.transform.position.z + player.remainDis;
    }

    public bool isPause
    {
        get { return _isPause; }
        set
        {
            if (_isPause == value)
            {
                return;
            }

            // An unchanged value returns early; disabling this component stops FixedUpdate while
            // paused.
            enabled = !value;
            _isPause = value;
            player.isPause = value;
        }
    }

    private bool _isPause;
    private float backLine;

    private bool _wrongWay;
    private float wrongWayTime;
}
