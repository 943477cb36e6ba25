/*
 * Runs the game's scripts against a built scene of named objects, one short scenario per job. A
 * test calls a controller method, makes two objects touch, or advances time by a frame of the
 * given seconds, then checks sprite names, texts, active flags, positions, player values and
 * PlayerPrefs keys. Effects with nothing on screen, such as sounds, opened links and ads, are
 * checked in the log, which holds the lines the stubs print. The ad stub counts a rewarded video
 * as watched at once, so reward paths finish inside one call.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

//По одному короткому тесту на каждую работу скриптов игры
public class JobTests : SceneTest {

    /// <summary>
    /// Deactivating the quest text turns its object inactive.
    /// </summary>
    [Fact]
    public void questTextDeactivateHidesIt() {
        get<QuestTextController>("QuestText").deactivate();
        Assert.False(active("QuestText"));
    }

    /// <summary>
    /// A fresh rating menu shows the first star dark and keeps the OK button disabled until a star
    /// is chosen.
    /// </summary>
    [Fact]
    public void ratingHighMarkOpensStorePage() {
        MarkController mark = get<MarkController>("Mark");
        mark.showMarkMenu();
        Assert.True(active("subMenuMark"));
        Assert.Equal("StarDark", sprite("objStar1"));
        Assert.False(get<Button>("objButOk").interactable);

        // Star index 3 is zero-based: it lights stars 1 to 4, leaves star 5 dark and enables OK.
        mark.clickOnStar(3);
        Assert.Equal("StarLit", sprite("objStar4"));
        Assert.Equal("StarDark", sprite("objStar5"));
        Assert.True(get<Button>("objButOk").interactable);

        // Four stars count as a high mark: the store page opens, Data_RateShowCount is set to 999
        // and the menu closes.
        mark.clickOnButMark();
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.monsters", log.ToString());
        Assert.Equal(999, PlayerPrefs.GetInt("Data_RateShowCount"));
        Assert.False(active("subMenuMark"));
    }

    [Fact]
    public void waveFormTakesAnimationFrame() {
        // Frame 1 gives the limb and core sprites whose names end in _2, while EnemySubstr3 stays
        // without a sprite.
        scene.find("Enemy").SendMessage("ChangeAnimationSprite", 1);
        Assert.Equal("AnimForeLimb2_2", sprite("EnemySubstr2"));
        Assert.Equal("AnimHindLimb2_2", sprite("EnemySubstr5"));
        Assert.Equal("AnimCore3_2", sprite("EnemyCore1"));
        Assert.Null(get<SpriteRenderer>("EnemySubstr3").sprite);

        //Игрок первой формы не анимируется
        scene.find("Player").SendMessage("ChangeAnimationSprite", 1);
        Assert.Equal("SubstrT1_1", sprite("PlayerSubstr1"));
    }

    [Fact]
    public void fieldObjectsMoveAndBlackHoleCatches() {
        // Let1 starts at (-10, 8, 0); touching Let2 sends it to a new spot inside x -30..30 and y
        // -20..20.
        touch("Let1", "Let2");
        Vector3 moved = position("Let1");
        Assert.NotEqual(new Vector3(-10, 8, 0), moved);
        Assert.InRange(moved.x, -30, 30);
        Assert.InRange(moved.y, -20, 20);

        // A black hole catching the player plays the kill sound, reparents the player's body under
        // the hole and raises plInBlackHole.
        touch("BlackHole", "PlayerBody");
        Assert.Contains("sound: WormKill", log.ToString());
        Assert.Same(scene.find("BlackHole").transform, player.bodyTransform.parent);
        Assert.True(GameLogic.LinkOnObj.plInBlackHole);

        // The same hole deactivates an enemy it touches.
        touch("BlackHole", "EnemyBody");
        Assert.False(active("Enemy"));
    }

    [Fact]
    public void razorSphereMovesTurnsAndKills() {
        // Starting at x 10, a 0.1 s frame must move the sphere 0.5 units along its direction, a
        // speed of 5 units per second.
        KillerPartLogic sphere = get<KillerPartLogic>("KillerPart");
        Vector2 direction = sphere.direction;
        frame(0.1f);
        Assert.Equal(10 + direction.x * 0.5f, position("KillerPart").x, 3);

        // Hitting the level border gives the sphere a new direction.
        touch("KillerPart", "LevelBorder");
        Assert.NotEqual(direction, sphere.direction);

        // Killing the player shows the death text and the recover button, and starts a 10 s
        // countdown that will hide that button.
        touch("KillerPart", "PlayerBody");
        Assert.Equal("Razor sphere has killed you!", text("objTextGameEnd"));
        Assert.True(active("objTextGameEnd"));
        Assert.True(active("objRecoverButton"));
        Assert.Equal(10, hud.timerToHideRecoverBut);

        // The sphere also deactivates an enemy it hits.
        touch("KillerPart", "EnemyBody");
        Assert.False(active("Enemy"));
    }

    /// <summary>
    /// All three end-round buttons get 3 s; after 0.5 s the 2.5 s left reads as 2, so the seconds
    /// are cut down, not rounded up.
    /// </summary>
    [Fact]
    public void endGameCountdownsShowSecondsAndHide() {
        hud.objRecoverButton.SetActive(true);
        hud.objDoubleDNAButton.SetActive(true);
        hud.objScavSaveDNAButton.SetActive(true);
        hud.timerToHideRecoverBut = 3;
        hud.timerToHideDoubleDNABut = 3;
        hud.timerToHideScavSaveBut = 3;

        frame(0.5f);
        Assert.Contains("2 sec left", text("txtButRecover"));
        Assert.Equal("2 sec left", text("txtButDoubleDNA"));
        Assert.Equal("2 sec left", text("txtButSaveDNA"));
        Assert.True(active("objRecoverButton"));

        // After 3 s more the timers are below zero; the check follows one further 0.1 s frame, by
        // which all three buttons are hidden.
        frame(3);
        frame(0.1f);
        Assert.False(active("objRecoverButton"));
        Assert.False(active("objDoubleDNAButton"));
        Assert.False(active("objScavSaveDNAButton"));
    }

    [Fact]
    public void hudShowsPlayerValues() {
        // Form 2 shows the Abil2 ability icon.
        player.pKitBodyType = 2;
        hud.showBuffPanel(3);
        hud.updateAbilButton();
        Assert.Equal("Abil2", sprite("imgBtnTemp"));
        Assert.False(active("objBuffPanelElement3"));

        // Health 25 puts the player bar's offsetMax.x at -75; the enemy bar gets offsetMax.x 0 and
        // its offsetMin.x reset to 0 while y keeps 2.
        player.setPlayerHealth(25);
        hud.updateHealthBar();
        Assert.Equal(-75, hud.trsHPBarUnderPlayer.offsetMax.x);
        EnemyController enemy = get<EnemyController>("Enemy");
        enemy.trsHealthBar.offsetMin = new Vector2(7, 2);
        hud.updateHealthBar(enemy);
        Assert.Equal(0, enemy.trsHealthBar.offsetMax.x);
        Assert.Equal(new Vector2(0, 2), enemy.trsHealthBar.offsetMin);

        // The share passed for a buff goes straight into its timer image fill, 0.4 here.
        hud.showBuffPanel(1);
        hud.setBuffDuration(1, 0.4f);
        Assert.Equal(100, hud.rectBuffPanel.sizeDelta.y);
        Assert.Equal(0.4f, get<Image>("objBuffPanelElementTimer1").fillAmount);

        // In Survive mode the timer panel shows the seconds as text, and at 4 s the text is tinted
        // with red 0.81.
        GameLogic.LinkOnObj.GameMode = GameLogic.enumGameMode.Survive;
        hud.statusGameTimerPanel(true);
        hud.updateGameTimer(4);
        Assert.True(active("objPanelGameTimer"));
        Assert.Equal("4", text("txtGameTimer"));
        Assert.Equal(0.81f, get<Text>("txtGameTimer").color.r);

        // In Normal mode the accumulated DNA text is the player's money.
        GameLogic.LinkOnObj.GameMode = GameLogic.enumGameMode.Normal;
        player.setPlayerMoney(321);
        hud.updateGameAccumDNA();
        Assert.Equal("321", text("txtGameAccumDNA"));

        // The round's DNA is shown with a plus sign and its panel opens.
        hud.showEndRoundGotDNA(42);
        Assert.Equal("+42", text("txtGotDNACount"));
        Assert.True(active("objPanelGotDNA"));
    }

    [Fact]
    public void endGameAdsRecoverAndDoubleDNA() {
        // The player is first caught by the black hole and then killed, so recovery must undo
        // both.
        touch("BlackHole", "PlayerBody");
        touch("KillerPart", "PlayerBody");
        Assert.NotEqual(GameLogic.INTERFACE_GAME, GameLogic.LinkOnObj.getGameStatus());

        // Recovery returns to the game interface with full health, puts the body back under the
        // player, clears plInBlackHole and hides the end screen.
        hud.butRewardContinueGame();
        Assert.Equal(GameLogic.INTERFACE_GAME, GameLogic.LinkOnObj.getGameStatus());
        Assert.Equal(player.getPlayerMaxHealth(), player.getPlayerHealth());
        Assert.Same(player.playerTransform, player.bodyTransform.parent);
        Assert.False(GameLogic.LinkOnObj.plInBlackHole);
        Assert.False(active("objRecoverButton"));
        Assert.False(active("objTextGameEnd"));

        // Doubling pays the round's 120 again on top of 100 money, giving 220, shows +120 and
        // hides its button.
        player.setPlayerMoney(100);
        PlayerPrefs.SetInt("Data_GotDNAperRound", 120);
        hud.objDoubleDNAButton.SetActive(true);
        hud.butRewardDoubleDNA();
        Assert.Equal(220, player.getPlayerMoney());
        Assert.Equal("+120", text("txtGotDNACount"));
        Assert.False(active("objDoubleDNAButton"));
    }

    [Fact]
    public void skinsDressEveryMonster() {
        // Arguments are form, body view, substrate and core: (2, 3, 2, 3) gives Body2_3,
        // SubstrT2_2 and SubstrB2_2 for the top and bottom slots, and Core2_3; substrates 1 and 2
        // mirror each other on x.
        SkinController skin = SkinController.Link;
        skin.changeSkin(scene.find("Player"), 2, 3, 2, 3);
        Assert.Equal("Body2_3", sprite("PlayerBodySprite"));
        Assert.Equal("SubstrT2_2", sprite("PlayerSubstr2"));
        Assert.Equal("SubstrB2_2", sprite("PlayerSubstr6"));
        Assert.Equal(new Vector3(-0.35f, 0.31f, -0.2f), get<Transform>("PlayerSubstr1").localPosition);
        Assert.Equal(new Vector3(0.35f, 0.31f, -0.2f), get<Transform>("PlayerSubstr2").localPosition);
        //Двойное ядро: оба ядра на месте и уменьшены
        Assert.Equal("Core2_3", sprite("PlayerCore2"));
        Assert.Equal(new Vector3(0.4f, 0.4f, 0.4f), get<Transform>("PlayerCore2").localScale);

        //Враг надел свой комплект на старте; одно ядро, второе скрыто
        Assert.Equal("Body3_2", sprite("EnemyBodySprite"));
        Assert.Equal(new Vector3(0, 0, 0), get<Transform>("EnemyCore2").localScale);
        //Форма 0 оставляет форму, субстраты и ядра как есть
        string enemySubstr = sprite("EnemySubstr1"), enemyCore = sprite("EnemyCore1");
        skin.changeSkin(scene.find("Enemy"), 0, 0, 1, 1);
        Assert.Equal(enemySubstr, sprite("EnemySubstr1"));
        Assert.Equal(enemyCore, sprite("EnemyCore1"));

        // A core number of 9 still ends in one of Core1_1 to Core1_3.
        skin.changeSkin(scene.find("MenuMonster"), 1, 2, 1, 9);
        Assert.Equal("Body1_2", sprite("MenuMonsterBodySprite"));
        Assert.Matches("^Core1_[123]$", sprite("MenuMonsterCore1"));

        // Skinning an object that is not a monster leaves the menu monster as it was.
        skin.changeSkin(scene.find("Let1"), 3, 1, 1, 1);
        Assert.Equal("Body1_2", sprite("MenuMonsterBodySprite"));
    }

    [Fact]
    public void shopScreenShowsSavedPlayer() {
        // Player data is saved, a nickname is stored, and the scene is rebuilt so the shop reads
        // them back.
        player.setPlayerMoney(1500);
        player.setPlayerSpecMoney(4);
        player.setPlayerImprove(GameLogic.IMPROVE_SPEED, 2);
        player.pBoughtBodyType[2] = true;
        player.pKitBodyType = 3;
        player.pKitCore = 2;
        player.pBoughtCore[2, 1] = true;
        player.savePlayerData();
        PlayerPrefs.SetString("Data_NickName", "Gloom");
        scene = GameScene.build();

        Assert.Equal("3", text("txtPlayerLevel"));
        Assert.Equal("1500", text("txtPlayerMoney2"));
        Assert.Equal("4", text("txtPlayerSpecMoney1"));
        // Improvement levels show one above their stored value: speed 2 gives 3, untouched damage
        // gives 1.
        Assert.Equal("3", text("txtImproSpeed"));
        Assert.Equal("1", text("txtImproDamage"));
        Assert.Equal("ButActivePlus", sprite("imgButHealth"));
        // Tabs show form 1 owned but not worn, form 2 not bought and form 3 worn.
        Assert.Equal("Tab1InActive", sprite("Tab1"));
        Assert.Equal("Tab2Locked", sprite("Tab2"));
        Assert.Equal("Tab3Active", sprite("Tab3"));
        Assert.Equal("BackFirstAndThird", sprite("imgBackground"));
        // pBoughtCore[2, 1] owns core 2 of form 3, so its lock is hidden and the player wears
        // Core3_2.
        Assert.Equal("Core3_2", sprite("imgKitItem4"));
        Assert.False(active("objKitLock4"));
        Assert.Equal("Core3_2", sprite("PlayerCore1"));
        Assert.Equal("Body3_1", sprite("MenuMonsterBodySprite"));
        Assert.Equal("Gloom", text("txtNickName"));
    }

    [Fact]
    public void improvementCostsOneLVL() {
        // One LVL buys an improvement: confirm shows cost 1; accepting spends it, raises the
        // health improvement to 1 and saves it as Data_Improve2.
        player.setPlayerSpecMoney(1);
        shop.buyImpro(GameLogic.IMPROVE_HEALTH);
        Assert.True(active("subConfirmMenuBuy"));
        Assert.Equal("1", text("subConfirmCost"));

        shop.confirmMenuAccept();
        Assert.Equal(0, player.getPlayerSpecMoney());
        Assert.Equal(1, player.getPlayerImprove(GameLogic.IMPROVE_HEALTH));
        Assert.Equal(1, PlayerPrefs.GetInt("Data_Improve2"));
        Assert.False(active("subConfirmMenuBuy"));

        //Без LVL - предложение получить LVL
        shop.buyImpro(GameLogic.IMPROVE_DAMAGE);
        Assert.True(active("subMenuNoMoney"));
        Assert.Equal("IconLVL", sprite("imgNoMoneyImg"));
        Assert.Contains("LVL", text("txtButWatchVideo"));
        shop.confirmMenuCancel();
        Assert.False(active("subMenuNoMoney"));
    }

    [Fact]
    public void kitItemIsBoughtAndWorn() {
        // Stepping up previews body view 2: it is locked, drawn at alpha 0.8, and the worn view
        // stays 1.
        player.setPlayerMoney(1200);
        shop.switchKitUp(GameLogic.KIT_BODY_VIEW);
        Assert.True(active("objKitLock2"));
        Assert.Equal(0.8f, get<Image>("imgKitItem2").color.a);
        Assert.Equal(1, player.pKitBodyView);

        // Buying it costs 1000 of the 1200, marks pBoughtBodyView[0, 1], wears view 2 and saves it
        // under Data_Kit2.
        shop.changeKit(GameLogic.KIT_BODY_VIEW);
        Assert.Equal("1000", text("subConfirmCost"));
        shop.confirmMenuAccept();
        Assert.True(player.pBoughtBodyView[0, 1]);
        Assert.Equal(200, player.getPlayerMoney());
        Assert.Equal(2, player.pKitBodyView);
        Assert.Equal("Body1_2", sprite("PlayerBodySprite"));
        Assert.Equal(2, PlayerPrefs.GetInt("Data_Kit2"));
        Assert.False(active("objKitLock2"));

        //Круг: 1 -> 2 -> 0, первый предмет куплен и сразу надет
        shop.switchKitUp(GameLogic.KIT_BODY_VIEW);
        shop.switchKitUp(GameLogic.KIT_BODY_VIEW);
        Assert.Equal(1, player.pKitBodyView);
        // Stepping down from the worn view 1 wraps to preview view 3.
        shop.switchKitDown(GameLogic.KIT_BODY_VIEW);
        Assert.Equal("Body1_3", sprite("imgKitItem2"));
    }

    [Fact]
    public void bodyFormIsBoughtAndWorn() {
        // Form 3 costs 10000; buying it wears form 3 and drops the core from 2 back to 1.
        player.setPlayerMoney(20000);
        player.pKitCore = 2;
        shop.changeBodyTab(2);
        Assert.Equal("10000", text("subConfirmCost"));

        shop.confirmMenuAccept();
        Assert.True(player.pBoughtBodyType[2]);
        Assert.Equal(10000, player.getPlayerMoney());
        Assert.Equal(3, player.pKitBodyType);
        Assert.Equal(1, player.pKitCore);
        Assert.Equal("Tab3Active", sprite("Tab3"));
        Assert.Equal("Body3_1", sprite("PlayerBodySprite"));

        // Tab 0 is the owned form 1, so choosing it switches back at once.
        shop.changeBodyTab(0);
        Assert.Equal(1, player.pKitBodyType);
        Assert.Equal("Tab3InActive", sprite("Tab3"));
    }

    [Fact]
    public void notEnoughOfferPaysVideoReward() {
        // With no money, view 2 opens the shortage window needing 1000 and offers a 1000 DNA
        // video; accepting pays at once and stores a positive Ads_LimitUnixTime.
        shop.switchKitUp(GameLogic.KIT_BODY_VIEW);
        shop.changeKit(GameLogic.KIT_BODY_VIEW);
        Assert.True(active("subMenuNoMoney"));
        Assert.Equal("1000", text("txtNoMoneyNeed"));
        Assert.Contains(">1000</color> DNA", text("txtButWatchVideo"));

        shop.confirmMenuAccept();
        Assert.Contains("ads: rewarded video watched", log.ToString());
        Assert.Equal(1000, player.getPlayerMoney());
        Assert.True(PlayerPrefs.GetInt("Ads_LimitUnixTime") > 0);
        Assert.False(active("subMenuNoMoney"));
    }

    [Fact]
    public void exchangeTradesDNAForLVL() {
        // Two DNA-to-LVL steps make 2 LVL for 1000 DNA, 500 each, taken from 1500 on accept.
        player.setPlayerMoney(1500);
        shop.openExchangeMenu();
        Assert.True(active("subMenuExchange"));
        shop.exchangeDNAToLVL(1);
        shop.exchangeDNAToLVL(1);
        Assert.Equal("2", text("txtExchDNAToLVLCount"));
        Assert.Equal("It costs: 1000", text("txtExchCosts"));
        Assert.Equal("IconDNA", sprite("imgExchCostsIcon"));

        shop.exchangeMenuAccept();
        Assert.Equal(500, player.getPlayerMoney());
        Assert.Equal(2, player.getPlayerSpecMoney());
        Assert.False(active("subMenuExchange"));

        shop.openExchangeMenu();
        shop.exchangeMenuCancel();
        Assert.False(active("subMenuExchange"));
    }

    [Fact]
    public void fifthPurchaseOpensRecommendation() {
        // All five improvements play the purchase sound; only the fifth opens the recommendation.
        player.setPlayerSpecMoney(5);
        for (int i = 0; i < 4; i++) {
            shop.buyImpro(GameLogic.IMPROVE_SPEED);
            shop.confirmMenuAccept();
        }
        Assert.False(active("subRecommendationGame"));
        shop.buyImpro(GameLogic.IMPROVE_SPEED);
        shop.confirmMenuAccept();
        Assert.True(active("subRecommendationGame"));
        // Splitting the log on the sound line gives one more piece than occurrences, hence the
        // minus one.
        Assert.Equal(5, log.ToString().Split("sound: ShopBuy").Length - 1);
    }
}
