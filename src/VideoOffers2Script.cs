using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using PlayFab;
using PlayFab.ClientModels;
using Tapdaq;

public class VideoOffers2Script : MonoBehaviour
{
    //Dice Controller
    DiceController diceController;

    public bool isVideoOffers2ButtonClicked;

    public Button Video_Offers_2_Button;

    //Coins Given For One Video
    public int videoOffers2Coins;

    //Seconds The Offer Waits Before It Is Ready Again
    public float videoOffers2WaitSeconds;

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();
    }

    void Start()
    {
        //Resume The Wait
        if (PlayerPrefs.GetString("_VideoOffers2Timer") == "Standby")
        {
            StartCoroutine("CheckTime");
        }
    }

    //Watch A Video For Coins
    public void VideoOffers2Button()
    {
        isVideoOffers2ButtonClicked = true;
        AdManager.ShowRewardVideo("rewarded-video-ad", null);
    }

    //Offer Waits, Then Is Ready Again
    IEnumerator CheckTime()
    {
        Video_Offers_2_Button.interactable = false;
        yield return new WaitForSeconds(videoOffers2WaitSeconds);

        PlayerPrefs.SetString("_VideoOffers2Timer", "Ready");
        Video_Offers_2_Button.interactable = true;
    }

    //Increment Offer Coins
    public void IncrementCoinVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CO",
            Amount = videoOffers2Coins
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
