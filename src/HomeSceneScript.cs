using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PlayFab;
using PlayFab.ClientModels;
using Tapdaq;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class HomeSceneScript : MonoBehaviour
{
    //Authentication Script
    AuthenticationScript authenticationScript;

    //Variables
    public Text nameTextValue;
    public Text coinsTextValue;
    public Text staminasTextValue;
    public Text clickyPointsTextValue;

    public string DiceRollAppPackageId;


    //Dice Controller
    DiceController diceController;

    //Pages
    public GameObject Rate_This_App_Page;
    public GameObject Incentivize_Rate_This_App_Page;
    public GameObject Failed_To_Get_Incentivize_Rating_Coins_Page;
    public GameObject Update_Now_Page;
    public GameObject Privacy_Policy_Page;
    public GameObject Logout_Page;

    //Other Pages
    public GameObject Home_Scene_Loading_Page;

    //Links
    public string HiLoDicePrivacyPolicyLink;

    public bool IncentivizeRating;

    //Show Ratings Page When User Rating Points Reach This Number
    public int showRatingsPage;

    //Latest Version Number
    public string latestVersion;

    //Playfab Id
    string playfabId;

    string JsonDataString;
    public string OriginalJsonSite;

    public Text CountryName;
    string androidId;

    int showPrivacyPolicyPageCount;

    bool CheckNormalRatingGoToPlayStoreButtonIsClicked;
    bool CheckIncentivizeRatingGoToPlayStoreButtonIsClicked;

    DateTime lastMinimize;
    int minimizedSeconds;


    DateTime normalRatingLastMinimize;
    int normalRatingMinimizedSeconds;

    //Ratings
    public int Show_Incentivize_Rating_Page_When_User_Have_More_Than_That_Coins;


    string userDisplayName;
    int userCoins;

    void Awake()
    {
        diceController = FindObjectOfType<DiceController>();

        authenticationScript = FindObjectOfType<AuthenticationScript>();
    }

    void Start()
    {

        // Writes the inspector value under this key on every start, so reading it back leaves the
        // field as set in the inspector.
        PlayerPrefs.SetString("DiceRollAppPackageIdKey", DiceRollAppPackageId);
        DiceRollAppPackageId = PlayerPrefs.GetString("DiceRollAppPackageIdKey");

        //Show Loading Page On Start
        StartCoroutine(ShowHomeSceneLoadingPageOnStart());

        //Panels Deactivation
        Rate_This_App_Page.SetActive(false);
        Incentivize_Rate_This_App_Page.SetActive(false);
        Failed_To_Get_Incentivize_Rating_Coins_Page.SetActive(false);
        Update_Now_Page.SetActive(false);
        Privacy_Policy_Page.SetActive(false);
        Logout_Page.SetActive(false);

        //Get Android Id
        androidId = AndroidNativeFunctions.GetAndroidID();

        //Get Playfab Id
        playfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);

        //Get Show Privacy Policy Page Count
        showPrivacyPolicyPageCount = PlayerPrefs.GetInt("PrivacyPolicyAccetedKey");

        // Runs before the rating and user-info requests, so on first launch the privacy page opens
        // first.
        ShowPrivacyPolicyPage();

        //Show Rate This App Page
        StartCoroutine(ShowRateThisAppPage());

        //Recieve User Info From Playfab Database
        RetrieveUserInfoFromPlayfabDatabase();

        AdManager.Init();
        AdManager.InitWithConsent(TDStatus.TRUE, TDStatus.FALSE, TDStatus.UNKNOWN);
        AdManager.ShowBanner(TDBannerPosition.Top);

        //Load Game Data
        diceController.LoadGameData();

        //Check For Update
        CheckUpdate();
    }

    void Update()
    {

    }

    //Go To Help Scene
    public void GoToHelpSceneButton()
    {
        SceneManager.LoadScene("HelpScene");
    }

    //Go To Payout Scene
    public void GoToPayoutSceneButton()
    {
        SceneManager.LoadScene("PayoutScene");
    }

    //Go To Game Scene
    public void GoToGameSceneButton()
    {
        SceneManager.LoadScene("GameScene");
    }

    //Open Rating Page When Click On Star Rating
    public void OpenRatingsPageStarButton()
    {
        Rate_This_App_Page.SetActive(true);
    }


    //Contact Us
    public void ContactUsButton()
    {
        // The body carries the stored PlayFab id so the account can be found; it is empty after
        // logout.
        string message = "Dear Sir," + System.Environment.NewLine + System.Environment.NewLine + "My User Id is : " + playfabId + System.Environment.NewLine + " " + System.Environment.NewLine + " " + System.Environment.NewLine;

        string subject = string.Empty;
        string address = "support@mail.example";



        AndroidNativeFunctions.SendEmail(message, subject, address);
    }

    //Show Privacy Policy Page
    void ShowPrivacyPolicyPage()
    {
        // GetInt returns 0 when the key was never saved, so the page shows until the user has
        // accepted once.
        if (showPrivacyPolicyPageCount == 0)
        {
            Privacy_Policy_Page.SetActive(true);
        }
    }

    //Open Privacy Policy Weblink
    public void ViewPrivacyPolicyButton()
    {
        Application.OpenURL(HiLoDicePrivacyPolicyLink);
    }

    //Privacy Policy Accept Button
    public void AcceptPrivacyPolicyPageButton()
    {
        Privacy_Policy_Page.SetActive(false);
        // Any accept makes the stored count 1 or more, which keeps the page hidden on later
        // starts.
        showPrivacyPolicyPageCount = showPrivacyPolicyPageCount + 1;
        PlayerPrefs.SetInt("PrivacyPolicyAccetedKey", showPrivacyPolicyPageCount);
    }

    //Privacy Policy Decline Button
    public void DeclinePrivacyPolicyPageButton()
    {
        Application.Quit();
    }


    //Leave Normal Ratings
    public void LaterButton()
    {
        Rate_This_App_Page.SetActive(false);
        // Declining takes 4 RP, so a user who declines at 10 drops to 6 and, at 1 RP per start,
        // sees the page again on the fourth start.
        DecrementFourRatingsPointsVirtualCurrency();

    }

    //Rate This App
    public void RateButton()
    {
        // The flag must be set before the store opens, because OnApplicationPause only records the
        // time while it is true.
        CheckNormalRatingGoToPlayStoreButtonIsClicked = true;
        StartCoroutine(NormalRatingSendToPlayStoreWait());
    }

    //Normal Rating Send To PlayStore Wait
    IEnumerator NormalRatingSendToPlayStoreWait()
    {
        //Loading Page
        Home_Scene_Loading_Page.SetActive(true);
        //Wait To Load Page
        yield return new WaitForSeconds(1.5f);

        //Open Play Store
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
        //Wait To get focus
        yield return new WaitForSeconds(1.5f);

        //Give Points When User Stays Away At Least 15 Seconds
        if (normalRatingMinimizedSeconds < 15)
        {
            // Resetting on failure as well as on success means a short visit never carries its
            // seconds into the next attempt.
            normalRatingMinimizedSeconds = 0;
            CheckNormalRatingGoToPlayStoreButtonIsClicked = false;
            AndroidNativeFunctions.ShowToast("Ratings Failed!");

        }
        // The 15-second check reads the value OnApplicationFocus computed from the pause
        // timestamp.
        if (normalRatingMinimizedSeconds >= 15)
        {
            Rate_This_App_Page.SetActive(false);
            // Rating grants 100 RP; e.g. 10 + 100 = 110 matches no listed balance, so the page
            // returns only if showRatingsPage is set to a value that is reached later.
            IncrementHundredRatingPointsVirtualCurrency();

            normalRatingMinimizedSeconds = 0;//Make it 0 for next incentive
            CheckNormalRatingGoToPlayStoreButtonIsClicked = false;
            RetrieveUserInfoFromPlayfabDatabase();
            AndroidNativeFunctions.ShowToast("Ratings Success!");
        }
        yield return new WaitForSeconds(0.2f);
        Home_Scene_Loading_Page.SetActive(false);
    }

    //Leave Incentivize Ratings
    public void IncentivizeRatingLaterButton()
    {
        Incentivize_Rate_This_App_Page.SetActive(false);
        DecrementFourRatingsPointsVirtualCurrency();
    }

    public void IncentivizeRatingRateButton()
    {
        // Set before the store opens so OnApplicationPause stamps lastMinimize for this flow.
        CheckIncentivizeRatingGoToPlayStoreButtonIsClicked = true;
        StartCoroutine(IncentivizeRatingSendToPlayStoreWait());
    }

    //Incentivize Rating Send To Play Store Wait
    IEnumerator IncentivizeRatingSendToPlayStoreWait()
    {
        //Loading Page
        Home_Scene_Loading_Page.SetActive(true);
        //Wait To Load Page
        yield return new WaitForSeconds(1.5f);

        //Open Play Store
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
        yield return new WaitForSeconds(1.5f);

        //Give Coins When User Stays Away At Least 15 Seconds
        if (minimizedSeconds < 15)
        {
            // A stay under 15 seconds shows this page instead of a toast; it stays up until its OK
            // button closes it.
            Failed_To_Get_Incentivize_Rating_Coins_Page.SetActive(true);
            minimizedSeconds = 0;
            CheckIncentivizeRatingGoToPlayStoreButtonIsClicked = false;
        }
        if (minimizedSeconds >= 15)
        {
            Incentivize_Rate_This_App_Page.SetActive(false);

            // The incentive path grants both 100 RP and 50 CO; the CO success callback refreshes
            // the labels again once that call completes.
            IncrementHundredRatingPointsVirtualCurrency();
            IncrementFiftyCoinVirtualCurrency();
            minimizedSeconds = 0;
            CheckIncentivizeRatingGoToPlayStoreButtonIsClicked = false;
            RetrieveUserInfoFromPlayfabDatabase();
        }
        yield return new WaitForSeconds(0.2f);
        Home_Scene_Loading_Page.SetActive(false);
    }

    //Rating Reject Image Close Button OK
    public void CloseFailedToGetIncentivizedRatingCoinsImageButtonOK()
    {
        Failed_To_Get_Incentivize_Rating_Coins_Page.SetActive(false); //Shown If Incentivize Rating Fails
    }



    //When Focus Out Of App
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            // Each rating flow keeps its own timestamp, so only the flow whose button was pressed
            // records when the app was left.
            if (CheckNormalRatingGoToPlayStoreButtonIsClicked)
            {
                normalRatingLastMinimize = System.DateTime.Now;
            }
            if (CheckIncentivizeRatingGoToPlayStoreButtonIsClicked)
            {
                lastMinimize = System.DateTime.Now;
            }

        }

    }

    //When We Got Focus To App
    void OnApplicationFocus(bool hasFocus)
    {
        if (hasFocus)
        {
            if (CheckNormalRatingGoToPlayStoreButtonIsClicked)
            {
                // Truncated to whole seconds; e.g. 15.9 seconds away counts as 15 and still passes
                // the check.
                normalRatingMinimizedSeconds = (int)(System.DateTime.Now - normalRatingLastMinimize).TotalSeconds;
            }
            if (CheckIncentivizeRatingGoToPlayStoreButtonIsClicked)
            {
                minimizedSeconds = (int)(System.DateTime.Now - lastMinimize).TotalSeconds;
            }

        }
    }



    //Increment 50 Coin
    void IncrementFiftyCoinVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "CO",
            Amount = 50

        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnIncrementFiftyCoinSuccess, OnIncrementFiftyCoinFailure);
    }

    //Increment 50 Coin On Success
    void OnIncrementFiftyCoinSuccess(ModifyUserVirtualCurrencyResult result)
    {
        diceController.PlayCoinWinSound();
        AndroidNativeFunctions.ShowToast("Successfully credited 50 Coins.");
        // Refreshing here picks up the new CO balance after the server confirms the grant.
        RetrieveUserInfoFromPlayfabDatabase();

    }

    //Increment 50 Coin On Failure
    void OnIncrementFiftyCoinFailure(PlayFabError error)
    {
        print(error.Error);
    }



    //Increment 100 RP
    void IncrementHundredRatingPointsVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "RP",
            Amount = 100

        };

        PlayFabClientAPI.AddUserVirtualCurrency(request, OnIncrementHundredRatingPointsSuccess, OnIncrementHundredRatingPointsFailure);
    }

    //Increment 100RP On Success
    void OnIncrementHundredRatingPointsSuccess(ModifyUserVirtualCurrencyResult result)
    {
    }

    //Increment 100RP On Failure
    void OnIncrementHundredRatingPointsFailure(PlayFabError error)
    {
        print(error.Error);
    }

    //Decrement 4 RP
    void DecrementFourRatingsPointsVirtualCurrency()
    {
        var request = new SubtractUserVirtualCurrencyRequest
        {
            VirtualCurrency = "RP",
            Amount = 4

        };

        PlayFabClientAPI.SubtractUserVirtualCurrency(request, OnSubtractUserVirtualCurrencySuccess, OnSubtractUserVirtualCurrencyFailure);
    }


    //Decrement 4RP On Success
    void OnSubtractUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
    }

    //Decrement 4RP On Failure
    void OnSubtractUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    //Show Rate This App Page
    IEnumerator ShowRateThisAppPage()
    {
        yield return new WaitForSeconds(0);
        var request = new AddUserVirtualCurrencyRequest
        {
            VirtualCurrency = "RP",
            Amount = 1 //Can Be Any Number But I'm Using 1 So That We Will Get The Current User Ratings Point Exactly From Server.

        };

        // Each call adds 1 RP on the server, and the returned Balance decides whether a rating
        // page opens, so every start of this scene moves the counter up by one.
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
    }

    //Show Rate This App Page On Success
    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
        int balanceRatingPoint = result.Balance;
        // Only an exact balance match opens a page; e.g. 65 opens nothing because the list steps
        // from 60 to 70.
        if (balanceRatingPoint == showRatingsPage || balanceRatingPoint == 10 || balanceRatingPoint == 15 || balanceRatingPoint == 20 || balanceRatingPoint == 25 || balanceRatingPoint == 30 || balanceRatingPoint == 35

        || balanceRatingPoint == 40 || balanceRatingPoint == 45 || balanceRatingPoint == 50 || balanceRatingPoint == 55 || balanceRatingPoint == 60 || balanceRatingPoint == 70 || balanceRatingPoint == 80)

        {
            // userCoins stays 0 until OnGetPlayerCombinedInfoRequestSuccess runs, so unless the
            // threshold is 0 or less, the incentive page needs that reply to arrive first; coins
            // at or above the threshold qualify.
            if (IncentivizeRating && userCoins >= Show_Incentivize_Rating_Page_When_User_Have_More_Than_That_Coins)
            {
                Incentivize_Rate_This_App_Page.SetActive(true);

            }
            else
            {
                Rate_This_App_Page.SetActive(true);
            }
        }
    }


    //Show Rate This App Page On Failure
    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    //Check Update
    public void CheckUpdate()
    {
        print(latestVersion);
        print(latestVersion + " Latest Verion");
        // Compared as exact strings, so any difference from latestVersion, in either direction,
        // opens the update page.
        if (Application.version != latestVersion)
        {
            print("show update page");

            Update_Now_Page.SetActive(true);
        }
        else
        {
            print("Dont Show update page");

            Update_Now_Page.SetActive(false);
        }
    }

    //Update
    public void UpdateButton()
    {
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
    }

    //Logout Page
    public void LogoutButton()
    {
        Logout_Page.SetActive(true);
    }

    //Proceed  User Logout Button
    public void ProceedUserLogoutButton()
    {
        // Clearing the stored id leaves playfabId empty the next time this scene starts.
        PlayerPrefs.SetString("SaveUserEmail", string.Empty);
        PlayerPrefs.SetString("SaveUserPassword", string.Empty);
        PlayerPrefs.SetString("SavePlayfabId", string.Empty);
        SceneManager.LoadScene("AuthenticationScene");
    }

    //Cancel User Logout Button
    public void CancelUserLogoutButton()
    {
        Logout_Page.SetActive(false);
    }

    //Show Home Scene Loading Page On Start
    IEnumerator ShowHomeSceneLoadingPageOnStart()
    {
        Home_Scene_Loading_Page.SetActive(true);
        // Keeps the loading page up for half a second from Start whether or not the requests
        // started there have finished.
        yield return new WaitForSeconds(0.5f);

        Home_Scene_Loading_Page.SetActive(false);
    }

    //Recieve User Info From Playfab Database
    void RetrieveUserInfoFromPlayfabDatabase()
    {
        GetPlayerCombinedInfoRequestParams infoParams = new GetPlayerCombinedInfoRequestParams()
        {
            GetCharacterInventories = false,
            GetCharacterList = false,
            GetPlayerProfile = true,
            GetPlayerStatistics = false,
            GetTitleData = false,
            GetUserAccountInfo = true,
            GetUserData = false,
            GetUserInventory = false,
            GetUserReadOnlyData = false,
            GetUserVirtualCurrency = true
        };

        // The title id is assigned on every refresh, right before the request is sent.
        PlayFab.PlayFabSettings.TitleId = "YOUR_TITLE_ID";
        GetPlayerCombinedInfoRequest request = new GetPlayerCombinedInfoRequest()
        {
            PlayFabId = playfabId,
            InfoRequestParameters = infoParams,
        };


        PlayFabClientAPI.GetPlayerCombinedInfo(request, OnGetPlayerCombinedInfoRequestSuccess, OnGetPlayerCombinedInfoRequestFailure);
    }

    //Recieve User Info From Playfab Database On Success
    void OnGetPlayerCombinedInfoRequestSuccess(GetPlayerCombinedInfoResult result)
    {
        Debug.Log("Get Player Combined Info Request Success");

        // The name label shows the profile's PlayerId; the field is cleared below once the label
        // is set.
        userDisplayName = result.InfoResultPayload.PlayerProfile.PlayerId;

        // CO, ST and CP must all be in the returned dictionary; a missing code throws before any
        // label is set.
        userCoins = result.InfoResultPayload.UserVirtualCurrency["CO"];
        int userStaminas = result.InfoResultPayload.UserVirtualCurrency["ST"];
        int userClickyPoints = result.InfoResultPayload.UserVirtualCurrency["CP"];

        nameTextValue.text = string.Empty + userDisplayName;
        coinsTextValue.text = string.Empty + userCoins;
        staminasTextValue.text = string.Empty + userStaminas;
        clickyPointsTextValue.text = string.Empty + userClickyPoints;

        userDisplayName = null;

    }

    //Recieve User Info From Playfab Database ON Failed
    void OnGetPlayerCombinedInfoRequestFailure(PlayFabError error)
    {
        Debug.LogWarning("Get Player Combined Info Request Failed");
        print(error.Error);
    }
}
