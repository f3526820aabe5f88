/*
 * Drives each player-facing job of the game through typed commands, then checks scene objects, the
 * server's balances, PlayerPrefs and the printed screen lines. Each test gets a fresh scene from
 * GameTest and feeds Play a script of button names, "land" side indices, "wait" seconds, "away"
 * seconds and key presses, in the order a player would act. A leading "wait 0.1" lets the start's
 * work run before anything is checked. Balances, prefs or fields the start must read are set
 * before that wait. One test swaps the HTTP proxy for a local listener to count and shape the
 * game's connection checks.
 */
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PlayFab;
using Tapdaq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// One test for each job of the game, typed as a player would
public class JobTests : GameTest
{
    [Fact]
    public void HomeStartShowsTheServersBalancesBehindALoadingPage()
    {
        // The balances change after the constructor built the scene but before any time passes, so
        // the labels show these values rather than the initial deposits.
        PlayFabClientAPI.VirtualCurrency["CO"] = 12;
        PlayFabClientAPI.VirtualCurrency["ST"] = 3;
        PlayFabClientAPI.VirtualCurrency["CP"] = 2;
        Play("wait 0.1");
        HomeSceneScript home = Find<HomeSceneScript>();
        // The name label holds the id stored under SavePlayfabId, so the start has saved it within
        // 0.1 s.
        Assert.Equal(PlayerPrefs.GetString("SavePlayfabId"), home.nameTextValue.text);
        Assert.Equal("12", home.coinsTextValue.text);
        Assert.Equal("3", home.staminasTextValue.text);
        Assert.Equal("2", home.clickyPointsTextValue.text);
        // At 0.1 s the loading page still covers the home scene, and by 0.6 s in total it is gone.
        Assert.True(home.Home_Scene_Loading_Page.activeSelf);
        Play("wait 0.5");
        Assert.False(home.Home_Scene_Loading_Page.activeSelf);
    }

    [Fact]
    public void PrivacyPolicyIsShownUntilAccepted()
    {
        Play("wait 0.1");
        HomeSceneScript home = Find<HomeSceneScript>();
        Assert.True(home.Privacy_Policy_Page.activeSelf);
        // View prints the policy link and Decline asks the application to quit; Accept then closes
        // the page.
        Play("HomeSceneScript.ViewPrivacyPolicyButton", "HomeSceneScript.DeclinePrivacyPolicyPageButton", "HomeSceneScript.AcceptPrivacyPolicyPageButton");
        Assert.Contains("[url] " + home.HiLoDicePrivacyPolicyLink, Lines);
        Assert.Contains("[quit]", Lines);
        Assert.False(home.Privacy_Policy_Page.activeSelf);
        // Restart keeps PlayerPrefs, so the page staying hidden shows the acceptance outlives a
        // scene rebuild.
        Restart();
        Assert.False(Find<HomeSceneScript>().Privacy_Policy_Page.activeSelf);
    }

    [Fact]
    public void UpdatePageComesWhenTheVersionIsNotTheLatest()
    {
        // An older version set before the first wait makes the start show the update page, and the
        // Update button opens the store listing.
        Application.version = "0.9";
        Play("wait 0.1", "HomeSceneScript.UpdateButton");
        Assert.True(Find<HomeSceneScript>().Update_Now_Page.activeSelf);
        Assert.Contains("[store] com.example.hilodice", Lines);
    }

    [Fact]
    public void HomeRatingGivesPointsAndCoinsAfter15SecondsAway()
    {
        Play("wait 0.1");
        HomeSceneScript home = Find<HomeSceneScript>();
        // One rating point is credited at start; the rating below raises it by 100, from 1 to 101,
        // and pays 50 coins from 0.
        Assert.Equal(1, Balance("RP"));
        Assert.True(home.Incentivize_Rate_This_App_Page.activeSelf);
        // Rate opens the store, then the player stays away 15 seconds before returning; the rule
        // tests show that a 1-second stay away fails.
        Play("HomeSceneScript.IncentivizeRatingRateButton", "wait 2", "away 15", "wait 2");
        Assert.Contains("[store] com.example.hilodice", Lines);
        Assert.Equal(101, Balance("RP"));
        Assert.Equal(50, Balance("CO"));
        Assert.Equal("50", home.coinsTextValue.text);
        Assert.False(home.Incentivize_Rate_This_App_Page.activeSelf);
    }

    [Fact]
    public void ContactUsWritesAnEmailWithThePlayersId()
    {
        Play("wait 0.1", "HomeSceneScript.ContactUsButton");
        // The mail line must start with the support address and greeting, and must carry the
        // player's saved id in its body.
        Assert.Contains(Lines, line => line.StartsWith("[email] support@mail.example: : Dear Sir,") && line.Contains("My User Id is : " + PlayerPrefs.GetString("SavePlayfabId")));
    }

    [Fact]
    public void ScenesAreLoadedByTheirButtons()
    {
        // Help, Payout and Game load on their own step, but going back home does not load the home
        // scene on the same step.
        Play("wait 0.1", "HomeSceneScript.GoToHelpSceneButton", "HomeSceneScript.GoToPayoutSceneButton", "HomeSceneScript.GoToGameSceneButton", "DiceController.GoBackToHomeSceneButton");
        Assert.Contains("[scene] HelpScene", Lines);
        Assert.Contains("[scene] PayoutScene", Lines);
        Assert.Contains("[scene] GameScene", Lines);
        Assert.DoesNotContain("[scene] HomeScene", Lines);
        // Only after 0.1 s do both the interstitial and the home scene load appear.
        Play("wait 0.1");
        Assert.Contains("[ad] ShowInterstitial interstitial-ad", Lines);
        Assert.Contains("[scene] HomeScene", Lines);
    }

    [Fact]
    public void LogoutClearsTheSavedLoginOrCancels()
    {
        Play("wait 0.1", "HomeSceneScript.LogoutButton");
        HomeSceneScript home = Find<HomeSceneScript>();
        Assert.True(home.Logout_Page.activeSelf);
        // Cancel only closes the page; no scene is loaded.
        Play("HomeSceneScript.CancelUserLogoutButton");
        Assert.False(home.Logout_Page.activeSelf);
        Assert.DoesNotContain("[scene] AuthenticationScene", Lines);
        Play("HomeSceneScript.LogoutButton", "HomeSceneScript.ProceedUserLogoutButton");
        // GetString returns the default only for a missing key, so an empty string here shows the
        // id was overwritten with an empty value, not deleted.
        Assert.Equal(string.Empty, PlayerPrefs.GetString("SavePlayfabId", "kept"));
        Assert.Contains("[scene] AuthenticationScene", Lines);
    }

    [Fact]
    public void HiLoRoundWinsACoinOrLosesAStamina()
    {
        // The first throw, before any play button, only sets the face to compare with; Hi then
        // lands the six and wins one coin from 0.
        Play("wait 0.1", "land 2", "wait 3", "DiceController.HiButton", "land 4", "wait 3");
        DiceController dice = Find<DiceController>();
        Assert.Equal(1, Balance("CO"));
        Assert.Equal("1", dice.coinCountText.text);
        Assert.True(dice.Win_Show_Text_Background.activeSelf);
        // Hi after a six loses when a lower face lands, costing one of the five starting staminas.
        // The lose popup and a vibration of 40 are checked after 3.5 s.
        Play("DiceController.HiButton", "land 2", "wait 3.5");
        Assert.Equal(4, Balance("ST"));
        Assert.Equal("4", dice.staminaCountText.text);
        Assert.True(dice.Round_Lose_Popup_Board.activeSelf);
        Assert.Contains("[vibrate] 40", Lines);
    }

    [Fact]
    public void FiveWinsInARowGiveAClickyPoint()
    {
        // The setup throw lands the six, so each Win after it is a streak step.
        Play("wait 0.1", "land 4", "wait 3");
        DiceController dice = Find<DiceController>();
        Win();
        Win();
        Win();
        Win();
        // The loss resets the streak: the four wins before it give no point, and one win after it
        // still leaves CP at 0.
        Play("DiceController.HiButton", "land 2", "wait 3");
        Win();
        Assert.Equal(0, Balance("CP"));
        Win();
        Win();
        Win();
        Win();
        // The fifth consecutive win after the loss pays one clicky point and lights the fifth dot,
        // with confetti and the celebration sound.
        Assert.Equal(1, Balance("CP"));
        Assert.True(dice.Indicator_Dot_Image_5.activeSelf);
        Assert.Contains("[particles] ExplodeConfettiParticlesOnFlamePointWinnnng", Lines);
        Assert.Contains("[sound] Celebration_Sound", Lines);
        // After 2 s the dots are cleared and the label shows the new point.
        Play("wait 2");
        Assert.False(dice.Indicator_Dot_Image_1.activeSelf);
        Assert.Equal("1", dice.clickyPointCountText.text);
    }

    [Fact]
    public void StatisticsAreCountedKeptAndDeleted()
    {
        Play("wait 0.1", "land 4", "wait 3");
        Win();
        Play("DiceController.HiButton", "land 2", "wait 3");
        Restart();
        DiceController dice = Find<DiceController>();
        // Two rounds were played after the setup throw, one won and one lost, and the counts
        // survive Restart.
        Assert.Equal(new[] { "2", "1", "1" }, new[] { dice.totalPlayedCountText.text, dice.totalWinCountText.text, dice.totalLoseCountText.text });
        Play("DiceController.DeleteStatisticsButton", "wait 0.1");
        Assert.Equal(new[] { "0", "0", "0" }, new[] { dice.totalPlayedCountText.text, dice.totalWinCountText.text, dice.totalLoseCountText.text });
        // The default -1 tells a stored zero from a missing key: deleting writes zeros rather than
        // removing the count.
        Assert.Equal(0, PlayerPrefs.GetInt("TotalPlayedCountSave", -1));
    }

    [Fact]
    public void StaminaVideoGivesFiveStaminasToClaim()
    {
        Play("wait 0.1", "DiceController.OpenStaminaRewardPageButton", "DiceController.PlayAdsButton");
        DiceController dice = Find<DiceController>();
        // The server balance goes from 5 to 10 right after the video button, before anything is
        // claimed.
        Assert.Equal(10, Balance("ST"));
        Assert.True(dice.Got_Stamina_Reward_Page.activeSelf);
        // Claim stays disabled for about 3 s, and claiming only brings the label up to the balance
        // already credited.
        Assert.False(dice.ClaimStaminasButton.interactable);
        Play("wait 3.2", "DiceController.ClaimStaminaButton");
        Assert.Equal("10", dice.staminaCountText.text);
        Assert.Contains("[toast] successfylly credited 5 hearts", Lines);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(100, false)]
    public void ClickyGamePaysItsClicksOnceAsCoins(int coins, bool showingAdsPage)
    {
        PlayFabClientAPI.VirtualCurrency["CP"] = 1;
        PlayFabClientAPI.VirtualCurrency["CO"] = coins;
        // Starting spends the single clicky point, so CP drops to 0 and the clicky button is
        // enabled.
        Play("wait 0.1", "ClickyGameScript.OpenClickyPageButton", "ClickyGameScript.StartPlayingClickyGameButton");
        ClickyGameScript clicky = Find<ClickyGameScript>();
        Assert.Equal(0, Balance("CP"));
        Assert.True(clicky.Clicky_Button.interactable);
        Play("ClickyGameScript.ClickyButton", "ClickyGameScript.ClickyButton", "ClickyGameScript.ClickyButton", "wait 2.5");
        // Three clicks become three coins on the server within 2.5 s, before the claim button is
        // pressed.
        Assert.Equal(coins + 3, Balance("CO"));
        Assert.Equal("3", clicky.clickyGameCollectableCoinText.text);
        // The ads page appears with 0 starting coins and not with 100.
        Assert.Equal(showingAdsPage, clicky.Showing_Ads_Page.activeSelf);
        Play("wait 3", "ClickyGameScript.ClickyGameCoinClaimButton", "wait 1");
        // The claim adds nothing more on the server; it updates the dice scene's coin label and
        // hides the coin image. Exactly one interstitial is printed in the whole run.
        Assert.Equal(coins + 3, Balance("CO"));
        Assert.Equal((coins + 3).ToString(), Find<DiceController>().coinCountText.text);
        Assert.False(clicky.Clicky_Game_Collectable_Coin_Image.activeSelf);
        Assert.Single(Lines, "[ad] ShowInterstitial interstitial-ad");
    }

    [Fact]
    public void GameRatingPageComesAfterTwentyWins()
    {
        PlayerPrefs.SetInt("PlayerWinningCountForShowingRatingsPageKey", 19);
        Play("wait 0.1", "land 4", "wait 3");
        Win();
        DiceController dice = Find<DiceController>();
        Assert.True(dice.Rate_This_App_Page.activeSelf);
        Play("DiceController.RateLaterButton");
        Assert.False(dice.Rate_This_App_Page.activeSelf);
        Assert.Equal(10, PlayerPrefs.GetInt("PlayerWinningCountForShowingRatingsPageKey"));
        Play("DiceController.OpenRatingsPageStarButton", "DiceController.RateButton", "wait 3.5");
        Assert.Contains("[store] com.example.hilodice", Lines);
        Assert.Contains("[toast] Ratings Failed!", Lines);
        Assert.Equal(1, Balance("RP"));
    }

    [Fact]
    public void EscapeOpensTheExitPageOverTheDice()
    {
        Play("wait 0.1", "key Escape");
        DiceController dice = Find<DiceController>();
        Assert.True(dice.Exit_Game_Page.activeSelf);
        Assert.Null(GameObject.FindWithTag("Cube"));
        Play("DiceController.CloseGameQuitPageButton");
        Assert.False(dice.Exit_Game_Page.activeSelf);
        Assert.NotNull(GameObject.FindWithTag("Cube"));
        Play("key Escape", "DiceController.QuitGameButton");
        Assert.Contains("[quit]", Lines);
    }

    // The connection check's address is reached through the proxy setting, at a server on this machine
    [Theory]
    [InlineData(6000, 1, false)]
    [InlineData(4000, 2, true)]
    public void ConnectionCheckLoadsNoConnectionSceneAfterTwoShortAnswers(int answerBytes, int requests, bool noConnection)
    {
        // Port 0 lets the system pick a free port, read back from LocalEndpoint below.
        TcpListener server = new TcpListener(IPAddress.Loopback, 0);
        server.Start();
        // Incremented on the listener's thread with Interlocked and read by the test thread after
        // the server stops.
        int asked = 0;
        Task.Run(() =>
        {
            try
            {
                while (true)
                {
                    using (TcpClient client = server.AcceptTcpClient())
                    {
                        NetworkStream stream = client.GetStream();
                        System.IO.StreamReader request = new System.IO.StreamReader(stream);
                        // Reads header lines until the blank line that ends them, or until the
                        // stream ends, when ReadLine gives null and the comparison is false.
                        while (request.ReadLine()?.Length > 0)
                        {
                        }
                        Interlocked.Increment(ref asked);
                        // Each answer declares a Content-Length of answerBytes and closes the
                        // connection, so each check the game makes arrives as a new accepted
                        // client.
                        stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + answerBytes + "\r\nConnection: close\r\n\r\n"));
                        stream.Write(new byte[answerBytes]);
                    }
                }
            }
            catch (SocketException)
            {
            }
        });
        // The default proxy is swapped so the game's HTTP requests reach the local listener; the
        // finally block restores it and stops the server even if Play throws.
        IWebProxy setting = HttpClient.DefaultProxy;
        HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + ((IPEndPoint)server.LocalEndpoint).Port);
        try
        {
            Play("wait 0.1");
        }
        finally
        {
            HttpClient.DefaultProxy = setting;
            server.Stop();
        }
        // A 6000-byte answer passes on the first request. A 4000-byte answer is asked again and,
        // short a second time, sends the game to the no-connection scene.
        Assert.Equal(requests, asked);
        Assert.Equal(noConnection, Lines.Contains("[scene] NoConnectionScene"));
    }

    [Theory]
    [InlineData(1)]
    [InlineData(2)]
    public void VideoOfferGivesCoinsThenWaits(int offer)
    {
        // The button name is built from the offer number; for offer 2 it is
        // VideoOffers2Script.VideoOffers2Button.
        Play("wait 0.1", "VideoOffers" + offer + "Script.VideoOffers" + offer + "Button");
        Button offerButton = offer == 1 ? Find<VideoOffers1Script>().Video_Offers_1_Button : Find<VideoOffers2Script>().Video_Offers_2_Button;
        int coins = offer == 1 ? Find<VideoOffers1Script>().videoOffers1Coins : Find<VideoOffers2Script>().videoOffers2Coins;
        // Coins start at 0, so the balance equals the offer's coin field.
        Assert.Equal(coins, Balance("CO"));
        Assert.Equal(coins.ToString(), Find<DiceController>().coinCountText.text);
        Assert.Contains("[sound] Coin_Win_Sound", Lines);
        // The timer is stored as Standby with the button disabled, and after 10 s it is Ready and
        // enabled again.
        Assert.Equal("Standby", PlayerPrefs.GetString("_VideoOffers" + offer + "Timer"));
        Assert.False(offerButton.interactable);
        Play("wait 10");
        Assert.Equal("Ready", PlayerPrefs.GetString("_VideoOffers" + offer + "Timer"));
        Assert.True(offerButton.interactable);
    }

    [Fact]
    public void BonusPageComesAfterEnoughRounds()
    {
        // The setup throw lands the six, so each Win below counts as a round.
        Play("wait 0.1", "land 4", "wait 3");
        BonusPageScript bonus = Find<BonusPageScript>();
        Win();
        Win();
        Assert.False(bonus.Bonus_Page.activeSelf);
        Win();
        // The third won round brings the bonus page; two are not enough.
        Assert.True(bonus.Bonus_Page.activeSelf);
        Play("BonusPageScript.BonusRewardedVideoAdButton");
        // Here, pressing the bonus video button leads to the failed-steps page.
        Assert.True(bonus.Failed_To_Complete_Bonus_Steps_Page.activeSelf);
        Play("BonusPageScript.CloseBonusPageButton");
        // After closing, a further win neither brings the page back nor shows the failed page.
        Win();
        Assert.False(bonus.Bonus_Page.activeSelf);
        Assert.False(bonus.Failed_To_Complete_Bonus_Steps_Page.activeSelf);
        // The player leaves the video before its end
        bonus.isBonusRewardedVideoAdButtonClicked = true;
        // With the bonus button's flag set just above, an invalid reward raised through the ad
        // callbacks shows the failed-steps page again.
        TDCallbacks.RewardVideoValidated(new TDVideoReward { RewardValid = false });
        Assert.True(bonus.Failed_To_Complete_Bonus_Steps_Page.activeSelf);
    }
}
