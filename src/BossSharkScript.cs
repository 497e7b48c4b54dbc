/*
 * Boss shark variant. Spawning sets the global boss flag, which changes movement, skips the death
 * clip, and ends the tutorial level when the boss is recycled. A death adds the same bonus and
 * particles as the other sharks, increments the stored boss-kill count, and unlocks an achievement
 * at exactly 2, 5, 10 or 20 kills. The two jaw transforms are rotated by tweens to open and close
 * the mouth.
 */
using UnityEngine;
using System.Collections;

public class BossSharkScript : BaseSharkScript
{

    public Transform LowerJaw;
    public Transform UpperJaw;

    /// <summary>
    /// Endless open and close loop, each phase lasting one second; it runs until the coroutine is
    /// stopped.
    /// </summary>
    public IEnumerator MouthAnimTest()
    {
        while (true)
        {
            OpenMouth();
            yield return new WaitForSeconds(1f);
            CloseMouth();
            yield return new WaitForSeconds(1f);
        }
    }

    public override void playDeathAnimation()
    {
        base.playDeathAnimation();
        Constants.killBonus += Methods.getRandomNumber(17, 20);
        Constants.killcount_shark1 += 1;
        StartCoroutine("showParticles");
        // The count is incremented before bossAchievements reads it, so the first boss kill reads
        // 1.
        PreferenceManager.IncBossKills();
        bossAchievements();
    }

    private IEnumerator showParticles()
    {
        yield return new WaitForSeconds(0f);
        Methods.playSound(deathSound);
        if (particles != null)
        {
            particles.gameObject.SetActive(true);
        }
    }

    public override void OnStartingFire()
    {
        base.OnGunFired();
    }

    public void OnBossSpawn(float pHealth, bool killShot)
    {
        // Set before onSpawn, because startMovement and the death path both read this flag.
        Constants.isBossShark = true;
        onSpawn(pHealth, killShot);
    }

    public void OpenMouth()
    {
        // Opens the mouth over one second by tilting the lower jaw -50° and the upper jaw 35°
        // about the local forward axis; CloseMouth returns both to 0.
        LeanTween.rotateLocal(LowerJaw.gameObject, Vector3.forward * -50.0f, 1f);
        LeanTween.rotateLocal(UpperJaw.gameObject, Vector3.forward * 35.0f, 1f);
    }

    public void CloseMouth()
    {
        LeanTween.rotateLocal(LowerJaw.gameObject, Vector3.forward * 0, 1f);
        LeanTween.rotateLocal(UpperJaw.gameObject, Vector3.forward * 0, 1f);
    }

    private void bossAchievements()
    {
        int bossKilled = PreferenceManager.GetBossKills();
        switch (bossKilled)
        {
            case 2:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_BOSS_KILL_2");
                break;
            case 5:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_BOSS_KILL_5");
                break;
            case 10:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_BOSS_KILL_10");
                break;
            case 20:
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_BOSS_KILL_20");
                break;
        }
    }
}
