using UnityEngine;

// Spawned by SimpleSmoothMouseLook: flies forward and hurts the shark it meets.
public class Bullet : MonoBehaviour
{
    public float speed = 150f;
    public float range = 200f;
    private float travelled;

    void OnEnable()
    {
        travelled = 0;
    }

    void Update()
    {
        transform.position += transform.forward * speed * Time.deltaTime;
        travelled += speed * Time.deltaTime;
        if (travelled > range)
        {
            this.Recycle();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        // The head collider is on a child of the shark.
        BaseSharkScript shark = other.GetComponent<BaseSharkScript>();
        if (shark == null && other.transform.parent != null)
        {
            shark = other.transform.parent.GetComponent<BaseSharkScript>();
        }

        if (shark != null && shark.sharkAlive())
        {
            shark.setDamage(PreferenceManager.getGunDamage(PreferenceManager.getSelectedGun()));
            this.Recycle();
        }
    }
}
