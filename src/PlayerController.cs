/*
 * Keeps the player's money, special money, three improvement counts, worn kit and purchase tables,
 * and derives level, maximum health and the scavenger target from the improvements. Awake loads
 * all of it from PlayerPrefs, then sets health to the derived maximum; savePlayerData writes it
 * back under the same keys. OnPlayerDeath zeroes health, returns the status to menu and shows the
 * end text and recover button.
 */
using UnityEngine;
using UnityEngine.UI;

//Данные игрока: валюта, улучшения, комплект, купленные предметы, здоровье и смерть
public class PlayerController : MonoBehaviour {

    //Наибольшее число предметов одного вида у формы
    private const int MAX_KIT_ITEMS = 16;

    public SpriteRenderer sprBody;
    public SpriteRenderer[] sprSubstr;
    public SpriteRenderer[] sprCores;
    public Transform playerTransform;
    public Transform bodyTransform;
    public Text txtNickName;

    [Header("Kit")]     // надетый комплект, с 1
    public int pKitBodyType;
    public int pKitBodyView;
    public int pKitSubstr;
    public int pKitCore;

    //Купленные формы и предметы [форма, предмет], с 0
    public bool[] pBoughtBodyType = new bool[3];
    /// <summary>
    /// Rows are forms 0 to 2 and columns are items 0 to 15, so the three tables give 3 × 16 × 3 =
    /// 144 item keys, plus 3 form keys.
    /// </summary>
    public bool[,] pBoughtBodyView = new bool[3, MAX_KIT_ITEMS];
    public bool[,] pBoughtSubstr = new bool[3, MAX_KIT_ITEMS];
    public bool[,] pBoughtCore = new bool[3, MAX_KIT_ITEMS];

    private int pMoney;
    private int pSpecMoney;
    /// <summary>
    /// Indexed by improve id minus 1: IMPROVE_DAMAGE 1 is slot 0 and IMPROVE_SPEED 3 is slot 2. Ids
    /// outside 1 to 3 throw.
    /// </summary>
    private int[] pImprove = new int[3];
    private int pHealth;


    void Awake() {
        // Loading must come first because maximum health depends on the loaded health improvement
        // count.
        loadPlayerData();
        pHealth = getPlayerMaxHealth();
    }


    public int getPlayerKit(int kitID) {
        switch (kitID) {
        case GameLogic.KIT_BODY_TYPE: return pKitBodyType;
        case GameLogic.KIT_BODY_VIEW: return pKitBodyView;
        case GameLogic.KIT_SUBSTR: return pKitSubstr;
        case GameLogic.KIT_CORE: return pKitCore;
        }
        // Any id other than the four KIT constants gives 0.
        return 0;
    }

    public int getPlayerMoney() { return pMoney; }
    public void setPlayerMoney(int money) { pMoney = money; }
    public void addPlayerMoney(int money) { pMoney += money; }

    public int getPlayerSpecMoney() { return pSpecMoney; }
    public void setPlayerSpecMoney(int money) { pSpecMoney = money; }
    public void addPlayerSpecMoney(int money) { pSpecMoney += money; }

    public int getPlayerImprove(int improID) { return pImprove[improID - 1]; }
    public void setPlayerImprove(int improID, int value) { pImprove[improID - 1] = value; }

    //Каждое улучшение покупается за 1 LVL и поднимает уровень
    public int getPlayerLevel() {
        // With improvements 2, 1 and 0 the level is 4; a player with no improvements is level 1.
        return 1 + pImprove[0] + pImprove[1] + pImprove[2];
    }

    public int getPlayerMaxHealth() {
        // With two health improvements and the default settings, the maximum is 100 + 20 × 2 =
        // 140.
        return All_Variables.playerBaseHealth + All_Variables.playerHealthPerImprove * getPlayerImprove(GameLogic.IMPROVE_HEALTH);
    }

    public int getPlayerHealth() { return pHealth; }
    public void setPlayerHealth(int health) { pHealth = health; }

    //DNA для победы в режиме скавенджера на текущем уровне
    public int actualNeedMoneyForWinScavengerMode() {
        // At level 4, with the default 100 per level, the target is 400 DNA.
        return All_Variables.scavengerNeedMoney * getPlayerLevel();
    }


    //Надеть текущий комплект на игрока и на монстра в меню
    public void updatePlayerSkin() {
        SkinController.Link.changeSkin(gameObject, pKitBodyType, pKitBodyView, pKitSubstr, pKitCore);
        // Needs GameLogic.LinkOnObj and its menuMonsterController, so it works only after
        // GameLogic's Awake.
        SkinController.Link.changeSkin(GameLogic.LinkOnObj.menuMonsterController.gameObject, pKitBodyType, pKitBodyView, pKitSubstr, pKitCore);
    }

    public void updateNickName() {
        // Without a stored nickname, the text reads Monster.
        txtNickName.text = PlayerPrefs.GetString("Data_NickName", "Monster");
    }


    //Смерть игрока, только один раз
    public void OnPlayerDeath(string reason) {
        // Health at or below zero, including zero set through setPlayerHealth, returns before the
        // death screen; a refill such as recoverGame's lets it run again.
        if (pHealth <= 0) return;

        pHealth = 0;
        // The health bar is refreshed with health already at 0.
        GameLogic.LinkOnObj.setGameStatus(GameLogic.INTERFACE_MENU);

        GameInterfaceController gameInterface = GameLogic.LinkOnObj.gameInterface;
        gameInterface.updateHealthBar();
        gameInterface.objTextGameEnd.GetComponent<Text>().text = reason;
        gameInterface.objTextGameEnd.SetActive(true);
        gameInterface.objRecoverButton.SetActive(true);
        gameInterface.timerToHideRecoverBut = All_Variables.timeToRecover;
    }


    //Сохранение данных игрока
    public void savePlayerData() {
        PlayerPrefs.SetInt("Data_Money", pMoney);
        PlayerPrefs.SetInt("Data_SpecMoney", pSpecMoney);
        for (int i = 0; i < 3; i++) {
            // The keys Data_Improve1 to Data_Improve3 follow the 1-based improve ids, not the
            // array slots.
            PlayerPrefs.SetInt("Data_Improve" + (i + 1), pImprove[i]);
        }
        for (int kitID = GameLogic.KIT_BODY_TYPE; kitID <= GameLogic.KIT_CORE; kitID++) {
            // Writes Data_Kit1 to Data_Kit4, the same keys that loadPlayerData reads.
            PlayerPrefs.SetInt("Data_Kit" + kitID, getPlayerKit(kitID));
        }
        for (int form = 0; form < 3; form++) {
            // Purchases are stored as 1 or 0 under 0-based form and item numbers; for example,
            // Data_BoughtCore2_15 is the last core item of the third form.
            PlayerPrefs.SetInt("Data_BoughtBodyType" + form, pBoughtBodyType[form] ? 1 : 0);
            for (int i = 0; i < MAX_KIT_ITEMS; i++) {
                PlayerPrefs.SetInt("Data_BoughtBodyView" + form + "_" + i, pBoughtBodyView[form, i] ? 1 : 0);
                PlayerPrefs.SetInt("Data_BoughtSubstr" + form + "_" + i, pBoughtSubstr[form, i] ? 1 : 0);
                PlayerPrefs.SetInt("Data_BoughtCore" + form + "_" + i, pBoughtCore[form, i] ? 1 : 0);
            }
        }
    }


    //Загрузка данных: первая форма и первый предмет каждого вида куплены с начала
    private void loadPlayerData() {
        // A missing money, special money or improvement key reads as 0, while a missing kit key
        // reads as 1.
        pMoney = PlayerPrefs.GetInt("Data_Money");
        pSpecMoney = PlayerPrefs.GetInt("Data_SpecMoney");
        for (int i = 0; i < 3; i++) {
            pImprove[i] = PlayerPrefs.GetInt("Data_Improve" + (i + 1));
        }
        pKitBodyType = PlayerPrefs.GetInt("Data_Kit" + GameLogic.KIT_BODY_TYPE, 1);
        pKitBodyView = PlayerPrefs.GetInt("Data_Kit" + GameLogic.KIT_BODY_VIEW, 1);
        pKitSubstr = PlayerPrefs.GetInt("Data_Kit" + GameLogic.KIT_SUBSTR, 1);
        pKitCore = PlayerPrefs.GetInt("Data_Kit" + GameLogic.KIT_CORE, 1);
        for (int form = 0; form < 3; form++) {
            // A missing key counts as bought only for form 0 and for item 0 of each table; a
            // stored value other than 1 counts as not bought.
            pBoughtBodyType[form] = PlayerPrefs.GetInt("Data_BoughtBodyType" + form, form == 0 ? 1 : 0) == 1;
            for (int i = 0; i < MAX_KIT_ITEMS; i++) {
                int first = (i == 0) ? 1 : 0;
                pBoughtBodyView[form, i] = PlayerPrefs.GetInt("Data_BoughtBodyView" + form + "_" + i, first) == 1;
                pBoughtSubstr[form, i] = PlayerPrefs.GetInt("Data_BoughtSubstr" + form + "_" + i, first) == 1;
                pBoughtCore[form, i] = PlayerPrefs.GetInt("Data_BoughtCore" + form + "_" + i, first) == 1;
            }
        }
    }
}
