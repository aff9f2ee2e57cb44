/*
 * This singleton component is created on the first Instance call on an object kept across scene
 * loads, and it runs registered callbacks from Update. RepeatCallFunc queues a Timer. Each frame,
 * Update calls every timer whose time has come, passing the seconds since its previous call. After
 * a call, it drops the timer once the stop condition returns true.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Calls functions repeatedly on the frame loop.
/// </summary>
public class TimerManager : MonoBehaviour
{
    private class Timer
    {
        public Action<float> func;
        public float interval;
        public float next_time;
        public float last_time;
        public Func<bool> stop_condition;
        public Action stop_callback;
    }

    private List<Timer> timers = new List<Timer>();

    static private TimerManager instance = null;
    static public TimerManager Instance()
    {
        if (instance == null)
        {
            GameObject timer_obj = new GameObject("TimerManager");
            DontDestroyOnLoad(timer_obj);
            instance = timer_obj.AddComponent<TimerManager>();
        }
        return instance;
    }

    /// <summary>
    /// Calls func with the seconds since its last call, first after delay and then every interval,
    /// until stop_condition (if any) holds; then calls stop_callback.
    /// </summary>
    public void RepeatCallFunc(Action<float> func, float interval, float delay, Func<bool> stop_condition, Action stop_callback)
    {
        timers.Add(new Timer
        {
            func = func,
            interval = interval,
            next_time = Time.time + delay,
            last_time = Time.time,
            stop_condition = stop_condition,
            stop_callback = stop_callback
        });
    }

    void Update()
    {
        // The loop runs over a copy, so removing a timer or adding one from a callback does not
        // break the iteration.
        foreach (Timer timer in timers.ToArray())
        {
            if (Time.time < timer.next_time)
            {
                continue;
            }
            timer.func(Time.time - timer.last_time);
            timer.last_time = Time.time;
            // The interval is added to the scheduled time, not to now, and each timer gets at most
            // one call per frame. For example, delay 1 and interval 0.5 from time 10 give calls at
            // 11, 11.5, 12 and so on.
            timer.next_time += timer.interval;
            if (timer.stop_condition != null && timer.stop_condition())
            {
                timers.Remove(timer);
                if (timer.stop_callback != null)
                {
                    timer.stop_callback();
                }
            }
        }
    }

    void OnDestroy()
    {
        if (instance == this)
        {
            instance = null;
        }
    }
}
