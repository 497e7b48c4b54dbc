using UnityEngine;
using System;

public class PlayerScript : MonoBehaviour
{
    public static event Action OnShieldDisaled;
    public static event Action OnGameOver;

    public EnemySpawnManager spawnManager;
    public SimpleSmoothMouseLook controlScript;
    public GameObject hitSprite;
    public TimerScript timer;
    // The gun models, index = gun id - 1.
    public GameObject[] guns;
    public TopBarScript topBar;
    public HudScript hud;
    public float shieldBaseTime = 3f;
    public float shieldTimePerLevel = 0.5f;

    private float health;
    private bool isShieldOn;
    private bool isDead;

    public float getHealth()
    {
        return health;
    }

    public void setHealth(float pHealth)
    {
        health = pHealth;
    }

    public void setDamage(float damage, bool isKillShot)
    {
        if (isShieldOn || isDead)
        {
            return;
        }

        health -= damage;
        Constants.isGotHit = true;
        hud.updateHealthBar(health);
        hitSprite.SetActive(true);
        CancelInvoke("hideHitSprite");
        Invoke("hideHitSprite", 0.3f);

        if (health <= 0)
        {
            isDead = true;
            if (OnGameOver != null)
            {
                OnGameOver();
            }
        }
    }

    private void hideHitSprite()
    {
        hitSprite.SetActive(false);
    }

    public bool isPlayerDead()
    {
        return isDead;
    }

    public void enableShield()
    {
        isShieldOn = true;
        CancelInvoke("disableShield");
        Invoke("disableShield", shieldBaseTime + PreferenceManager.getInvisiabilityLevel() * shieldTimePerLevel);
    }

    private void disableShield()
    {
        isShieldOn = false;
        if (OnShieldDisaled != null)
        {
            OnShieldDisaled();
        }
    }

    public void directStart()
    {
        Constants.reset();
        // The result screen hides both; GameObject.Find sees only active objects.
        topBar.gameObject.SetActive(true);
        hud.gameObject.SetActive(true);
        hud.hudItems.SetActive(true);
        hud.disableLvlComplete();

        isDead = false;
        CancelInvoke("disableShield");
        disableShield();
        updatePlayerDetails();
        hud.updateHealthBar(health);

        controlScript.enabled = true;
        timer.startTime();
        spawnManager.startSpawning();
    }

    public void hideGuns()
    {
        for (int i = 0; i < guns.Length; i++)
        {
            guns[i].SetActive(false);
        }
    }

    public void updatePlayerDetails()
    {
        health = PreferenceManager.getPlayeHealth();
        hideGuns();
        guns[PreferenceManager.getSelectedGun() - 1].SetActive(true);
    }
}
