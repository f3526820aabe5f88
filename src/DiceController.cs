/*
 * Runs a higher-or-lower dice game in which each throw is scored against the face of the previous
 * throw, and ties the result to PlayFab virtual currencies, Tapdaq ads and the rating prompt.
 * Start loads the local statistics, starts ads, fetches the currency balances and throws a first
 * die whose face becomes the baseline. LoButton or HiButton throws a new die; 2.7 seconds later a
 * coroutine compares the face that OnTriggerEnter recorded with the baseline, then awards or
 * subtracts currency and moves the ad and streak counters. Rewarded-video results arrive through a
 * shared Tapdaq callback, and the click flags on several scripts decide which script's reward is
 * paid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using PlayFab;
using PlayFab.ClientModels;
using Tapdaq;

/// <summary>
/// Unity component that drives the dice game screen. Other page scripts are found in Awake, and
/// several of their public flags and pages are read and written from here.
/// </summary>
public class DiceController : MonoBehaviour
{
    /// <summary>
    /// Cached in Awake with FindObjectOfType. The reward-video callback and each throw call into
    /// it.
    /// </summary>
    private BonusPageScript bonusPageScript;
    private HomeSceneScript homeSceneScript;
    private DiceVisibilityScript diceVisibilityScript;
    private DailyCheckInScript dailyCheckInScript;
    private HourlyCheckInScript hourlyCheckInScript;
    private VideoOffers1Script videoOffers1Script;
    private VideoOffers2Script videoOffers2Script;

    public AudioClip dice_Drop_Sound_1;
    public AudioClip dice_Drop_Sound_2;
    public AudioClip dice_Drop_Sound_3;
    public AudioClip dice_Drop_Sound_4;
    public AudioClip dice_Drop_Sound_5;
    public AudioClip dice_Drop_Sound_6;
    public AudioClip Coin_Win_Sound;
    public AudioClip Stamina_Lose_Sound;
    public AudioClip Received_Stamina_Sound;
    public AudioClip Celebration_Sound;
    /// <summary>
    /// Face value of the latest landed die, from 1 to 6. OnTriggerEnter writes it and the scoring
    /// coroutines read it.
    /// </summary>
    private int DiceDotCount;
    public GameObject Win_Show_Text_Background;
    public Text text;
    public Text totalWinCountText;
    public Text totalLoseCountText;
    public Text totalPlayedCountText;
    public Text coinCountText;
    public Text staminaCountText;
    public Text clickyPointCountText;
    public Text clickyPointsRemainingCountText;
    /// <summary>
    /// Not read or written by any method shown here.
    /// </summary>
    private int firstTimeStaminaRewardGivenCount;

    /// <summary>
    /// Coin and stamina values exposed as public fields. The methods shown here do not write them.
    /// </summary>
    public int coinCount;
    public int staminaCount;

    /// <summary>
    /// Lifetime statistics. LoadGameData reads them from PlayerPrefs and SaveGameData writes them
    /// back every frame.
    /// </summary>
    private int totalWinCount;
    private int totalLoseCount;
    private int totalPlayedCount;
    /// <summary>
    /// Raised on each win or loss and reset by the opposite outcome, so each one holds the current
    /// streak length.
    /// </summary>
    private int roundWinningCount;
    private int roundLosingCount;
    /// <summary>
    /// Consecutive wins toward a CP point. CheckClickyRoundWinningCount lights one indicator dot
    /// per win and resets this to 0 at five. Any loss also resets it to 0.
    /// </summary>
    private int clickyRoundWinningCount;

    public GameObject Cube;
    public Transform throwSpawn;
    public GameObject PlayButton_Enable_Disable;
    public GameObject Guard_Play_Button;
    public GameObject Round_Lose_Popup_Board;
    public GameObject Loading_Notification;
    public GameObject Ready_Notification;
    public GameObject Indicator_Dot_Image_1;
    public GameObject Indicator_Dot_Image_2;
    public GameObject Indicator_Dot_Image_3;
    public GameObject Indicator_Dot_Image_4;
    public GameObject Indicator_Dot_Image_5;
    public GameObject Winning_Clicky_Image;
    public GameObject Showing_Ads_Page;
    public GameObject Stamina_Reward_Page;
    public GameObject Got_Stamina_Reward_Page;
    public GameObject Stamina_Reward_Failed_Page;
    public GameObject Rate_This_App_Page;
    public GameObject Game_Scene_Loading_Page;
    public ParticleSystem ExplodeConfettiParticlesOnFlamePointWinnnng;
    public Button Stamina_Button;
    public GameObject Exit_Game_Page;
    public Button Play_Ads_Button;
    public Button Play_Button_Lo;
    public Button Play_Button_Hi;
    public Button Open_Clicky_Page_Button;
    private AudioSource audioSource;
    /// <summary>
    /// Consecutive losses needed before InterstitialAdShowing shows an interstitial. Its value is
    /// set outside these methods.
    /// </summary>
    public int adsShowingRate;
    /// <summary>
    /// Marks the stamina video as the one in progress, so OnRewardVideoValidated pays stamina only
    /// when this screen's button started the ad.
    /// </summary>
    public bool isPlayAdsButtonClicked;
    /// <summary>
    /// Store package id read from PlayerPrefs in Start and passed to OpenGooglePlay when the player
    /// rates.
    /// </summary>
    private string DiceRollAppPackageId;

    private string playfabId;
    
    /// <summary>
    /// Face of the previous throw, which the next Lo or Hi guess is compared against. It is first
    /// set from the die thrown in Start and then updated after each scored throw.
    /// </summary>
    private int previousDiceDotCount;
    /// <summary>
    /// Coin balance returned by the last successful coin increment. InterstitialAdShowing compares
    /// it against 400 and sets it to 0 when that branch is taken.
    /// </summary>
    public int coinsHolder;

    public Button ClaimStaminasButton;
    public GameObject Claim_Staminas_Button_Loading_Image;
    public GameObject Claim_Staminas_Button_Text;
    /// <summary>
    /// Stamina balance returned after the reward video. ClaimStaminaButton shows this value and
    /// then resets it to 0.
    /// </summary>
    private int staminaBalance;
    /// <summary>
    /// CP balance held until IncrementClickyPointsTextShowingWait shows it after a delay.
    /// </summary>
    private int clickyPointsHolder;

    public int coins;
    public int sharepopOffersCompletedCount;
    public int affiliateOffersCompletedCount;
    public int isNewUserCount;

    /// <summary>
    /// RP balance. Rating prompts stop once it reaches 100, and one successful rating adds exactly
    /// 100.
    /// </summary>
    private int ratingsPageCount;

    /// <summary>
    /// Losses since the last interstitial. A win sets it back to 0.
    /// </summary>
    private int interstitialAdShowingCount;
    /// <summary>
    /// Wins since the last loss or interstitial. It is checked on the next loss against the
    /// threshold that InterstitialAdShowing picks.
    /// </summary>
    private int afterSomeWinningInterstitialAdShowingCount;
    public int afterSomeWinningAdsShowingRate;
    private int afterSomeWinningAdsShowing;
    /// <summary>
    /// Win count, kept in PlayerPrefs, that decides when the rating page opens automatically.
    /// </summary>
    private int playerWinningCountForShowingRatingsPage;

    /// <summary>
    /// True only while a rating trip to the store is in progress. It gates the pause and focus
    /// handlers so that only that trip is timed.
    /// </summary>
    private bool CheckNormalRatingGoToPlayStoreButtonIsClicked = false;
    private System.DateTime normalRatingLastMinimize;
    /// <summary>
    /// Whole seconds the app spent in the background during the rating trip. The player must reach
    /// 15 for the rating to succeed.
    /// </summary>
    private int normalRatingMinimizedSeconds;


    /// <summary>
    /// Awake runs before Start, so the script references found here already exist when Start and
    /// the button handlers use them. All popups, indicator dots and loading images begin hidden.
    /// </summary>
    private void Awake()
    {
        bonusPageScript = FindObjectOfType<BonusPageScript>();
        homeSceneScript = FindObjectOfType<HomeSceneScript>();
        dailyCheckInScript = FindObjectOfType<DailyCheckInScript>();
        hourlyCheckInScript = FindObjectOfType<HourlyCheckInScript>();
        videoOffers1Script = FindObjectOfType<VideoOffers1Script>();
        videoOffers2Script = FindObjectOfType<VideoOffers2Script>();
        // BackButtonPress, OpenStaminaRewardPageButton and OpenRatingsPageStarButton look this
        // reference up again before they use it.
        diceVisibilityScript = FindObjectOfType<DiceVisibilityScript>();


        Guard_Play_Button.SetActive(false);
        Round_Lose_Popup_Board.SetActive(false);
        HideWinShowTextBackground();
        audioSource = GetComponent<AudioSource>();
        Loading_Notification.SetActive(false);
        Ready_Notification.SetActive(false);
        Showing_Ads_Page.SetActive(false);
        Stamina_Reward_Page.SetActive(false);
        Got_Stamina_Reward_Page.SetActive(false);
        Stamina_Reward_Failed_Page.SetActive(false);
        Play_Ads_Button.interactable = true;
        Rate_This_App_Page.SetActive(false);
        Exit_Game_Page.SetActive(false);
        Indicator_Dot_Image_1.SetActive(false);
        Indicator_Dot_Image_2.SetActive(false);
        Indicator_Dot_Image_3.SetActive(false);
        Indicator_Dot_Image_4.SetActive(false);
        Indicator_Dot_Image_5.SetActive(false);
        Winning_Clicky_Image.SetActive(false);
        Play_Button_Lo.interactable = true;
        Play_Button_Hi.interactable = true;
        Open_Clicky_Page_Button.interactable = true;
        Claim_Staminas_Button_Loading_Image.SetActive(false);
        Claim_Staminas_Button_Text.SetActive(false);
        // The claim button stays disabled until a rewarded video has been validated and
        // ClaimStaminaButtonfunctionWait enables it.
        ClaimStaminasButton.interactable = false;
    }

    // Start is called before the first frame update
    void Start()
    {
        // This must run before the first Update, because Update calls SaveGameData every frame and
        // would otherwise write zeros over the stored statistics.
        LoadGameData();
        
        // GetInt returns 0 when the key has never been saved, so a new player starts counting
        // toward the rating prompt from zero.
        playerWinningCountForShowingRatingsPage = PlayerPrefs.GetInt("PlayerWinningCountForShowingRatingsPageKey");
        
        DiceRollAppPackageId = PlayerPrefs.GetString("DiceRollAppPackageIdKey");

        isPlayAdsButtonClicked = false;
        // Tapdaq is initialised and the interstitial and rewarded video are preloaded under the
        // same tags that the show calls use later.
        AdManager.Init();
        AdManager.RequestBanner(TDMBannerSize.SMART);
        AdManager.ShowBanner(TDBannerPosition.Top);
        AdManager.LoadInterstitial("interstitial-ad");
        AdManager.LoadRewardedVideo("rewarded-video-ad");


        playfabId = PlayerPrefs.GetString("SavePlayfabId", string.Empty);
        // Balances fill in asynchronously when PlayFab replies. Until then the currency texts keep
        // their scene values.
        RetrieveUserGamePointsDataFromPlayDatabaseOnStart();

        
        // The play buttons stay hidden for 2 seconds while the first die settles. In parallel,
        // PreviousDiceDotCountFunction captures that die's face after 2.7 seconds as the first
        // baseline.
        StartCoroutine(PlayButtonsShowingWaitOnStart());
        StartCoroutine(PreviousDiceDotCountFunction());
    }


    /// <summary>
    /// Asks PlayFab for the server time and writes the result into the dice text field on success.
    /// </summary>
    private void GetCurrentTime()
    {
        PlayFab.ClientModels.GetTimeRequest request = new PlayFab.ClientModels.GetTimeRequest();
        PlayFabClientAPI.GetTime(request, GetTimeSuccess, GetTimeFailure);
    }

    private void GetTimeSuccess(GetTimeResult result)
    {
        text.text = string.Empty + result.Time;
    }

    private void GetTimeFailure(PlayFabError error)
    {
        print(error.Error);
    }

    void FixedUpdate()
    {
    }

    // Update is called once per frame
    void Update()
    {
        DisplayTotalPlayedCountText();
        DisplayTotalWinCountText();
        DisplayTotalLoseCountText();
        SaveGameData();
        BackButtonPress();
    }

    public void GoBackToHomeSceneButton()
    {
        StartCoroutine(GoBackToHomeSceneButtonFunction());
    }

    /// <summary>
    /// The interstitial is requested first and the scene loads 0.05 seconds later.
    /// </summary>
    IEnumerator GoBackToHomeSceneButtonFunction()
    {
        AdManager.ShowInterstitial("interstitial-ad");
        yield return new WaitForSeconds(0.05f);
        SceneManager.LoadScene("HomeScene");
    }

    /// <summary>
    /// Plays one of six drop clips whenever something collides with this object. The clip is chosen
    /// at random and does not depend on the die's face.
    /// </summary>
    private void OnCollisionEnter(Collision other)
    {
        // The integer overload of Random.Range excludes its upper bound, so this yields 1 through
        // 6 and exactly one branch below runs.
        int random = Random.Range(1, 7);

        
        if (random == 1)
        {
            PlayDiceDropSound1();
        }
        if (random == 2)
        {
            PlayDiceDropSound2();
        }
        if (random == 3)
        {
            PlayDiceDropSound3();
        }
        if (random == 4)
        {
            PlayDiceDropSound4();
        }
        if (random == 5)
        {
            PlayDiceDropSound5();
        }
        if (random == 6)
        {
            PlayDiceDropSound6();
        }
    }

    /// <summary>
    /// Converts the tag of the entering collider into a face value, using the fixed table below.
    /// DiceSide2 gives 1, DiceSide1 gives 2, DiceSide5 gives 3, DiceSide6 gives 4, DiceSide3 gives
    /// 5 and DiceSide4 gives 6. Each entry also updates the on-screen number, so the last trigger
    /// before scoring decides the result.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "DiceSide2")
        {
            DiceDotCount = 1;
            DisplayText();
        }
        if (other.tag == "DiceSide1")
        {
            DiceDotCount = 2;
            DisplayText();
        }
        if (other.tag == "DiceSide5")
        {
            DiceDotCount = 3;
            DisplayText();
        }
        if (other.tag == "DiceSide6")
        {
            DiceDotCount = 4;
            DisplayText();
        }
        if (other.tag == "DiceSide3")
        {
            DiceDotCount = 5;
            DisplayText();
        }
        if (other.tag == "DiceSide4")
        {
            DiceDotCount = 6;
            DisplayText();
        }
    }

    /// <summary>
    /// Throws the opening die and waits for it to land, then stores its face as the baseline for
    /// the first guess.
    /// </summary>
    IEnumerator PreviousDiceDotCountFunction()
    {
        Instantiate(Cube, throwSpawn.position, throwSpawn.rotation);
        yield return new WaitForSeconds(2.7f);
        previousDiceDotCount = DiceDotCount;
        
    }

    /// <summary>
    /// Starts a round where the player bets the next face will not be higher than the previous one.
    /// The old die is destroyed before the new one is spawned, so only one die sets DiceDotCount.
    /// The play buttons stay hidden until scoring at 2.7 seconds.
    /// </summary>
    public void LoButton()
    {
        Destroy(GameObject.FindWithTag("Cube"));
        HideWinShowTextBackground();
        Instantiate(Cube, throwSpawn.position, throwSpawn.rotation);
        PlayButton_Enable_Disable.SetActive(false);
        StartCoroutine(NextThrowWait());
        StartCoroutine(LoButtonPointUpdateWait());
        bonusPageScript.IncrementBonusPageCount();
    }

    /// <summary>
    /// Mirror of LoButton for a bet that the next face will not be lower. Only the scoring
    /// coroutine differs.
    /// </summary>
    public void HiButton()
    {
        Destroy(GameObject.FindWithTag("Cube"));
        HideWinShowTextBackground();
        Instantiate(Cube, throwSpawn.position, throwSpawn.rotation);
        PlayButton_Enable_Disable.SetActive(false);
        StartCoroutine(NextThrowWait());
        StartCoroutine(HiButtonPointUpdateWait());
        bonusPageScript.IncrementBonusPageCount();
    }

    /// <summary>
    /// Uses the same 2.7-second delay as the scoring coroutines, so the buttons come back at the
    /// moment the round is scored.
    /// </summary>
    IEnumerator NextThrowWait()
    {
        yield return new WaitForSeconds(2.7f);
        PlayButton_Enable_Disable.SetActive(true);
    }

    /// <summary>
    /// Scores a Lo bet. A tie counts as a win; with a previous face of 4, new faces 1 to 4 win and
    /// 5 or 6 lose. Both branches store the new face as the next baseline.
    /// </summary>
    IEnumerator LoButtonPointUpdateWait()
    {
        yield return new WaitForSeconds(2.7f);

        if (DiceDotCount <= previousDiceDotCount)
        {
            // On a win, the win-run counter rises and the loss-run counter resets. The streak dots
            // update, and one coin is added on the server.
            afterSomeWinningInterstitialAdShowingCount++;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount++;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount++;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
            previousDiceDotCount = DiceDotCount;
        }

         else
        {
            // The loss counter is raised and InterstitialAdShowing runs before the win-run counter
            // resets, so the wins gathered before this loss can still trigger an ad. The streak
            // dots clear after 0.7 seconds and one stamina is subtracted on the server.
            interstitialAdShowingCount++;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount++;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
            StartCoroutine(DoActionWhenGameIsOver());
            previousDiceDotCount = DiceDotCount;
        }
    }

    /// <summary>
    /// Scores a Hi bet. A tie also wins here; with a previous face of 4, new faces 4 to 6 win and 1
    /// to 3 lose. The bookkeeping is the same as the Lo path.
    /// </summary>
    IEnumerator HiButtonPointUpdateWait()
    {
        yield return new WaitForSeconds(2.7f);

        if (DiceDotCount >= previousDiceDotCount)
        {
            afterSomeWinningInterstitialAdShowingCount++;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount++;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount++;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
            previousDiceDotCount = DiceDotCount;
        }

        else
        {
            interstitialAdShowingCount++;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount++;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
            StartCoroutine(DoActionWhenGameIsOver());
            previousDiceDotCount = DiceDotCount;
        }
    }

    /// <summary>
    /// Vibrates for 40 ms, 0.35 seconds after a loss.
    /// </summary>
    IEnumerator DoActionWhenGameIsOver()
    {
        yield return new WaitForSeconds(0.35f);
        AndroidNativeFunctions.Vibrate(40);
    }


    /// <summary>
    /// Scores against a fixed split instead of the previous face: faces 1 to 3 win and 4 to 6 lose.
    /// Unlike LoButtonPointUpdateWait, it neither updates previousDiceDotCount nor vibrates.
    /// </summary>
    IEnumerator LoButtonPointUpdateWait11()
    {
        yield return new WaitForSeconds(2.7f);

        if (DiceDotCount == 1)
        {
            afterSomeWinningInterstitialAdShowingCount += 1;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount += 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount += 1;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 2)
        {
            afterSomeWinningInterstitialAdShowingCount += 1;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount += 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount += 1;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 3)
        {
            afterSomeWinningInterstitialAdShowingCount += 1;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount += 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount += 1;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 4)
        {
            interstitialAdShowingCount += 1;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount += 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 5)
        {
            interstitialAdShowingCount += 1;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount += 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 6)
        {
            interstitialAdShowingCount += 1;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount += 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }
    }

    /// <summary>
    /// Inverse fixed split: faces 4 to 6 win and 1 to 3 lose. It does not update the baseline.
    /// </summary>
    IEnumerator HiButtonPointUpdateWait11()
    {
        yield return new WaitForSeconds(2.7f);

        if (DiceDotCount == 1)
        {
            interstitialAdShowingCount += 1;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount += 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 2)
        {
            interstitialAdShowingCount += 1;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount += 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 3)
        {
            interstitialAdShowingCount += 1;
            InterstitialAdShowing();
            afterSomeWinningInterstitialAdShowingCount = 0;
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            totalPlayedCount = totalPlayedCount + 1;
            totalLoseCount = totalLoseCount + 1;
            DecrementOneStaminaVirtualCurrency();
            roundLosingCount += 1;
            Round_Lose_Popup_Board.SetActive(true);
            PlayStaminaLoseSound();
        }

        if (DiceDotCount == 4)
        {
            afterSomeWinningInterstitialAdShowingCount += 1;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount += 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount += 1;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 5)
        {
            afterSomeWinningInterstitialAdShowingCount += 1;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount += 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount += 1;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
        }

        if (DiceDotCount == 6)
        {
            afterSomeWinningInterstitialAdShowingCount += 1;
            interstitialAdShowingCount = 0;
            clickyRoundWinningCount += 1;
            CheckClickyRoundWinningCount();
            totalPlayedCount = totalPlayedCount + 1;
            totalWinCount = totalWinCount + 1;
            IncrementOneCoinVirtualCurrency();
            roundWinningCount += 1;
            roundLosingCount = 0;
            DisplayWinShowTextBackground();
            PlayCoinWinSound();
        }
    }

    /// <summary>
    /// Adds 1 to the CO balance. The reported new balance drives the coin text, the bonus page and
    /// the rating-prompt counter.
    /// </summary>
    private void IncrementOneCoinVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            // The name of the virtual currency, which is defined in the title's economy configuration.
            VirtualCurrency = "CO",
            // The amount to increment the user's balance of the specified virtual currency.
            // Virtual Currency Amount cannot be negative.
            Amount = 1
        };
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnIncrementOneCoinSuccess, OnIncrementOneCoinFailure);
    }
    /// <summary>
    /// Runs only after the server confirms the increment, so a failed request leaves coinsHolder
    /// unchanged and does not move the rating counter.
    /// </summary>
    void OnIncrementOneCoinSuccess(ModifyUserVirtualCurrencyResult result)
    {
        coinsHolder = result.Balance;
        coinCountText.text = string.Empty + coinsHolder;
        bonusPageScript.ShowBonusRewardedVideoAdPage();
        ShowNormalRatingPageAfterSomeCoinsWinning();
    }

    void OnIncrementOneCoinFailure(PlayFabError error)
    {
        print(error.Error);
    }

    /// <summary>
    /// Subtracts 1 from the ST balance. The server reply decides whether play is blocked.
    /// </summary>
    private void DecrementOneStaminaVirtualCurrency()
    {
        var request = new SubtractUserVirtualCurrencyRequest
        {
            // The name of the virtual currency, which is defined in the title's economy configuration.
            VirtualCurrency = "ST",
            // The amount to decrement the user's balance of the specified virtual currency.
            // Virtual Currency Amount cannot be negative.
            Amount = 1
        };
        PlayFabClientAPI.SubtractUserVirtualCurrency(request, OnSubtractUserVirtualCurrencySuccess, OnSubtractUserVirtualCurrencyFailure);
    }


    void OnSubtractUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {

        // This local shadows the staminaBalance field, so the assignment below changes only the
        // local and the field keeps any reward value.
        int staminaBalance = result.Balance;

        staminaCountText.text = string.Empty + staminaBalance;
        // A balance of zero or less shows the guard over the play buttons and disables both
        // buttons. Only a successful stamina reward enables them again.
        if (staminaBalance <= 0)
        {
            Guard_Play_Button.SetActive(true);
            Play_Button_Hi.interactable = false;
            Play_Button_Lo.interactable = false;
        }
        staminaBalance = 0;
    }

    void OnSubtractUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    /// <summary>
    /// Lights the indicator dot matching the current win streak. On the fifth consecutive win it
    /// grants one CP, resets the streak, clears all dots after 0.7 seconds and plays confetti and
    /// the celebration sound.
    /// </summary>
    private void CheckClickyRoundWinningCount()
    {
        if (clickyRoundWinningCount == 1)
        {
            Indicator_Dot_Image_1.SetActive(true);
        }
        if (clickyRoundWinningCount == 2)
        {
            Indicator_Dot_Image_2.SetActive(true);
        }
        if (clickyRoundWinningCount == 3)
        {
            Indicator_Dot_Image_3.SetActive(true);
        }
        if (clickyRoundWinningCount == 4)
        {
            Indicator_Dot_Image_4.SetActive(true);
        }
        if (clickyRoundWinningCount == 5)
        {
            Indicator_Dot_Image_5.SetActive(true);
            IncrementOneClickyPointsVirtualCurrency();
            StartCoroutine(HideWinningClickyImageAfterSomeTime());
            clickyRoundWinningCount = 0;
            StartCoroutine(HideIndicatorDotOnLosingTheRound());
            ExplodeConfettiParticlesOnFlamePointWinnnng.Play(true);
            PlayCelebrationSound();
        }
    }

    /// <summary>
    /// The win image appears 0.3 seconds after the fifth win and hides 1.5 seconds later.
    /// </summary>
    IEnumerator HideWinningClickyImageAfterSomeTime()
    {
        yield return new WaitForSeconds(0.3f);
        Winning_Clicky_Image.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        Winning_Clicky_Image.SetActive(false);
    }

    /// <summary>
    /// Hides all five streak dots after a 0.7-second delay. It runs after a loss and after a
    /// completed five-win streak.
    /// </summary>
    IEnumerator HideIndicatorDotOnLosingTheRound()
    {
        yield return new WaitForSeconds(0.7f);
        Indicator_Dot_Image_1.SetActive(false);
        Indicator_Dot_Image_2.SetActive(false);
        Indicator_Dot_Image_3.SetActive(false);
        Indicator_Dot_Image_4.SetActive(false);
        Indicator_Dot_Image_5.SetActive(false);
    }

    /// <summary>
    /// Called from Update, so the stored statistics always match the in-memory counters by the next
    /// frame.
    /// </summary>
    public void SaveGameData()
    {
        PlayerPrefs.SetInt("TotalWinCountSave", totalWinCount);
        PlayerPrefs.SetInt("TotalLoseCountSave", totalLoseCount);
        PlayerPrefs.SetInt("TotalPlayedCountSave", totalPlayedCount);
    }

    /// <summary>
    /// Missing keys read as 0, so a first launch starts with empty statistics.
    /// </summary>
    public void LoadGameData()
    {
        totalWinCount = PlayerPrefs.GetInt("TotalWinCountSave");
        

        totalLoseCount = PlayerPrefs.GetInt("TotalLoseCountSave");

        

        totalPlayedCount = PlayerPrefs.GetInt("TotalPlayedCountSave");
        
    }

    /// <summary>
    /// Zeroes and stores the statistics at once. Without the writes here, the next Update would
    /// store the zeros anyway.
    /// </summary>
    public void DeleteStatisticsButton()
    {
        totalWinCount = 0;
        totalLoseCount = 0;
        totalPlayedCount = 0;
        PlayerPrefs.SetInt("TotalWinCountSave", totalWinCount);
        PlayerPrefs.SetInt("TotalLoseCountSave", totalLoseCount);
        PlayerPrefs.SetInt("TotalPlayedCountSave", totalPlayedCount);
    }

    public void CloseRoundLosePopupBoard()
    {
        Round_Lose_Popup_Board.SetActive(false);
    }

    private void DisplayWinShowTextBackground()
    {
        Win_Show_Text_Background.SetActive(true);
    }

    private void HideWinShowTextBackground()
    {
        Win_Show_Text_Background.SetActive(false);
    }

    /// <summary>
    /// Shows the landed face in the shared text field. GetTimeSuccess also writes into this field.
    /// </summary>
    private void DisplayText()
    {
        text.text = string.Empty + DiceDotCount;
    }

    private void DisplayTotalWinCountText()
    {
        totalWinCountText.text = string.Empty + totalWinCount;
    }

    private void DisplayTotalLoseCountText()
    {
        totalLoseCountText.text = string.Empty + totalLoseCount;
    }

    private void DisplayTotalPlayedCountText()
    {
        totalPlayedCountText.text = string.Empty + totalPlayedCount;
    }

    private void PlayDiceDropSound1()
    {
        audioSource.PlayOneShot(dice_Drop_Sound_1);
    }

    private void PlayDiceDropSound2()
    {
        audioSource.PlayOneShot(dice_Drop_Sound_2);
    }

    private void PlayDiceDropSound3()
    {
        audioSource.PlayOneShot(dice_Drop_Sound_3);
    }

    private void PlayDiceDropSound4()
    {
        audioSource.PlayOneShot(dice_Drop_Sound_4);
    }

    private void PlayDiceDropSound5()
    {
        audioSource.PlayOneShot(dice_Drop_Sound_5);
    }

    private void PlayDiceDropSound6()
    {
        audioSource.PlayOneShot(dice_Drop_Sound_6);
    }

    public void PlayCoinWinSound()
    {
        audioSource.PlayOneShot(Coin_Win_Sound);
    }

    public void PlayStaminaLoseSound()
    {
        audioSource.PlayOneShot(Stamina_Lose_Sound);
    }

    public void PlayReceivedStaminaSound()
    {
        audioSource.PlayOneShot(Received_Stamina_Sound);
    }

    public void PlayCelebrationSound()
    {
        audioSource.PlayOneShot(Celebration_Sound);
    }

    /// <summary>
    /// The exit page covers the screen, so the die is hidden first. CloseGameQuitPageButton
    /// restores it.
    /// </summary>
    private void BackButtonPress()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            diceVisibilityScript = FindObjectOfType<DiceVisibilityScript>();
            diceVisibilityScript.DiceInvisible();
            Exit_Game_Page.SetActive(true);
        }
    }

    public void CloseGameQuitPageButton()
    {
        Exit_Game_Page.SetActive(false);
        diceVisibilityScript.DiceVisible();
    }

    public void QuitGameButton()
    {
        Application.Quit();
    }

    public void OpenStaminaRewardPageButton()
    {
        diceVisibilityScript = FindObjectOfType<DiceVisibilityScript>();
        diceVisibilityScript.DiceInvisible();
        Stamina_Reward_Page.SetActive(true);
    }

    public void CloseStaminaRewardPageButton()
    {
        diceVisibilityScript.DiceVisible();
        Stamina_Reward_Page.SetActive(false);
    }

    /// <summary>
    /// Sets this screen's flag and clears the flags on the other scripts before showing the video.
    /// The validation callback is shared, so this makes sure only the stamina reward is paid.
    /// </summary>
    public void PlayAdsButton()
    {
        isPlayAdsButtonClicked = true;
        dailyCheckInScript.isDailyCheckInButtonClicked = false;
        hourlyCheckInScript.isHourlyCheckInButtonClicked = false;
        videoOffers1Script.isVideoOffers1ButtonClicked = false;
        videoOffers2Script.isVideoOffers2ButtonClicked = false;
        bonusPageScript.isBonusRewardedVideoAdButtonClicked = false;
        AdManager.ShowRewardVideo("rewarded-video-ad", null);
    }

    public void CloseStaminaRewardFailedPageOkButton()
    {
        Stamina_Reward_Failed_Page.SetActive(false);
    }

    /// <summary>
    /// Subscriptions are paired with OnDisable, so a disabled or destroyed controller stops
    /// receiving Tapdaq events.
    /// </summary>
    private void OnEnable()
    {
        TDCallbacks.RewardVideoValidated += OnRewardVideoValidated;
        TDCallbacks.AdAvailable += OnAdAvailable;
        TDCallbacks.AdNotAvailable += OnAdNotAvailable;
        TDCallbacks.AdWillDisplay += OnAdWillDisplay;
        TDCallbacks.AdClicked += OnAdClicked;
    }

    private void OnDisable()
    {
        TDCallbacks.RewardVideoValidated -= OnRewardVideoValidated;
        TDCallbacks.AdAvailable -= OnAdAvailable;
        TDCallbacks.AdNotAvailable -= OnAdNotAvailable;
        TDCallbacks.AdWillDisplay -= OnAdWillDisplay;
        TDCallbacks.AdClicked -= OnAdClicked;
    }

    /// <summary>
    /// Handles the end of every rewarded video, including videos started by other scripts. The
    /// click flags choose the reward path. Both branches clear every flag, so a later validation
    /// cannot pay the same reward twice.
    /// </summary>
    void OnRewardVideoValidated(TDVideoReward videoReward)
    {
        if (videoReward.RewardValid)
        {
            if (isPlayAdsButtonClicked)
            {
                // Adds five stamina and switches to the got-reward page with a loading image. The
                // claim button unlocks 3.1 seconds later.
                IncrementStaminaVirtualCurrency();
                Got_Stamina_Reward_Page.SetActive(true);
                Claim_Staminas_Button_Loading_Image.SetActive(true);
                Stamina_Reward_Page.SetActive(false);
                PlayButton_Enable_Disable.SetActive(true);
                StartCoroutine(ClaimStaminaButtonfunctionWait());
            }
            if (dailyCheckInScript.isDailyCheckInButtonClicked)
            {
                
            }
            if (hourlyCheckInScript.isHourlyCheckInButtonClicked)
            {

            }
            if (videoOffers1Script.isVideoOffers1ButtonClicked)
            {
                videoOffers1Script.IncrementCoinVirtualCurrency();
                // The timer key is set to Standby before CheckTime restarts on the video-offer
                // script.
                PlayerPrefs.SetString("_VideoOffers1Timer", "Standby");
                videoOffers1Script.StartCoroutine("CheckTime");
            }
            if (videoOffers2Script.isVideoOffers2ButtonClicked)
            {
                videoOffers2Script.IncrementCoinVirtualCurrency();
                PlayerPrefs.SetString("_VideoOffers2Timer", "Standby");
                videoOffers2Script.StartCoroutine("CheckTime");
            }

            if (bonusPageScript.isBonusRewardedVideoAdButtonClicked)
            {
                // On the bonus path this callback shows the bonus script's failure page, both when
                // the reward is valid and when it is not.
                bonusPageScript.Failed_To_Complete_Bonus_Steps_Page.SetActive(true);
            }

            isPlayAdsButtonClicked = false;
            dailyCheckInScript.isDailyCheckInButtonClicked = false;
            hourlyCheckInScript.isHourlyCheckInButtonClicked = false;
            videoOffers1Script.isVideoOffers1ButtonClicked = false;
            videoOffers2Script.isVideoOffers2ButtonClicked = false;
            bonusPageScript.isBonusRewardedVideoAdButtonClicked = false;
        }
        else // no valid rewards to give at the end of the event
        {
            if (bonusPageScript.isBonusRewardedVideoAdButtonClicked)
            {
                bonusPageScript.Failed_To_Complete_Bonus_Steps_Page.SetActive(true);
            }
            if (isPlayAdsButtonClicked)
            {
                Stamina_Reward_Failed_Page.SetActive(true);
            }


            isPlayAdsButtonClicked = false;
            dailyCheckInScript.isDailyCheckInButtonClicked = false;
            hourlyCheckInScript.isHourlyCheckInButtonClicked = false;
            videoOffers1Script.isVideoOffers1ButtonClicked = false;
            videoOffers2Script.isVideoOffers2ButtonClicked = false;
            bonusPageScript.isBonusRewardedVideoAdButtonClicked = false;
            // After an invalid reward the die stays hidden whichever script started the video.
            diceVisibilityScript.DiceInvisible();
        }
    }

    void OnAdAvailable(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
        }
    }
    /// <summary>
    /// Shows a toast only for the rewarded-video tag. Interstitial availability events are ignored.
    /// </summary>
    void OnAdNotAvailable(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
            AndroidNativeFunctions.ShowToast("Sorry, No videos available now." + System.Environment.NewLine + "Please try again later");
        }
    }


    void OnAdWillDisplay(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
        }
    }

    
    void OnAdClicked(TDAdEvent e)
    {
        if (e.adType == "REWARD_AD" && e.tag == "rewarded-video-ad")
        {
        }
    }

    /// <summary>
    /// Shows the stamina balance captured by OnIncrementStaminaSuccess. If that reply has not
    /// arrived, the text shows the field's current value, 0 after an earlier claim. The field then
    /// resets and the claim controls return to their disabled state.
    /// </summary>
    public void ClaimStaminaButton()
    {
        Got_Stamina_Reward_Page.SetActive(false);
        Stamina_Reward_Page.SetActive(true);
        staminaCountText.text = string.Empty + staminaBalance;
        staminaBalance = 0;
        PlayCoinWinSound();
        AndroidNativeFunctions.ShowToast("successfylly credited 5 hearts");
        Claim_Staminas_Button_Loading_Image.SetActive(false);
        Claim_Staminas_Button_Text.SetActive(false);
        ClaimStaminasButton.interactable = false;
    }

    /// <summary>
    /// Enables the claim button 3.1 seconds after validation, which gives the stamina request time
    /// to return a balance.
    /// </summary>
    IEnumerator ClaimStaminaButtonfunctionWait()
    {
        yield return new WaitForSeconds(3.1f);
        Claim_Staminas_Button_Loading_Image.SetActive(false);
        Claim_Staminas_Button_Text.SetActive(true);
        ClaimStaminasButton.interactable = true;
    }

    /// <summary>
    /// Adds 5 to the ST balance. On failure the player is sent back to the reward page and shown
    /// the failure page.
    /// </summary>
    private void IncrementStaminaVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            // The name of the virtual currency, which is defined in the title's economy configuration.
            VirtualCurrency = "ST",
            // The amount to increment the user's balance of the specified virtual currency.
            // Virtual Currency Amount cannot be negative.
            Amount = 5
        };
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnIncrementStaminaSuccess, OnIncrementStaminaFailure);
    }
    /// <summary>
    /// A successful reward always removes the play guard, whatever the balance was before.
    /// </summary>
    void OnIncrementStaminaSuccess(ModifyUserVirtualCurrencyResult result)
    {
        staminaBalance = result.Balance;
        Guard_Play_Button.SetActive(false);
        Play_Button_Hi.interactable = true;
        Play_Button_Lo.interactable = true;
    }

    void OnIncrementStaminaFailure(PlayFabError error)
    {
        print(error.Error);
        Got_Stamina_Reward_Page.SetActive(false);
        Stamina_Reward_Page.SetActive(true);
        Stamina_Reward_Failed_Page.SetActive(true);
    }

    private void IncrementOneClickyPointsVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            // The name of the virtual currency, which is defined in the title's economy configuration.
            VirtualCurrency = "CP",
            // The amount to increment the user's balance of the specified virtual currency.
            // Virtual Currency Amount cannot be negative.
            Amount = 1
        };
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnAddUserVirtualCurrencySuccess, OnAddUserVirtualCurrencyFailure);
    }
    /// <summary>
    /// The text update is deferred through IncrementClickyPointsTextShowingWait.
    /// </summary>
    void OnAddUserVirtualCurrencySuccess(ModifyUserVirtualCurrencyResult result)
    {
        clickyPointsHolder = result.Balance;
        StartCoroutine(IncrementClickyPointsTextShowingWait());

    }

    /// <summary>
    /// Both CP texts update 1.8 seconds after the server reply, then the holder resets to 0.
    /// </summary>
    IEnumerator IncrementClickyPointsTextShowingWait()
    {
        yield return new WaitForSeconds(1.8f);
        clickyPointCountText.text = string.Empty + clickyPointsHolder;
        clickyPointsRemainingCountText.text = string.Empty + clickyPointsHolder;
        clickyPointsHolder = 0;
    }

    void OnAddUserVirtualCurrencyFailure(PlayFabError error)
    {
        print(error.Error);
    }

    /// <summary>
    /// Fetches all virtual-currency balances once at start. The reply sets the texts, the play
    /// guard and the values used for rating and offers.
    /// </summary>
    private void RetrieveUserGamePointsDataFromPlayDatabaseOnStart()
    {
        var request = new GetUserInventoryRequest();
        PlayFabClientAPI.GetUserInventory(request, OnGetUserInventorySuccess, OnGetUserInventoryFailure);
    }

    void OnGetUserInventorySuccess(GetUserInventoryResult result)
    {
        // The dictionary indexer is used for each code, so every code read here must exist in the
        // title's economy for the reply to be processed.
        coins = result.VirtualCurrency["CO"];
        int stamina = result.VirtualCurrency["ST"];
        int clicky = result.VirtualCurrency["CP"];
        sharepopOffersCompletedCount = result.VirtualCurrency["SO"];
        affiliateOffersCompletedCount = result.VirtualCurrency["AO"];
        isNewUserCount = result.VirtualCurrency["NU"];
        ratingsPageCount = result.VirtualCurrency["RP"];
        coinCountText.text = string.Empty + coins;
        staminaCountText.text = string.Empty + stamina;
        clickyPointCountText.text = string.Empty + clicky;
        clickyPointsRemainingCountText.text = string.Empty + clicky;
        // The play guard is applied here from the server balance, in the same way as after a
        // losing throw.
        if (stamina <= 0)
        {
            Guard_Play_Button.SetActive(true);
            Play_Button_Hi.interactable = false;
            Play_Button_Lo.interactable = false;
        }
        // The coin value is zeroed once the text shows it, so this field holds 0 after the fetch.
        coins = 0;
    }

    void OnGetUserInventoryFailure(PlayFabError error)
    {
        print(error.Error);
    }

    /// <summary>
    /// Picks the win-run threshold, then shows an interstitial if either run has reached its
    /// threshold. A configured rate of 2 or more is used directly. A rate below 2 is used only once
    /// coinsHolder reaches 400, which also clears coinsHolder; otherwise the threshold is 2. For
    /// example, with adsShowingRate 3 and threshold 2, two wins followed by a loss show an ad
    /// because the win counter of 2 meets 2. The call comes only from losing rounds.
    /// </summary>
    private void InterstitialAdShowing()
    {
        if (afterSomeWinningAdsShowingRate >= 2)
        {
            afterSomeWinningAdsShowing = afterSomeWinningAdsShowingRate;
        }
        else if (coinsHolder >= 400)
        {
            afterSomeWinningAdsShowing = afterSomeWinningAdsShowingRate;
            coinsHolder = 0;
        }
        else
        {
            afterSomeWinningAdsShowing = 2;
        }
        // Showing an ad resets both counters, so the next ad needs a full new run.
        if (interstitialAdShowingCount >= adsShowingRate || afterSomeWinningInterstitialAdShowingCount >= afterSomeWinningAdsShowing)
        {
            AdManager.ShowInterstitial("interstitial-ad");
            interstitialAdShowingCount = 0;
            afterSomeWinningInterstitialAdShowingCount = 0;
        }
    }

    public void GoToHelpPageButton()
    {
        SceneManager.LoadScene("HelpScene");
    }

    /// <summary>
    /// Hides the play buttons for the first 2 seconds of the scene, while the opening die lands.
    /// </summary>
    IEnumerator PlayButtonsShowingWaitOnStart()
    {
        PlayButton_Enable_Disable.SetActive(false);
        yield return new WaitForSeconds(2f);
        PlayButton_Enable_Disable.SetActive(true);
    }

    public void OpenRatingsPageStarButton()
    {
        diceVisibilityScript = FindObjectOfType<DiceVisibilityScript>();
        diceVisibilityScript.DiceInvisible();
        Rate_This_App_Page.SetActive(true);
    }

    /// <summary>
    /// Sets the stored counter to 10, so the automatic prompt returns after ten more coin wins,
    /// when the count reaches 20.
    /// </summary>
    public void RateLaterButton()
    {
        Rate_This_App_Page.SetActive(false); 
        diceVisibilityScript.DiceVisible();
        playerWinningCountForShowingRatingsPage = 10;
        PlayerPrefs.SetInt("PlayerWinningCountForShowingRatingsPageKey", playerWinningCountForShowingRatingsPage);
    }


    /// <summary>
    /// Starts the store trip. The flag lets the pause and focus handlers measure how long the
    /// player stays away.
    /// </summary>
    public void RateButton()
    {
        CheckNormalRatingGoToPlayStoreButtonIsClicked = true;
        StartCoroutine(NormalRatingSendToPlayStoreWait());
    }

    /// <summary>
    /// Called after each confirmed coin win while RP is below 100. It raises and stores the win
    /// counter and opens the rating page when the count is 20, 25, 30 or 35. After 35, or once a
    /// rating has added 100 RP, it no longer opens.
    /// </summary>
    private void ShowNormalRatingPageAfterSomeCoinsWinning()
    {
        if (ratingsPageCount < 100)
        {
            playerWinningCountForShowingRatingsPage += 1;
            PlayerPrefs.SetInt("PlayerWinningCountForShowingRatingsPageKey", playerWinningCountForShowingRatingsPage);
            if (playerWinningCountForShowingRatingsPage == 20 || playerWinningCountForShowingRatingsPage == 25 || playerWinningCountForShowingRatingsPage == 30 || playerWinningCountForShowingRatingsPage == 35)
            {
                OpenRatingsPageStarButton();
            }

        }
    }

    /// <summary>
    /// Opens the store after 1.5 seconds, then checks the away time that OnApplicationFocus
    /// recorded. For example, leaving for 20 seconds gives 20, which is at least 15, so the page
    /// closes, 100 RP is added and success is shown. A 10-second visit shows failure and leaves the
    /// page open. Either way the counter and flag reset, and the loading page hides 0.2 seconds
    /// later.
    /// </summary>
    IEnumerator NormalRatingSendToPlayStoreWait()
    {
        Game_Scene_Loading_Page.SetActive(true);
        yield return new WaitForSeconds(1.5f);
        AndroidNativeFunctions.OpenGooglePlay(DiceRollAppPackageId);
        yield return new WaitForSeconds(1.5f);
        if (normalRatingMinimizedSeconds < 15)
        {
            normalRatingMinimizedSeconds = 0;
            CheckNormalRatingGoToPlayStoreButtonIsClicked = false;
            AndroidNativeFunctions.ShowToast("Ratings Failed!");
            diceVisibilityScript.DiceInvisible();
        }
        if (normalRatingMinimizedSeconds >= 15)
        {
            Rate_This_App_Page.SetActive(false);
            IncrementHundredRatingPointsVirtualCurrency();
            normalRatingMinimizedSeconds = 0;
            CheckNormalRatingGoToPlayStoreButtonIsClicked = false;
            AndroidNativeFunctions.ShowToast("Ratings Success!");
            diceVisibilityScript.DiceVisible();
        }
        yield return new WaitForSeconds(0.2f);
        Game_Scene_Loading_Page.SetActive(false);
    }

    /// <summary>
    /// Records when the app went to the background, but only during a rating trip.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        // check if application was minimized while game task was in progress
        if (pauseStatus && CheckNormalRatingGoToPlayStoreButtonIsClicked)
        {
            // if so, remember the time
            normalRatingLastMinimize = System.DateTime.Now;
        }
    }

    /// <summary>
    /// When focus returns during a rating trip, this stores the whole seconds spent away, truncated
    /// by the int cast. NormalRatingSendToPlayStoreWait reads the value.
    /// </summary>
    void OnApplicationFocus(bool hasFocus)
    {
        // check if application was maximized while game task was in progress
        if (hasFocus && CheckNormalRatingGoToPlayStoreButtonIsClicked)
        {
            // calculate period of time while the player was not playing my game
            normalRatingMinimizedSeconds = (int)(System.DateTime.Now - normalRatingLastMinimize).TotalSeconds;
        }
    }

    /// <summary>
    /// Adds 100 RP after a successful rating, which is enough on its own to end the automatic
    /// prompts.
    /// </summary>
    private void IncrementHundredRatingPointsVirtualCurrency()
    {
        var request = new AddUserVirtualCurrencyRequest
        {
            // The name of the virtual currency, which is defined in the title's economy configuration.
            VirtualCurrency = "RP",
            // The amount to increment the user's balance of the specified virtual currency.
            // Virtual Currency Amount cannot be negative.
            Amount = 100
        };
        PlayFabClientAPI.AddUserVirtualCurrency(request, OnIncrementHundredRatingPointsSuccess, OnIncrementHundredRatingPointsFailure);
    }
    void OnIncrementHundredRatingPointsSuccess(ModifyUserVirtualCurrencyResult result)
    {
        // The server balance replaces the local count, so the limit of 100 checked in
        // ShowNormalRatingPageAfterSomeCoinsWinning applies at once.
        ratingsPageCount = result.Balance;

    }

    void OnIncrementHundredRatingPointsFailure(PlayFabError error)
    {
        print(error.Error);
    }
}
