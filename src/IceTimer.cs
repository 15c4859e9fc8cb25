using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Repeating timers on the frame clock. The first Start makes the IceTimer component on its own
/// GameObject, whose Update ticks every timer.
/// </summary>
public class IceTimer : MonoBehaviour
{
    private static IceTimer instance;
    private readonly List<TimerObj> timers = new List<TimerObj>();

    /// <summary>
    /// Calls onTick every interval seconds, repeatCount times, then onDone where given. A timer
    /// that does not autoStart waits for Resume.
    /// </summary>
    public static TimerObj Start(float interval, int repeatCount, Action onTick, Action onDone, bool autoStart)
    {
        if (instance == null)
        {
            instance = new GameObject("IceTimer").AddComponent<IceTimer>();
        }
        TimerObj timer = new TimerObj(interval, repeatCount, onTick, onDone);
        if (!autoStart)
        {
            timer.Pause();
        }
        instance.timers.Add(timer);
        return timer;
    }

    void Update()
    {
        foreach (TimerObj timer in timers.ToArray())
        {
            if (timer.tick(Time.deltaTime))
            {
                timers.Remove(timer);
            }
        }
    }
}

public class TimerObj
{
    private readonly float interval;
    private readonly int repeatCount;
    private readonly Action onTick;
    private readonly Action onDone;
    private float elapsed;
    private int count;
    private bool paused;

    public TimerObj(float interval, int repeatCount, Action onTick, Action onDone)
    {
        this.interval = interval;
        this.repeatCount = repeatCount;
        this.onTick = onTick;
        this.onDone = onDone;
    }

    public void Pause()
    {
        paused = true;
    }

    public void Resume()
    {
        paused = false;
    }

    // Returns true once the last tick is done.
    internal bool tick(float deltaTime)
    {
        if (paused)
        {
            return false;
        }
        elapsed += deltaTime;
        while (elapsed >= interval && count < repeatCount)
        {
            elapsed -= interval;
            count++;
            onTick();
        }
        if (count < repeatCount)
        {
            return false;
        }
        if (onDone != null)
        {
            onDone();
        }
        return true;
    }
}
