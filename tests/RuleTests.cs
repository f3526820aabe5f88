/*
 * Checks the narrower rules under the jobs: how a round is judged against the last face, and when
 * interstitials and the stamina guard appear. It also covers what the clicky game needs, when
 * rating pages come at start and what they cost, and how missing videos and a waiting offer are
 * handled. Some tests set balances, prefs or a threshold field before the first wait so that the
 * start sees them.
 */
using PlayFab;
using Tapdaq;
using UnityEngine;
using Xunit;

// The rules and error paths that the jobs rest on
public class RuleTests : GameTest
{
    // The first throw lands the two face up
    [Theory]
    [InlineData("HiButton", 1, true)]
    [InlineData("LoButton", 1, true)]
    [InlineData("LoButton", 2, true)]
    [InlineData("LoButton", 4, false)]
    public void RoundComparesWithTheLastFaceAndATieWins(string button, int side, bool won)
    {
        // A tie with the two wins for both buttons, side 2 wins with Lo, and side 4, the six,
        // loses with Lo.
        Play("wait 0.1", "land 1", "wait 3", "DiceController." + button, "land " + side, "wait 3");
        Assert.Equal(won ? 1 : 0, Balance("CO"));
        // A won round costs no stamina; a lost one takes one of the five.
        Assert.Equal(won ? 5 : 4, Balance("ST"));
    }

    [Fact]
    public void InterstitialComesAfterTwoLossesOrALossAfterThreeWins()
    {
        Play("wait 0.1", "land 4", "wait 3", "DiceController.HiButton", "land 2", "wait 3");
        // One loss alone brings no interstitial.
        Assert.DoesNotContain("[ad] ShowInterstitial interstitial-ad", Lines);
        Play("DiceController.LoButton", "land 4", "wait 3");
        // Lo then lands the six for a second loss in a row, and one interstitial follows.
        Assert.Single(Lines, "[ad] ShowInterstitial interstitial-ad");
        Win();
        Win();
        Play("DiceController.HiButton", "land 2", "wait 3");
        // A loss after only two wins adds none.
        Assert.Single(Lines, "[ad] ShowInterstitial interstitial-ad");
        Win();
        Win();
        Win();
        Play("DiceController.HiButton", "land 2", "wait 3");
        // A loss after three wins brings the second one.
        Assert.Equal(2, System.Array.FindAll(Lines, line => line == "[ad] ShowInterstitial interstitial-ad").Length);
    }

    [Fact]
    public void PlayButtonsAreGuardedWithoutStaminas()
    {
        PlayFabClientAPI.VirtualCurrency["ST"] = 1;
        Play("wait 0.1", "land 4", "wait 3", "DiceController.HiButton", "land 2", "wait 3");
        DiceController dice = Find<DiceController>();
        // One lost stamina leaves 0, so the guard covers the play buttons and both are disabled.
        Assert.True(dice.Guard_Play_Button.activeSelf);
        Assert.False(dice.Play_Button_Hi.interactable);
        Assert.False(dice.Play_Button_Lo.interactable);
        Play("DiceController.PlayAdsButton");
        // A stamina video lifts the guard and enables Hi again.
        Assert.False(dice.Guard_Play_Button.activeSelf);
        Assert.True(dice.Play_Button_Hi.interactable);
        PlayFabClientAPI.VirtualCurrency["ST"] = 0;
        Restart();
        // With 0 staminas at start, the guard is up from the beginning, not only after a loss.
        Assert.True(Find<DiceController>().Guard_Play_Button.activeSelf);
    }

    [Fact]
    public void ClickyGameNeedsAClickyPoint()
    {
        Play("wait 0.1", "ClickyGameScript.OpenClickyPageButton", "ClickyGameScript.StartPlayingClickyGameButton");
        ClickyGameScript clicky = Find<ClickyGameScript>();
        // Without a clicky point the page says so, the clicky button and timer stay off, Start
        // stays pressable and CP stays at 0.
        Assert.True(clicky.No_Clicky_Points_Page.activeSelf);
        Assert.False(clicky.Clicky_Button.interactable);
        Assert.False(clicky.Time_Count_Timer.activeSelf);
        Assert.True(clicky.Start_Playing_Clicky_Game_Button.interactable);
        Assert.Equal(0, Balance("CP"));
        Play("ClickyGameScript.BackFromClickyGameOkButton");
        Assert.False(clicky.Clicky_Game_Page.activeSelf);
        // Going back closes the clicky page and brings the Cube-tagged object back.
        Assert.NotNull(GameObject.FindWithTag("Cube"));
    }

    // One rating point comes with each start; the page comes at the marks
    [Theory]
    [InlineData(9, 49, true, false)]
    [InlineData(9, 50, false, true)]
    [InlineData(10, 50, false, false)]
    public void HomeRatingPageComesAtTheMarksIncentivizedWhenCoinsAllow(int ratingPoints, int coins, bool ratePage, bool incentivizedPage)
    {
        PlayFabClientAPI.VirtualCurrency["RP"] = ratingPoints;
        PlayFabClientAPI.VirtualCurrency["CO"] = coins;
        // The threshold is set on the scene object before the first wait, so the start uses 50.
        HomeSceneScript home = Find<HomeSceneScript>();
        home.Show_Incentivize_Rating_Page_When_User_Have_More_Than_That_Coins = 50;
        Play("wait 0.1");
        // Each start adds one point, so 9 becomes 10, which brings a page, and 10 becomes 11,
        // which brings none. With 49 coins the plain rate page comes; with exactly 50 the
        // incentivized one comes.
        Assert.Equal(ratingPoints + 1, Balance("RP"));
        Assert.Equal(ratePage, home.Rate_This_App_Page.activeSelf);
        Assert.Equal(incentivizedPage, home.Incentivize_Rate_This_App_Page.activeSelf);
    }

    [Fact]
    public void HomeRatingLaterCostsFourPointsAndAShortStayAwayFails()
    {
        Play("wait 0.1", "HomeSceneScript.IncentivizeRatingLaterButton");
        HomeSceneScript home = Find<HomeSceneScript>();
        Assert.False(home.Incentivize_Rate_This_App_Page.activeSelf);
        // The start gives 1 point and Later takes 4, leaving -3.
        Assert.Equal(-3, Balance("RP"));
        Play("HomeSceneScript.IncentivizeRatingRateButton", "wait 2", "away 1", "wait 2");
        // A 1-second stay away after Rate fails the incentivized reward.
        Assert.True(home.Failed_To_Get_Incentivize_Rating_Coins_Page.activeSelf);
        Play("HomeSceneScript.OpenRatingsPageStarButton", "HomeSceneScript.RateButton", "wait 2", "away 1", "wait 2");
        Assert.Contains("[toast] Ratings Failed!", Lines);
        Assert.True(home.Rate_This_App_Page.activeSelf);
        // The failed plain rating leaves its page up and changes neither points nor coins.
        Assert.Equal(-3, Balance("RP"));
        Assert.Equal(0, Balance("CO"));
    }

    [Fact]
    public void NoVideoAvailableGivesAToastAndNoStaminas()
    {
        Play("wait 0.1");
        // The loaded videos are cleared after the start, so the stamina button finds none.
        AdManager.LoadedRewardedVideos.Clear();
        Play("DiceController.PlayAdsButton");
        Assert.Contains("[toast] Sorry, No videos available now. Please try again later", Lines);
        // Staminas stay at the initial 5, and no reward page opens.
        Assert.Equal(5, Balance("ST"));
        Assert.False(Find<DiceController>().Got_Stamina_Reward_Page.activeSelf);
    }

    [Fact]
    public void VideoOfferStillWaitingResumesAtStart()
    {
        // A stored Standby is in place before the start reads it.
        PlayerPrefs.SetString("_VideoOffers1Timer", "Standby");
        Play("wait 0.1");
        VideoOffers1Script offer = Find<VideoOffers1Script>();
        Assert.False(offer.Video_Offers_1_Button.interactable);
        // Within 5 s the resumed wait ends, and the timer is Ready again.
        Play("wait 5");
        Assert.True(offer.Video_Offers_1_Button.interactable);
        Assert.Equal("Ready", PlayerPrefs.GetString("_VideoOffers1Timer"));
    }
}
