/*
 * Runs a short timed tapping game in which a player spends one clicky point ("CP") and is paid
 * coins ("CO") equal to their tap count. Pressing start asks PlayFab for the inventory, and the
 * success callback arms the game and subtracts the point. The first tap starts the LoseTime
 * countdown, and when it ends the count is awarded and an interstitial ad is shown. The claim
 * button then re-enables the page's buttons. OpenClickyPageButton must run before closing or
 * backing out, because it sets diceVisibilityScript.
 */
using System.Collections; 
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using PlayFab;
using PlayFab.ClientModels; 

using CodeStage.AntiCheat.ObscuredTypes;

public class ClickyGameScript : MonoBehaviour {

    private AudioSource audioSource;

    DiceController diceController;
	DiceVisibilityScript diceVisibilityScript;

	public AudioClip Button_Click_Sound_1;

    public Text timeCountText;
    public Text clickyGameCollectableCoinText;

    private int timeLeft;

    public GameObject Clicky_Game_Page;
    public GameObject Time_Count_Timer;
    public GameObject Clicky_Game_Collectable_Coin_Image;
    public GameObject No_Clicky_Points_Page;
    public GameObject Showing_Ads_Page;

    public Button Clicky_Button;
    public Button Start_Playing_Clicky_Game_Button;
    public Button Close_Clicky_Game_Page_Button;

    public Text Click_Count_Text;

	public bool showQuickClickyGameAds;
    public int ShowQuickClickyGameAdsByUserCoinValue; // if user has this amount of coins or greater, show ads as quick after clicky game

    private int firstTimeCount = 0;

	/// <summary>
	/// Taps in the current round, held as an obscured byte (0–255). It is reset to 0 after each
	/// award, so each round's first tap reads as 1.
	/// </summary>
	private ObscuredByte clickyButtonClicksCount;

    private int coinBalance;
    private int userCoinValue;


    void Awake () {

        audioSource = GetComponent<AudioSource>();

		// Looked up once here. The coin and point labels and the win sound are reached through it.
		diceController = FindObjectOfType<DiceController>();
    }
	
	void Start () {

		// The ad manager is initialised before any ShowInterstitial call in this class.
		Tapdaq.AdManager.Init();
		
        Clicky_Game_Page.SetActive(false);

        Time_Count_Timer.SetActive(false);

        Clicky_Button.interactable = false;

        Clicky_Game_Collectable_Coin_Image.SetActive(false);
        No_Clicky_Points_Page.SetActive(false);
        Showing_Ads_Page.SetActive(false);

        StartCoroutine(MyUpdateFunction());
    }

	void Update () {
		
	}


    IEnumerator MyUpdateFunction()
    {
        while (true)
        {
            yield return new WaitForSeconds(2.0f);
        }
    }


    public void OpenClickyPageButton()
    {
		// Set only here. CloseClickyPageButtonFunction and BackFromClickyGameOkButton use it
		// later, so the page has to be opened through this method first.
		diceVisibilityScript = FindObjectOfType<DiceVisibilityScript>();
        diceVisibilityScript.DiceInvisible();

        Clicky_Game_Page.SetActive(true);
    }
    public void CloseClickyPageButton()
    {
        StartCoroutine(CloseClickyPageButtonFunction());
    }
    IEnumerator CloseClickyPageButtonFunction()
    {
        // The ad is requested first, and the page is hidden 0.1 seconds later.
        Tapdaq.AdManager.ShowInterstitial("interstitial-ad");

        yield return new WaitForSeconds(0.1f);

        Clicky_Game_Page.SetActive(false);

		diceVisibilityScript.DiceVisible();
    }


    /// <summary>
    /// Takes one second off timeLeft every 0.8 seconds. Starting from 3, the round ends about 2.4
    /// seconds after the first tap.
    /// </summary>
    IEnumerator LoseTime()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.8f);

            timeLeft--;

            timeCountText.text = "" + timeLeft;

            if (timeLeft <= 0)
            {
                Clicky_Button.interactable = false;

                // Uses the string form to match the string-started coroutine in
                // ClickyButtonFunction, so this loop ends at zero instead of awarding again.
                StopCoroutine("LoseTime");

                IncrementCoinsVirtualCurrencyByPayingClickyGame();

                StartCoroutine(WaitSometimesAndShowAds());
            }
        }
    }


    IEnumerator WaitSometimesAndShowAds()
    {
        // userCoinValue is the coin balance read when the round started, before this round's
        // award. For example, with a threshold of 100 and a balance of 120, the ad shows at once;
        // otherwise the showing-ads page appears for 0.75 seconds first.
        if(showQuickClickyGameAds && userCoinValue >= ShowQuickClickyGameAdsByUserCoinValue)
        {
            Tapdaq.AdManager.ShowInterstitial("interstitial-ad");
        }
        else
        {
            Showing_Ads_Page.SetActive(true);

            yield return new WaitForSeconds(0.75f);

            Tapdaq.AdManager.ShowInterstitial("interstitial-ad");

            yield return new WaitForSeconds(0.1f); // wait for ad show

            Showing_Ads_Page.SetActive(false);
        }
    }


    public void ClickyButton()
    {
        StartCoroutine(ClickyButtonFunction());
    }
    IEnumerator ClickyButtonFunction()
    {
        audioSource.PlayOneShot(Button_Click_Sound_1);

        clickyButtonClicksCount++;

        Click_Count_Text.text = "" + clickyButtonClicksCount;

        // Only a round's first tap starts the countdown, because the count returns to 0 after
        // every award.
        if ((byte)clickyButtonClicksCount == 1)
        {
            StartCoroutine("LoseTime");
        }

        // Disabling the button for 0.2 seconds after each tap caps the rate at about five taps a
        // second.
        if (timeLeft >= 0)
        {
            Clicky_Button.interactable = false;

            yield return new WaitForSeconds(0.2f);

            Clicky_Button.interactable = true;
        }

        // Keeps the button off when a tap lands after the countdown has reached zero.
        if(timeLeft <= 0)
        {
            Clicky_Button.interactable = false;
        }
    }


    private void IncrementCoinsVirtualCurrencyByPayingClickyGame()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CO",
            Amount = (byte)clickyButtonClicksCount
        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);

        // The label is filled before the count is reset below, so it shows the amount just
        // awarded.
        clickyGameCollectableCoinText.text = "" + clickyButtonClicksCount;
        
        Clicky_Game_Collectable_Coin_Image.SetActive(true);

        clickyButtonClicksCount = (byte)0;
    }

    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
        // The server's new balance is stored so ClickyGameCoinClaimButton can display it again.
        coinBalance = result.Balance;
        diceController.coinCountText.text = "" + coinBalance;
    }


    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }


    public void ClickyGameCoinClaimButton()
    {
        // Shows the balance from the last successful award, then clears the stored value.
        diceController.coinCountText.text = "" + coinBalance;

        coinBalance = 0;

        Clicky_Game_Collectable_Coin_Image.SetActive(false);

        // These re-enable the buttons that OnGetUserInventorySuccess disabled while the round ran.
        Start_Playing_Clicky_Game_Button.interactable = true;
        Close_Clicky_Game_Page_Button.interactable = true;

        diceController.PlayCoinWinSound();
    }


    public void StartPlayingClickyGameButton()
    {
        // Disabled at once so a second inventory request cannot start while the first is pending.
        Start_Playing_Clicky_Game_Button.interactable = false;

        CheckStartPlayingClickyGame();
    }
    private void CheckStartPlayingClickyGame()
    {
        var request = new GetUserInventoryRequest();

        PlayFabClientAPI.GetUserInventory(request, OnGetUserInventorySuccess, OnGetUserInventoryFailure);
    }
    void OnGetUserInventorySuccess(GetUserInventoryResult result)
    {
        userCoinValue = result.VirtualCurrency["CO"];

        // Matches the single point subtracted by DecrementOneClickyPointsVirtualCurrency.
        int requiredPoints = 1; // required value to play Clicky Game
        int userPoints = result.VirtualCurrency["CP"]; // user has

        if (userPoints >= requiredPoints)
        {
            // The countdown starts at 3. Together with the 0.8-second tick in LoseTime, this sets
            // the round length.
            timeLeft = 3;
            timeCountText.text = "" + timeLeft;

            Clicky_Button.interactable = true;

            Time_Count_Timer.SetActive(true);

            DecrementOneClickyPointsVirtualCurrency();

            Start_Playing_Clicky_Game_Button.interactable = false;
            // Both buttons stay locked until the coin claim, so the page cannot be left mid-round.
            Close_Clicky_Game_Page_Button.interactable = false;
        }
        else
        {
            No_Clicky_Points_Page.SetActive(true);

            // Re-enabled here and on failure so the player can try again.
            Start_Playing_Clicky_Game_Button.interactable = true;
        }
    }
    void OnGetUserInventoryFailure(PlayFabError error)
    {
        print(error.Error);

        Start_Playing_Clicky_Game_Button.interactable = true;
    }


    public void BackFromClickyGameOkButton()
    {
        No_Clicky_Points_Page.SetActive(false);

        Clicky_Game_Page.SetActive(false);

        diceVisibilityScript.DiceVisible();
    }


    private void DecrementOneClickyPointsVirtualCurrency()
    {
        var request = new SubtractUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CP",
            Amount = 1
        };
        
		PlayFabClientAPI.SubtractUserVirtualCurrency(request, OnSubtractUserVirtualCurrencySuccess, OnSubtractUserVirtualCurrencyFailure);
	}
    void OnSubtractUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
		int balance = result.Balance;
        // result values
        diceController.clickyPointCountText.text = "" + balance;
		diceController.clickyPointsRemainingCountText.text = "" + balance;
	}
    void OnSubtractUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }
}
