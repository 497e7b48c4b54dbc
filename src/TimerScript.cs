using UnityEngine;

// The level timer.
public class TimerScript : MonoBehaviour
{
    private float startedAt;

    public void startTime()
    {
        startedAt = Time.time;
    }

    public float stopTime()
    {
        return Time.time - startedAt;
    }
}
