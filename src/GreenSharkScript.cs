/*
 * Death handling runs the base animation, then adds a random 17 to 20 bonus and bumps
 * killcount_shark1, the same counter the other sharks use, before a coroutine plays the death
 * sound and particles.
 */
using UnityEngine;
using System.Collections;

public class GreenSharkScript : BaseSharkScript
{
    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        Constants.killBonus += Methods.getRandomNumber(17, 20);
        Constants.killcount_shark1 += 1;
        StartCoroutine("showParticles");
    }

    private IEnumerator showParticles()
    {
        yield return new WaitForSeconds(0f);
        Methods.playSound(deathSound);
        // Particles are optional: a null reference skips only the effect, and the sound has
        // already played.
        if (particles != null)
        {
            particles.gameObject.SetActive(true);
        }
    }

    public override void OnStartingFire()
    {
        base.OnGunFired();
    }

    public void OnGreenSharkSpawn(float pHealth, bool killShot)
    {
        onSpawn(pHealth, killShot);
    }
}
