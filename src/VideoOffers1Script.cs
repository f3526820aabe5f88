using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using Tapdaq;

public class VideoOffers1Script : MonoBehaviour
{
    //Dice Controller
    DiceController diceController;

    public bool isVideoOffers1ButtonClicked;

    public Button Video_Offers_1_Button;

    //Coins Given For One Video
    public int videoOffers1Coins;

    //Seconds The Offer Waits Before It Is Ready Again
    public float videoOffers1WaitSeconds;

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
    }

    void Start()
    {
        //Resume The Wait
        if (PlayerPrefs.GetString("_VideoOffers1Timer") == "Standby")
        {
            StartCoroutine("CheckTime");
        }
    }

    //Watch A Video For Coins
    public void VideoOffers1Button()
    {
        isVideoOffers1ButtonClicked = true;
        AdManager.ShowRewardVideo("rewarded-video-ad", null);
    }

    //Offer Waits, Then Is Ready Again
    IEnumerator CheckTime()
    {
        Video_Offers_1_Button.interactable = false;
        yield return new WaitForSeconds(videoOffers1WaitSeconds);

        PlayerPrefs.SetString("_VideoOffers1Timer", "Ready");
        Video_Offers_1_Button.interactable = true;
    }

    //Increment Offer Coins
    public void IncrementCoinVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CO",
            Amount = videoOffers1Coins
        };
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
    }

    //Increment Offer Coins On Success
    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
        diceController.coinCountText.text = string.Empty + result.Balance;
        diceController.PlayCoinWinSound();
    }

    //Increment Offer Coins On Failure
    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }
}
