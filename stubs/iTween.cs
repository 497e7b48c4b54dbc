// Stand-in for the iTween animation library: LookTo and ShakeRotation, run by a component added to the target
// that removes itself when done.
using UnityEngine;

public class iTween : MonoBehaviour
{
    Quaternion from, to;
    Vector3 shake;
    float time, passed;

    public static void LookTo(GameObject target, Vector3 point, float time)
    {
        Add(target, Quaternion.LookRotation(point - target.transform.position), Vector3.zero, time);
    }

    public static void ShakeRotation(GameObject target, Vector3 amount, float time)
    {
        Add(target, target.transform.rotation, amount, time);
    }

    static void Add(GameObject target, Quaternion to, Vector3 shake, float time)
    {
        iTween t = target.AddComponent<iTween>();
        t.from = target.transform.rotation;
        t.to = to;
        t.shake = shake;
        t.time = time;
    }

    void Update()
    {
        passed += Time.deltaTime;
        // Rotation follows a plain slerp by the share of time passed, with no easing; iTween eases
        // by default.
        float r = time > 0 ? Mathf.Min(passed / time, 1) : 1;
        Vector3 s = shake * (1 - r);
        transform.rotation = Quaternion.Slerp(from, to, r) * Quaternion.Euler(Jitter(s.x), Jitter(s.y), Jitter(s.z));
        if (r == 1) Destroy(this);
    }

    static float Jitter(float max) { return max == 0 ? 0 : Random.Range(-max, max); }
}
