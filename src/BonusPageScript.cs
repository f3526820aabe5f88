using UnityEngine;
using Tapdaq;

public class BonusPageScript : MonoBehaviour
{
    //Pages
    public GameObject Bonus_Page;
    public GameObject Failed_To_Complete_Bonus_Steps_Page;

    public bool isBonusRewardedVideoAdButtonClicked;

    //Show Bonus Page When User Played This Many Rounds
    public int showBonusPageAfterRounds;

    int bonusPageCount;

    void Start()
    {
        //Pages Deactivation
        Bonus_Page.SetActive(false);
        Failed_To_Complete_Bonus_Steps_Page.SetActive(false);
    }

    //Count The Rounds
    public void IncrementBonusPageCount()
    {
        bonusPageCount++;
    }

    //Show Bonus Page After Enough Rounds, Then Count Again
    public void ShowBonusRewardedVideoAdPage()
    {
        if (bonusPageCount >= showBonusPageAfterRounds)
        {
            Bonus_Page.SetActive(true);
            bonusPageCount = 0;
        }
    }

    //Watch The Bonus Video
    public void BonusRewardedVideoAdButton()
    {
        isBonusRewardedVideoAdButtonClicked = true;
        AdManager.ShowRewardVideo("rewarded-video-ad", null);
    }

    //Close Bonus Pages
    public void CloseBonusPageButton()
    {
        Bonus_Page.SetActive(false);
        Failed_To_Complete_Bonus_Steps_Page.SetActive(false);
    }
}
