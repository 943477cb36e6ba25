// The scene that the Unity engine would load, built in code (engine scenes are not written as
// files): every object, its scripts and their inspector fields, with blank placeholder art named
// after its slot. build() also sends Awake, then Start, as the engine does. The example and the
// tests both start the game through it.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameScene {

    /// <summary>
    /// Every created object in creation order; that order decides which object find returns for a
    /// repeated name and the order in which send delivers messages.
    /// </summary>
    public readonly List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// Linear search by exact name: the first match in creation order wins, so a later object with
    /// the same name can't be reached, and a missing name throws KeyNotFoundException rather than
    /// returning null.
    /// </summary>
    public GameObject find(string name) {
        foreach (GameObject obj in objects) {
            if (obj.name == name) return obj;
        }
        throw new KeyNotFoundException("no object " + name);
    }

    //Сообщение движка всем активным объектам
    public void send(string message) {
        // Walks a copy of the list, so a handler that changes objects can't break the loop.
        // Activity is checked at each object's turn, so an object deactivated by an earlier
        // handler in the same pass is skipped. Objects created inactive, or placed under an
        // inactive parent, get neither Awake nor Start from build.
        foreach (GameObject obj in objects.ToArray()) {
            if (obj.activeInHierarchy) obj.SendMessage(message);
        }
    }

    public static GameScene build() {
        GameScene scene = new GameScene();
        scene.create();
        // Every object exists and every inspector field is filled before the first message, and
        // all Awake handlers finish before any Start. Start code can therefore use static links
        // that Awake sets, such as GameLogic.LinkOnObj and AdditObjController.LinkOnObj.
        scene.send("Awake");
        scene.send("Start");
        return scene;
    }

    private GameObject add(string name, GameObject parent = null, string tag = "Untagged", bool active = true) {
        // The object is tagged, switched on or off and parented, then recorded so that find, send
        // and show can see it. A child created active still counts as inactive in the hierarchy
        // while its parent is inactive, as txtGameTimer is under objPanelGameTimer.
        GameObject obj = new GameObject(name);
        obj.tag = tag;
        obj.SetActive(active);
        if (parent != null) obj.transform.parent = parent.transform;
        objects.Add(obj);
        return obj;
    }

    private T add<T>(string name, GameObject parent = null, bool active = true) where T : Component, new() {
        // Uses the default tag and returns only the new component; callers reach the object
        // through the component's gameObject, as createHud does for objTextGameEnd.
        return add(name, parent, "Untagged", active).AddComponent<T>();
    }

    private static Sprite[] sprites(string name, int count) {
        Sprite[] list = new Sprite[count];
        // Names count from 1, so sprites("Abil", 3) gives Abil1, Abil2 and Abil3.
        for (int i = 0; i < count; i++) list[i] = new Sprite(name + (i + 1));
        return list;
    }

    //Наборы картинок: по одному на форму (или на субстрат и ядро в анимации)
    private static structForms[] forms(string name, int count, int elements) {
        structForms[] list = new structForms[count];
        for (int i = 0; i < count; i++) {
            // Each set gets its own name, and its element sprites add an underscore and an index.
            // For example, forms("Body", 3, 3) gives Body1 holding Body1_1 to Body1_3, on up to
            // Body3 holding Body3_1 to Body3_3.
            list[i] = new structForms { name = name + (i + 1), sprElement = sprites(name + (i + 1) + "_", elements) };
        }
        return list;
    }

    private static structCoreSprites[] cores(int form, bool lastDual) {
        structCoreSprites[] list = new structCoreSprites[3];
        for (int i = 0; i < 3; i++) {
            // Always three sprites named Core<form>_1 to _3. Only the third is marked dual, and
            // only when lastDual is set, so cores(2, true) makes Core2_3 the single dual core.
            list[i] = new structCoreSprites { sprCore = new Sprite("Core" + form + "_" + (i + 1)), isDual = lastDual && i == 2 };
        }
        return list;
    }

    private SpriteRenderer[] renderers(string name, GameObject parent, int count) {
        SpriteRenderer[] list = new SpriteRenderer[count];
        // Each renderer sits on its own child of parent, named with a 1-based index such as
        // PlayerSubstr1.
        for (int i = 0; i < count; i++) list[i] = add<SpriteRenderer>(name + (i + 1), parent);
        return list;
    }

    //Монстр: корень, тело, спрайт тела, 6 субстратов и 2 ядра
    private (GameObject root, GameObject body, SpriteRenderer sprBody, SpriteRenderer[] substr, SpriteRenderer[] cores) monster(string name, string bodyTag, Vector3 position) {
        // The root is tagged with its own name, so the player root carries tag Player, while the
        // body gets bodyTag. All renderers hang under the body; for Player they are
        // PlayerBodySprite, PlayerSubstr1 to PlayerSubstr6, and PlayerCore1 and PlayerCore2.
        GameObject root = add(name, null, name);
        root.transform.position = position;
        GameObject body = add(name + "Body", root, bodyTag);
        return (root, body, add<SpriteRenderer>(name + "BodySprite", body), renderers(name + "Substr", body, 6), renderers(name + "Core", body, 2));
    }

    private GameObject fieldObject(string name, string tag, Vector3 position) {
        GameObject obj = add(name, null, tag);
        obj.transform.position = position;
        obj.AddComponent<Collider2D>();
        // The border and the killer part get only a collider. Every other field object also gets
        // ObjectLogic, which AdditObjController.Awake needs on each let, black hole and buff rock
        // to store its list index.
        if (tag != "LevelBorder" && tag != "KillerPart") obj.AddComponent<ObjectLogic>();
        return obj;
    }

    private void create() {
        Application.identifier = "com.example.monsters";

        //Общие контроллеры
        GameObject main = add("GameLogic");
        GameLogic logic = main.AddComponent<GameLogic>();
        SkinController skin = main.AddComponent<SkinController>();
        SoundManager sound = main.AddComponent<SoundManager>();
        sound.audioSource = main.AddComponent<AudioSource>();
        sound.clipWormKill = new AudioClip("WormKill");
        sound.clipButtonClick = new AudioClip("ButtonClick");
        sound.clipShopBuy = new AudioClip("ShopBuy");
        main.AddComponent<AdsManager>();
        main.AddComponent<AnalyticsController>();
        MenuInterfaceController menu = main.AddComponent<MenuInterfaceController>();
        menu.subMenuPurchase = add("subMenuPurchase");
        // Created inactive, so it gets no Awake or Start from build and is left out of show until
        // it is activated.
        menu.subRecommendationGame = add("subRecommendationGame", null, "Untagged", false);
        ShopInterfaceController shopUI = main.AddComponent<ShopInterfaceController>();

        //Скины: 3 формы, по 3 вида, субстрата и ядра; у второй формы третье ядро двойное
        skin.sprBody = forms("Body", 3, 3);
        skin.sprSubstrT = forms("SubstrT", 3, 3);
        skin.sprSubstrB = forms("SubstrB", 3, 3);
        skin.sprForm1Core = cores(1, false);
        skin.sprForm2Core = cores(2, true);
        skin.sprForm3Core = cores(3, false);
        // Each animation field gets three sets of four sprites; for example, AnimCore1 holds
        // AnimCore1_1 to AnimCore1_4.
        skin.sprAnimForeLimbsForm3 = forms("AnimForeLimb", 3, 4);
        skin.sprAnimHindLimbsForm3 = forms("AnimHindLimb", 3, 4);
        skin.sprAnimCoreForm3 = forms("AnimCore", 3, 4);
        logic.SkinController = skin;

        //Игрок
        var pl = monster("Player", "PlayerBody", new Vector3(0, 0, 0));
        // Only the body carries the player's collider, so a touch command that names the player as
        // the contacted object must use PlayerBody, not the root Player.
        pl.body.AddComponent<Collider2D>();
        PlayerController player = pl.root.AddComponent<PlayerController>();
        pl.root.AddComponent<MonsterAnimation>();
        player.sprBody = pl.sprBody;
        player.sprSubstr = pl.substr;
        player.sprCores = pl.cores;
        // Both transforms are needed because GameLogic.recoverGame re-parents bodyTransform under
        // playerTransform and zeroes its local position after a black hole.
        player.playerTransform = pl.root.transform;
        player.bodyTransform = pl.body.transform;
        player.txtNickName = add<Text>("txtNickName", pl.root);
        logic.plController = player;

        //Враг волновой формы рядом с игроком
        var en = monster("Enemy", "EnemyBody", new Vector3(5, 0, 0));
        en.body.AddComponent<Collider2D>();
        EnemyController enemy = en.root.AddComponent<EnemyController>();
        en.root.AddComponent<MonsterAnimation>();
        enemy.sprBody = en.sprBody;
        enemy.sprSubstr = en.substr;
        enemy.sprCores = en.cores;
        enemy.bodyTransform = en.body.transform;
        enemy.trsHealthBar = add<RectTransform>("EnemyHealthBar", en.root);
        // Kit numbers count from 1. EnemyController.Start passes these four to
        // SkinController.changeSkin and fills health to eMaxHealth, which is 80 here.
        enemy.eKitBodyType = 3;
        enemy.eKitBodyView = 2;
        enemy.eKitSubstr = 2;
        enemy.eKitCore = 3;
        enemy.eMaxHealth = 80;

        //Монстр в меню
        var mm = monster("MenuMonster", "Untagged", new Vector3(0, 0, 0));
        // Gets no collider, so touch can't name it as the contacted object;
        // PlayerController.updatePlayerSkin dresses it in the player's kit through
        // logic.menuMonsterController.
        MenuMonsterController menuMonster = mm.root.AddComponent<MenuMonsterController>();
        menuMonster.sprBody = mm.sprBody;
        menuMonster.sprSubstr = mm.substr;
        menuMonster.sprCores = mm.cores;
        menuMonster.objUIMonster = add("objUIMonster");
        logic.menuMonsterController = menuMonster;

        createHud(logic);
        createShop(shopUI);
        createMark();
        add<QuestTextController>("QuestText");

        //Поле
        fieldObject("KillerPart", "KillerPart", new Vector3(10, 5, 0)).AddComponent<KillerPartLogic>();
        fieldObject("LevelBorder", "LevelBorder", new Vector3(30, 0, 0));
        AdditObjController addit = main.AddComponent<AdditObjController>();
        // The two lets, one black hole and one buff rock get objectIDs 0 and 1, 0, and 0 from
        // their list indices. KillerPart and LevelBorder carry no ObjectLogic and stay out of
        // these lists.
        addit.objLets = new GameObject[] { fieldObject("Let1", "Let", new Vector3(-10, 8, 0)), fieldObject("Let2", "Let", new Vector3(-12, 8, 0)) };
        addit.objBlackHoles = new GameObject[] { fieldObject("BlackHole", "BlackHole", new Vector3(15, -10, 0)) };
        addit.objBuffRocks = new GameObject[] { fieldObject("BuffRock", "BuffRock", new Vector3(-15, -10, 0)) };
    }

    private void createHud(GameLogic logic) {
        GameObject hud = add("HUD");
        GameInterfaceController gi = hud.AddComponent<GameInterfaceController>();
        logic.gameInterface = gi;
        // Starts hidden. PlayerController.OnPlayerDeath writes the reason into its Text and shows
        // it, and GameLogic.recoverGame hides it again.
        gi.objTextGameEnd = add<Text>("objTextGameEnd", hud, false).gameObject;
        gi.trsHPBarUnderPlayer = add<RectTransform>("trsHPBarUnderPlayer", hud);
        gi.btnTempAbil = add<Button>("btnTempAbil", hud);
        gi.sprTempAbil = sprites("Abil", 3);
        gi.imgBtnTemp = add<Image>("imgBtnTemp", gi.btnTempAbil.gameObject);
        gi.imgBtnNotAviabTemp = add<Image>("imgBtnNotAviabTemp", gi.btnTempAbil.gameObject);
        gi.objPanelGameTimer = add("objPanelGameTimer", hud, "Untagged", false);
        gi.txtGameTimer = add<Text>("txtGameTimer", gi.objPanelGameTimer);
        gi.txtGameAccumDNA = add<Text>("txtGameAccumDNA", hud);

        // OnPlayerDeath shows this button and sets timerToHideRecoverBut to
        // All_Variables.timeToRecover; recoverGame hides it again and zeroes that timer.
        gi.objRecoverButton = add("objRecoverButton", hud, "Untagged", false);
        gi.txtButRecover = add<Text>("txtButRecover", gi.objRecoverButton);
        gi.objDoubleDNAButton = add("objDoubleDNAButton", hud, "Untagged", false);
        gi.txtButDoubleDNA = add<Text>("txtButDoubleDNA", gi.objDoubleDNAButton);
        gi.objPanelGotDNA = add("objPanelGotDNA", hud, "Untagged", false);
        gi.txtGotDNACount = add<Text>("txtGotDNACount", gi.objPanelGotDNA);
        gi.objDiedScavenger = add("objDiedScavenger", hud);
        gi.txtDiedScavenger = add<Text>("txtDiedScavenger", gi.objDiedScavenger);
        gi.objScavSaveDNAButton = add("objScavSaveDNAButton", hud, "Untagged", false);
        gi.txtButSaveDNA = add<Text>("txtButSaveDNA", gi.objScavSaveDNAButton);

        gi.rectBuffPanel = add<RectTransform>("rectBuffPanel", hud);
        // Five hidden buff slots under rectBuffPanel, each with a timer image as its child. Both
        // arrays share the index, so slot i's timer is objBuffPanelElementTimer[i].
        gi.objBuffPanelElement = new GameObject[5];
        gi.objBuffPanelElementTimer = new Image[5];
        for (int i = 0; i < 5; i++) {
            gi.objBuffPanelElement[i] = add("objBuffPanelElement" + (i + 1), gi.rectBuffPanel.gameObject, "Untagged", false);
            gi.objBuffPanelElementTimer[i] = add<Image>("objBuffPanelElementTimer" + (i + 1), gi.objBuffPanelElement[i]);
        }
    }

    private void createShop(ShopInterfaceController shopUI) {
        GameObject obj = add("Shop");
        ShopController shop = obj.AddComponent<ShopController>();

        shop.subConfirmMenuBuy = add("subConfirmMenuBuy", obj);
        shop.subConfirmHeader = add<Text>("subConfirmHeader", shop.subConfirmMenuBuy);
        shop.subConfirmText = add<Text>("subConfirmText", shop.subConfirmMenuBuy);
        shop.subConfirmCost = add<Text>("subConfirmCost", shop.subConfirmMenuBuy);
        shop.subConfirmImage = add<Image>("subConfirmImage", shop.subConfirmMenuBuy);
        // Index 0 is CoinDNA and index 1 is CoinLVL.
        shop.subConfirmCoins = new Sprite[] { new Sprite("CoinDNA"), new Sprite("CoinLVL") };

        shop.subMenuNoMoney = add("subMenuNoMoney", obj);
        shop.txtNoMoneyNeed = add<Text>("txtNoMoneyNeed", shop.subMenuNoMoney);
        shop.imgNoMoneyImg = add<Image>("imgNoMoneyImg", shop.subMenuNoMoney);
        // These two texts are fields of ShopInterfaceController but sit inside subMenuNoMoney, so
        // they are active only while that sub-menu is.
        shopUI.txtButWatchVideo = add<Text>("txtButWatchVideo", shop.subMenuNoMoney);
        shopUI.txtButPurchase = add<Text>("txtButPurchase", shop.subMenuNoMoney);

        shop.txtPlayerLevel = add<Text>("txtPlayerLevel", obj);
        shop.txtPlayerMoney = new Text[] { add<Text>("txtPlayerMoney1", obj), add<Text>("txtPlayerMoney2", obj) };
        shop.txtPlayerSpecMoney = new Text[] { add<Text>("txtPlayerSpecMoney1", obj), add<Text>("txtPlayerSpecMoney2", obj) };
        shop.txtImproDamage = add<Text>("txtImproDamage", obj);
        shop.txtImproHealth = add<Text>("txtImproHealth", obj);
        shop.txtImproSpeed = add<Text>("txtImproSpeed", obj);
        shop.imgButDamage = add<Image>("imgButDamage", obj);
        shop.imgButHealth = add<Image>("imgButHealth", obj);
        shop.imgButSpeed = add<Image>("imgButSpeed", obj);
        shop.sprButActivePlus = new Sprite("ButActivePlus");
        shop.sprButInActivePlus = new Sprite("ButInActivePlus");

        shop.subMenuExchange = add("subMenuExchange", obj);
        shop.objExchLeftInActive = add("objExchLeftInActive", shop.subMenuExchange);
        shop.objExchRightInActive = add("objExchRightInActive", shop.subMenuExchange);
        shop.txtExchLVLToDNACount = add<Text>("txtExchLVLToDNACount", shop.subMenuExchange);
        shop.txtExchDNAToLVLCount = add<Text>("txtExchDNAToLVLCount", shop.subMenuExchange);
        shop.txtExchCosts = add<Text>("txtExchCosts", shop.subMenuExchange);
        shop.imgExchCostsIcon = add<Image>("imgExchCostsIcon", shop.subMenuExchange);
        // Ordered IconLVL then IconDNA, the reverse of the subConfirmCoins order.
        shop.sprExchCostsIcon = new Sprite[] { new Sprite("IconLVL"), new Sprite("IconDNA") };

        shop.imgKitItem = new Image[4];
        shop.objKitLock = new GameObject[4];
        // Four kit item images, each with a lock object as its child; imgKitItem and objKitLock
        // share the index i.
        for (int i = 0; i < 4; i++) {
            shop.imgKitItem[i] = add<Image>("imgKitItem" + (i + 1), obj);
            shop.objKitLock[i] = add("objKitLock" + (i + 1), shop.imgKitItem[i].gameObject);
        }
        shop.sprBackground = new Sprite[] { new Sprite("BackFirst"), new Sprite("BackFirstAndSecond"), new Sprite("BackFirstAndThird"), new Sprite("BackAll") };
        shop.imgBackground = add<Image>("imgBackground", obj);
        shop.Tabs = new ShopTab[3];
        // Tab i's Image is an object named Tab(i+1). Its three sprites add the suffixes Active,
        // InActive and Locked, for example Tab1Active.
        for (int i = 0; i < 3; i++) {
            string tab = "Tab" + (i + 1);
            shop.Tabs[i] = new ShopTab { imgMonster = add<Image>(tab, obj), sprActiveMonster = new Sprite(tab + "Active"),
                sprInActiveMonster = new Sprite(tab + "InActive"), sprLockedMonster = new Sprite(tab + "Locked") };
        }
    }

    private void createMark() {
        GameObject obj = add("Mark");
        MarkController mark = obj.AddComponent<MarkController>();
        mark.subMenuMark = add("subMenuMark", obj);
        // Both sub-menus are children of subMenuMark, so deactivating subMenuMark takes both out
        // of the hierarchy.
        mark.subMenuGive = add("subMenuGive", mark.subMenuMark);
        mark.subMenuCallBack = add("subMenuCallBack", mark.subMenuMark);
        mark.objStar = new Image[5];
        // All five stars share the two sprites: index 0 is StarDark and index 1 is StarLit.
        for (int i = 0; i < 5; i++) mark.objStar[i] = add<Image>("objStar" + (i + 1), mark.subMenuGive);
        mark.sprStar = new Sprite[] { new Sprite("StarDark"), new Sprite("StarLit") };
        mark.objButOk = add<Button>("objButOk", mark.subMenuGive);
    }
}
