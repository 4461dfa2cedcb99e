/*
 * Counts whole seconds while running. Update adds frame time and bumps currentTime once a second
 * has built up; pausing keeps the count, and resetting zeroes and stops it.
 */
using TMPro;
using UnityEngine;

public class TimerBattling : MonoBehaviour
{
    private int currentTime;
    private float timer;
    private float delayAmount = 1f;
    private bool canRun;
    
    void Update()
    {
        if (canRun)
        {
            timer += Time.deltaTime;
            if (timer >= delayAmount)
            {
                // Resetting to 0 drops the overshoot beyond one second, so the count can drift
                // slightly behind real time.
                timer = 0;
                currentTime += 1;
            }
        }
    }
    public int GetCurrentTime()
    {
        return currentTime;
    }

    public void StartTime()
    {
        canRun = true;
    }

    public void PauseTime()
    {
        canRun = false;
    }

    public void ResetTime()
    {
        currentTime = 0;
        canRun = false;
    }
}
