using UnityEngine;

public class TopBarScript : MonoBehaviour
{
    public TextMesh txtCash, txtCoins, txtXpLevel;
    public GameObject energyBar, shopPanel, cashShop, gemsShop;
    private bool isEnergyBarFollowing = true;

    void OnEnable()
    {
        updateBars();
    }

    void Update()
    {
        if (isEnergyBarFollowing)
        {
            setEnergyBar();
        }
    }

    public void updateCashAndGems()
    {
        Methods.UpdateText(txtCash, PreferenceManager.getPlayerCash().ToString());
        Methods.UpdateText(txtCoins, PreferenceManager.getPlayerCoins().ToString());
    }

    public void updateBars()
    {
        updateCashAndGems();
        setEnergyBar();
        Methods.UpdateText(txtXpLevel, PreferenceManager.getXpLevel().ToString());
    }

    // Off while the store's tween drives the energy bar.
    public void energyBarUpdate(bool follow)
    {
        isEnergyBarFollowing = follow;
    }

    // The game holds no purchase code: the shop panel only shows.
    public void showCashDirect()
    {
        shopPanel.SetActive(true);
        cashShop.SetActive(Constants.CashSelected);
        gemsShop.SetActive(!Constants.CashSelected);
    }

    public void showGemsDirect()
    {
        Constants.CashSelected = false;
        showCashDirect();
    }

    private void setEnergyBar()
    {
        Vector3 scale = energyBar.transform.localScale;
        energyBar.transform.localScale = new Vector3(EnergyHandler.Instance.getEnergyInPercent(), scale.y, scale.z);
    }
}
