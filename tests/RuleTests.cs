/*
 * Pins down the edge rules the jobs stand on: what out-of-range, repeated or insufficient input
 * does, which game mode changes a HUD text, how video rewards step down and wait out a cooldown,
 * and which tags and distances let field objects act. The tests use the same scene helpers as the
 * job tests and read PlayerPrefs keys and the log for side effects.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

//Правила, на которых стоят работы
public class RuleTests : SceneTest {

    /// <summary>
    /// Without a star, the mark button only closes the menu and saves no show count.
    /// </summary>
    [Fact]
    public void lowMarkOpensFeedbackAndNoStarOnlyCloses() {
        MarkController mark = get<MarkController>("Mark");
        mark.showMarkMenu();
        mark.clickOnButMark();
        Assert.False(active("subMenuMark"));
        Assert.False(PlayerPrefs.HasKey("Data_RateShowCount"));

        // Three stars (index 2) count as low: the feedback part opens inside the still open mark
        // menu, no store link opens, and the count is still set to 999.
        mark.showMarkMenu();
        mark.clickOnStar(2);
        mark.clickOnButMark();
        Assert.True(active("subMenuMark"));
        Assert.True(active("subMenuCallBack"));
        Assert.False(active("subMenuGive"));
        Assert.DoesNotContain("OpenURL", log.ToString());
        Assert.Equal(999, PlayerPrefs.GetInt("Data_RateShowCount"));

        // Close hides both the menu and its feedback part.
        mark.clickOnButClose();
        Assert.False(active("subMenuMark"));
        Assert.False(active("subMenuCallBack"));
    }

    [Fact]
    public void buffPanelIgnoresOutOfRangeAndClampsFill() {
        // Buffs are numbered 1 to 5: two shown give height 150, 0 and 6 are ignored for showing
        // and hiding, and hiding buff 2 takes 50 off.
        hud.showBuffPanel(2);
        hud.showBuffPanel(5);
        Assert.Equal(150, hud.rectBuffPanel.sizeDelta.y);
        hud.showBuffPanel(0);
        hud.showBuffPanel(6);
        hud.hideBuffPanel(6);
        Assert.Equal(150, hud.rectBuffPanel.sizeDelta.y);
        hud.hideBuffPanel(2);
        Assert.Equal(100, hud.rectBuffPanel.sizeDelta.y);

        // Buff 5 maps to timer index 4, and fill values clamp: 1.7 becomes 1 and -0.3 becomes 0.
        hud.setBuffDuration(5, 1.7f);
        Assert.Equal(1, hud.objBuffPanelElementTimer[4].fillAmount);
        hud.setBuffDuration(5, -0.3f);
        Assert.Equal(0, hud.objBuffPanelElementTimer[4].fillAmount);
    }

    [Fact]
    public void hudRoundTextsFollowGameMode() {
        // In Normal mode the timer text stays empty.
        hud.updateGameTimer(3);
        Assert.Equal("", hud.txtGameTimer.text);

        // Survive shows the round's DNA alone; Scavenger adds a limit, 200 with damage improvement
        // 1, and its timer at 7 s keeps white text.
        PlayerPrefs.SetInt("Data_GotDNAperRound", 120);
        player.setPlayerImprove(GameLogic.IMPROVE_DAMAGE, 1);
        GameLogic.LinkOnObj.GameMode = GameLogic.enumGameMode.Survive;
        hud.updateGameAccumDNA();
        Assert.Equal("120", hud.txtGameAccumDNA.text);
        GameLogic.LinkOnObj.GameMode = GameLogic.enumGameMode.Scavenger;
        hud.updateGameAccumDNA();
        Assert.Equal("120/200", hud.txtGameAccumDNA.text);
        hud.updateGameTimer(7);
        Assert.Equal("7", hud.txtGameTimer.text);
        Assert.Equal(Color.white, hud.txtGameTimer.color);
    }

    [Fact]
    public void roundDNAIsPaidOnceAndSavedOnlyInScavenger() {
        // Outside Scavenger, saving pays nothing, and doubling pays the round's 120 a single time
        // even when pressed twice.
        PlayerPrefs.SetInt("Data_GotDNAperRound", 120);
        hud.butRewardSaveDNA();
        Assert.Equal(0, player.getPlayerMoney());
        hud.butRewardDoubleDNA();
        hud.butRewardDoubleDNA();
        Assert.Equal(120, player.getPlayerMoney());

        // In Scavenger, saving adds the 30 once, 120 to 150, and hides its button.
        GameLogic.LinkOnObj.GameMode = GameLogic.enumGameMode.Scavenger;
        PlayerPrefs.SetInt("Data_GotDNAperRound", 30);
        hud.objScavSaveDNAButton.SetActive(true);
        hud.butRewardSaveDNA();
        hud.butRewardSaveDNA();
        Assert.Equal(150, player.getPlayerMoney());
        Assert.False(hud.objScavSaveDNAButton.activeSelf);
    }

    [Fact]
    public void videoRewardStepsDownAndLVLWaitsForCooldown() {
        // Successive DNA videos pay 1000, then 500, then 150.
        shop.switchKitUp(GameLogic.KIT_CORE);
        foreach (int reward in new int[] { 1000, 500, 150 }) {
            player.setPlayerMoney(0);
            shop.changeKit(GameLogic.KIT_CORE);
            Assert.Contains(">" + reward + "</color> DNA", text("txtButWatchVideo"));
            shop.confirmMenuAccept();
            Assert.Equal(reward, player.getPlayerMoney());
        }

        // An LVL video pays 1 LVL; the next offer reports a wait of 29 or 30 minutes, and
        // accepting it then pays nothing.
        shop.buyImpro(GameLogic.IMPROVE_SPEED);
        shop.confirmMenuAccept();
        Assert.Equal(1, player.getPlayerSpecMoney());
        player.setPlayerSpecMoney(0);
        shop.buyImpro(GameLogic.IMPROVE_SPEED);
        Assert.Matches("not available <color=#009000>(29|30)</color> min", text("txtButWatchVideo"));
        shop.confirmMenuAccept();
        Assert.Equal(0, player.getPlayerSpecMoney());
    }

    [Fact]
    public void exchangeNeverGoesBelowZeroAndAsksForMissingLVL() {
        shop.openExchangeMenu();
        // Zero steps leave Exchange_Point at 0; three LVL-to-DNA steps offer 3000 DNA for 3 LVL.
        shop.exchangeLVLToDNA(0);
        Assert.Equal(0, PlayerPrefs.GetInt("Exchange_Point"));
        shop.exchangeLVLToDNA(1);
        shop.exchangeLVLToDNA(1);
        shop.exchangeLVLToDNA(1);
        Assert.Equal("3000", text("txtExchLVLToDNACount"));
        Assert.Equal("It costs: 3", text("txtExchCosts"));
        Assert.Equal("IconLVL", sprite("imgExchCostsIcon"));

        // With only 2 LVL, accepting opens the shortage window asking for 3 and pays no DNA; with
        // 3 it spends them all and pays 3000.
        player.setPlayerSpecMoney(2);
        shop.exchangeMenuAccept();
        Assert.True(active("subMenuNoMoney"));
        Assert.Equal("3", text("txtNoMoneyNeed"));
        Assert.Equal(0, player.getPlayerMoney());

        player.setPlayerSpecMoney(3);
        shop.exchangeMenuAccept();
        Assert.Equal(0, player.getPlayerSpecMoney());
        Assert.Equal(3000, player.getPlayerMoney());
    }

    [Fact]
    public void kitOwnershipIsKeptPerForm() {
        // Ownership is indexed [form - 1, item - 1]: substrate 2 owned for form 1 is worn when
        // stepped to, but on form 3 the same step only previews SubstrT3_2, locked, and keeps
        // substrate 1.
        player.pBoughtSubstr[0, 1] = true;
        shop.switchKitUp(GameLogic.KIT_SUBSTR);
        Assert.Equal(2, player.pKitSubstr);
        Assert.False(active("objKitLock3"));

        player.pBoughtBodyType[2] = true;
        shop.changeBodyTab(2);
        shop.switchKitUp(GameLogic.KIT_SUBSTR);
        Assert.Equal(1, player.pKitSubstr);
        Assert.True(active("objKitLock3"));
        Assert.Equal("SubstrT3_2", sprite("imgKitItem3"));
    }

    [Fact]
    public void purchaseCounterPicksInterstitialOrRecommendation() {
        // With both purchase counters at 9, the next purchase shows the interstitial, deletes
        // Data_AdsBuyShowCount and opens no recommendation; from 14 the next purchase opens it.
        player.setPlayerSpecMoney(3);
        PlayerPrefs.SetInt("Data_AdsBuyShowCount", 9);
        PlayerPrefs.SetInt("Data_AdsBuyRecomGame", 9);
        shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
        shop.confirmMenuAccept();
        Assert.Contains("ads: interstitial shown", log.ToString());
        Assert.False(PlayerPrefs.HasKey("Data_AdsBuyShowCount"));
        Assert.False(active("subRecommendationGame"));

        PlayerPrefs.SetInt("Data_AdsBuyRecomGame", 14);
        shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
        shop.confirmMenuAccept();
        Assert.True(active("subRecommendationGame"));

        //Реклама отключена покупкой - вместо неё рекомендация
        scene.find("subRecommendationGame").SetActive(false);
        PlayerPrefs.SetInt("Data_NoAds", 315);
        PlayerPrefs.SetInt("Data_AdsBuyShowCount", 9);
        PlayerPrefs.SetInt("Data_AdsBuyRecomGame", 9);
        // With the same counters at 9, the recommendation opens and the log still holds only the
        // earlier interstitial line.
        shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
        shop.confirmMenuAccept();
        Assert.True(active("subRecommendationGame"));
        Assert.Single(Regex.Matches(log.ToString(), "interstitial"));
    }

    [Fact]
    public void playerDiesOnlyOnce() {
        // A second death a second later changes neither the end text nor the countdown, which has
        // run from 10 to 9, and health stays 0.
        player.OnPlayerDeath("first");
        frame(1);
        player.OnPlayerDeath("second");
        Assert.Equal("first", text("objTextGameEnd"));
        Assert.Equal(9, hud.timerToHideRecoverBut, 3);
        Assert.Equal(0, player.getPlayerHealth());
    }

    [Fact]
    public void razorSphereTurnsOnlyIntoTheField() {
        // Near the corner (29.5, 19.5), every one of 50 new directions must keep a 2-unit step
        // inside x -30..30 and y -20..20.
        KillerPartLogic sphere = get<KillerPartLogic>("KillerPart");
        sphere.transform.localPosition = new Vector3(29.5f, 19.5f, 0);
        for (int i = 0; i < 50; i++) {
            sphere.changeDirection();
            Assert.InRange(29.5f + sphere.direction.x * 2, -30, 30);
            Assert.InRange(19.5f + sphere.direction.y * 2, -20, 20);
        }
    }

    [Fact]
    public void enemiesFarFromPlayerAreSpared() {
        // At x 9.5 the enemy is spared by both the sphere and the black hole; at 8.5 only the
        // sphere kills it.
        scene.find("Enemy").transform.position = new Vector3(9.5f, 0, 0);
        touch("KillerPart", "EnemyBody");
        touch("BlackHole", "EnemyBody");
        Assert.True(active("Enemy"));

        scene.find("Enemy").transform.position = new Vector3(8.5f, 0, 0);
        touch("BlackHole", "EnemyBody");
        Assert.True(active("Enemy"));
        touch("KillerPart", "EnemyBody");
        Assert.False(active("Enemy"));
    }

    [Fact]
    public void fieldObjectsMoveOnlyOffListedTags() {
        // The black hole ignores Let1 and the buff rock ignores the player, so both keep their
        // start points; the rock moves after touching Let1, and the hole after touching the rock.
        touch("BlackHole", "Let1");
        touch("BuffRock", "PlayerBody");
        Assert.Equal(new Vector3(15, -10, 0), position("BlackHole"));
        Assert.Equal(new Vector3(-15, -10, 0), position("BuffRock"));

        touch("BuffRock", "Let1");
        touch("BlackHole", "BuffRock");
        Assert.NotEqual(new Vector3(-15, -10, 0), position("BuffRock"));
        Assert.NotEqual(new Vector3(15, -10, 0), position("BlackHole"));
    }
}
