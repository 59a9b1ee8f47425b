/*
 * Drives an analog clock. Start sets the three hand transforms from the system time, then Update
 * turns them around their local Y axis at rates scaled by _timeScale.
 */
using System;
using UnityEngine;

public class Clock : MonoBehaviour
{
    [SerializeField]
    private Transform _hours;
    
    [SerializeField]
    private Transform _minutes;
    
    [SerializeField]
    private Transform _seconds;
    
    /// <summary>
    /// The seconds hand turns 6° per second, the minute hand a sixtieth of that (0.1°/s, a full
    /// turn per hour) and the hour hand 1/720 of it (1/120°/s, a full turn per 12 hours).
    /// </summary>
    private static readonly float SEC_STEP = 360 / 60f;
    private static readonly float MIN_STEP = SEC_STEP / 60;
    private static readonly float HRS_STEP = SEC_STEP / 720;
    
    [SerializeField]
    private float _timeScale = 1;
    
    void Start()
    {
        SetClockTime(System.DateTime.Now);
    }

    void Update()
    {
        // The hands sweep smoothly rather than ticking, and a _timeScale of 2 runs all three twice
        // as fast while keeping them in step.
        _seconds.Rotate(Time.deltaTime*_timeScale * SEC_STEP * Vector3.up);
        _minutes.Rotate(Time.deltaTime * _timeScale* MIN_STEP * Vector3.up);
        _hours.Rotate(Time.deltaTime*_timeScale * HRS_STEP * Vector3.up);
    }        

    private void SetClockTime(DateTime time)
    {
        // Fractions of a second are dropped, so the seconds hand can start up to a second behind.
        _seconds.localEulerAngles = time.Second * SEC_STEP * Vector3.up;
        _minutes.localEulerAngles = (time.Minute + time.Second / 60f) * 360f / 60f * Vector3.up;
        // At 3:30:00 the minute hand gets 30 × 6 = 180° and the hour hand (3 + 0.5) × 30 = 105°.
        // Afternoon hours wrap, since 15 × 30 = 450° equals 90°.
        _hours.localEulerAngles = (time.Hour + time.Minute / 60f) * 360f / 12f * Vector3.up;
    }
}
