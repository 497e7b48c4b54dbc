/*
 * setHealth clamps the fraction to 0 to 1 and stores it as the bar's x scale, keeping y and z, so
 * 1.3 becomes 1. Program.Show reads that x scale back as the health percent.
 */
using UnityEngine;

// On the shark's health bar.
public class HealthScript : MonoBehaviour
{
    public void setHealth(float fraction)
    {
        Vector3 scale = transform.localScale;
        transform.localScale = new Vector3(Mathf.Clamp(fraction, 0f, 1f), scale.y, scale.z);
    }
}
