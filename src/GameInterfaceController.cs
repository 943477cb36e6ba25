/*
 * Drives the in-game and end-of-round UI. Each frame it counts down three end-game button timers,
 * hides each button once its timer drops past zero, and writes the whole seconds left into the
 * button's label. Other game code calls the public methods to refresh the ability icon, the player
 * and enemy health bars, the buff list, the round timer and the accumulated DNA counter. The three
 * rewarded-ad buttons log an analytics click, then either run their reward at once in the editor
 * or pass it to the ad manager as the rewarded-video callback. The round's DNA total is shared
 * through the PlayerPrefs key Data_GotDNAperRound, which the reward methods read, credit to the
 * player and then delete.
 */
using UnityEngine;
using UnityEngine.UI;


//Класс отвечающий за спавн интерфейса
public class GameInterfaceController : MonoBehaviour {

    public GameObject objTextGameEnd;
    public RectTransform trsHPBarUnderPlayer;
    public Button btnTempAbil;
    /// <summary>
    /// Indexed by body kit minus one, and updateAbilButton keeps that index within 0..2, so at
    /// least three sprites are needed.
    /// </summary>
    public Sprite[] sprTempAbil;
    public Image imgBtnTemp;
    public Image imgBtnNotAviabTemp;
    public GameObject objPanelGameTimer;
    public Text txtGameAccumDNA;
    public Text txtGameTimer;
   
    [Header("End Game Panel")]     // панель конца игры
    public GameObject objRecoverButton;
    public Text txtButRecover;
    /// <summary>
    /// A positive value starts the countdown in Update, and zero means the timer is idle; the other
    /// two timers below work the same way.
    /// </summary>
    public float timerToHideRecoverBut;

    [Space(5)]
    public GameObject objDoubleDNAButton;
    public Text txtButDoubleDNA;
    public float timerToHideDoubleDNABut;

    [Space(5)]
    public GameObject objPanelGotDNA;
    public Text txtGotDNACount;

    public GameObject objDiedScavenger;
    public Text txtDiedScavenger;

    [Space(5)]
    public GameObject objScavSaveDNAButton;
    public Text txtButSaveDNA;
    public float timerToHideScavSaveBut;

    [Header("Buff components")]
    public RectTransform rectBuffPanel;
    /// <summary>
    /// Indexed by buff ID minus one, so buff IDs 1 to 5 map to elements 0 to 4; null entries are
    /// skipped.
    /// </summary>
    public GameObject[] objBuffPanelElement;
    public Image[] objBuffPanelElementTimer;


    void Start() {
        objDiedScavenger.SetActive(false);
    }


    //Апдейт интерфейса
    void Update() {
        
        //таймер до скрытия кнопки возрождения в конце игры
        if (timerToHideRecoverBut > 0) {
            timerToHideRecoverBut -= Time.deltaTime;

            // The cast truncates, so 4.7 seconds shows as 4; the rich-text tags colour and shrink
            // the countdown line.
            txtButRecover.text = "RECOVER\n" + "<color=#990000>" + "<size=20>" + (int)timerToHideRecoverBut + " sec left" + "</size>" + "</color>";
        } else {
            // Only the first frame below zero hides the button, and resetting to exactly zero
            // stops it from hiding again; a timer left at zero never hides anything.
            if (timerToHideRecoverBut < 0) {
                objRecoverButton.SetActive(false);
                timerToHideRecoverBut = 0;
            }
        }

        //таймер до скрытия удвоения очков
        if (timerToHideDoubleDNABut > 0) {
            timerToHideDoubleDNABut -= Time.deltaTime;

            txtButDoubleDNA.text = (int)timerToHideDoubleDNABut + " sec left";
        } else {
            if (timerToHideDoubleDNABut < 0) {
                objDoubleDNAButton.SetActive(false);
                timerToHideDoubleDNABut = 0;
            }
        }

        //таймер до скрытия сохранения очков в режиме скавенджера
        if (timerToHideScavSaveBut > 0) {
            timerToHideScavSaveBut -= Time.deltaTime;
            
            txtButSaveDNA.text = (int)timerToHideScavSaveBut + " sec left";
        } else {
            if (timerToHideScavSaveBut < 0) {
                objScavSaveDNAButton.SetActive(false);
                timerToHideScavSaveBut = 0;
            }
        }
    }


    //Функция апдейта кнопки способности
    public void updateAbilButton() {
        // Body kit values are 1-based, so subtracting one gives the sprite index; any value
        // outside 0..2 falls back to index 0, for example a kit of 0 gives -1 and uses the first
        // sprite.
        int plBodyID = GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_BODY_TYPE) - 1;
        if (plBodyID < 0 || plBodyID > 2) {
            plBodyID = 0;

        }

        imgBtnTemp.sprite       = sprTempAbil[plBodyID];
        imgBtnNotAviabTemp.sprite = sprTempAbil[plBodyID];


        //UI информация о способностях
        for (int i = 1; i <= 5; i++) {
            hideBuffPanel(i);
        }

    }


    //Функция апдейта Health bar персонажа
    public void updateHealthBar() {
        // Maps health to a right offset between -100 and 0. With max 200 and health 50 it gives
        // -100 + (100/200)*50 = -75, pulling the right edge in by 75; full health gives 0.
        trsHPBarUnderPlayer.offsetMax = new Vector2(-100 + ((100f / GameLogic.LinkOnObj.plController.getPlayerMaxHealth()) * GameLogic.LinkOnObj.plController.getPlayerHealth()), trsHPBarUnderPlayer.offsetMax.y);
        // The left edge stays pinned at zero, so only the right edge moves.
        trsHPBarUnderPlayer.offsetMin = new Vector2(0, trsHPBarUnderPlayer.offsetMin.y);
    }


    //Функция апдейта Health bar врагов
    public void updateHealthBar(EnemyController enController) {
        // Uses the same offset formula as the player bar, applied to the enemy's own bar
        // transform.
        enController.trsHealthBar.offsetMax = new Vector2(-100 + ((100f / enController.getEnemyMaxHealth()) * enController.getEnemyHealth()), enController.trsHealthBar.offsetMax.y);
        enController.trsHealthBar.offsetMin = new Vector2(0, enController.trsHealthBar.offsetMin.y);
    }


    //Кнопка для рекламы в конце игры, продолжить игру
    public void butRewardContinueGame() {
        AnalyticsController.Link.buttonClick("[END] Ads For Continue");

        // In the editor the reward runs at once with no ad; on a device it runs as the
        // rewarded-video callback.
        if (Application.isEditor) {
            adsRewardContinueGame();
        } else {
            AdsManager.Instance.ShowRewardedVideo(adsRewardContinueGame);
        }
    }


    //Кнопка для рекламы в конце игры, удвоить очки
    public void butRewardDoubleDNA() {
        AnalyticsController.Link.buttonClick("[END] Double money");

        if (Application.isEditor) {
            adsRewardDoubleDNA();
        } else {
            AdsManager.Instance.ShowRewardedVideo(adsRewardDoubleDNA);
        }
    }


    //Замена кнопки удвоения очков на текст о полученных очках
    public void adsRewardDoubleDNA() {
        // A negative stored total aborts with no change. A missing key reads as 0, so the method
        // still shows +0 and hides the button.
        if (PlayerPrefs.GetInt("Data_GotDNAperRound") < 0) {
            return;
        }

        txtGotDNACount.text = "+" + PlayerPrefs.GetInt("Data_GotDNAperRound");
        objPanelGotDNA.SetActive(true);
        objDoubleDNAButton.SetActive(false);

        GameLogic.LinkOnObj.plController.addPlayerMoney(PlayerPrefs.GetInt("Data_GotDNAperRound"));
        // The key is deleted after crediting, so a repeat call reads 0 and adds nothing.
        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
    }


    //Кнопка для рекламы в конце игры, сохранить очки Скавенджера
    public void butRewardSaveDNA() {
        // Only Scavenger mode offers this reward; in any other mode the click is ignored before
        // analytics is logged.
        if (GameLogic.LinkOnObj.getGameMode() != GameLogic.enumGameMode.Scavenger) {
            return;
        }

        AnalyticsController.Link.buttonClick("[END] Save DNA");

        if (Application.isEditor) {
            adsRewardSaveDNA();
        } else {
            AdsManager.Instance.ShowRewardedVideo(adsRewardSaveDNA);
        }
    }


    /// <summary>
    /// Follows the same flow as adsRewardDoubleDNA, but hides the scavenger save button instead.
    /// </summary>
    public void adsRewardSaveDNA() {
        if (PlayerPrefs.GetInt("Data_GotDNAperRound") < 0) {
            return;
        }

        txtGotDNACount.text = "+" + PlayerPrefs.GetInt("Data_GotDNAperRound");
        objPanelGotDNA.SetActive(true);
        objScavSaveDNAButton.SetActive(false);
        
        GameLogic.LinkOnObj.plController.addPlayerMoney(PlayerPrefs.GetInt("Data_GotDNAperRound"));
        PlayerPrefs.DeleteKey("Data_GotDNAperRound");
    }


    //Продолжить игру после нажатия на кнопку, посмотрев рекламу
    public void adsRewardContinueGame() {
        GameLogic.LinkOnObj.recoverGame();
    }


    //Открыть панелиь бафа
    public void showBuffPanel(int buffID) {
        // Buff IDs are 1-based; values outside 1..5 and unassigned slots are ignored.
        if (buffID < 1 || buffID > 5) return;
        if (objBuffPanelElement[buffID - 1] == null) return;

        objBuffPanelElement[buffID - 1].SetActive(true);
        // Counts after activating, giving 50 per active buff plus one extra row; two active buffs
        // give 50*3 = 150.
        rectBuffPanel.sizeDelta = new Vector2(58.7f, 50 * (countActiveBuffs() + 1));
        // A newly shown buff starts with a full timer bar.
        setBuffDuration(buffID, 1);
    }


    //Скрыть панельку бафа
    public void hideBuffPanel(int buffID) {
        if (buffID < 1 || buffID > 5) return;
        if (objBuffPanelElement[buffID - 1] == null) return;

        objBuffPanelElement[buffID - 1].SetActive(false);
        // Recounts after deactivating, so the panel shrinks; with no buffs active it stays 50
        // high.
        rectBuffPanel.sizeDelta = new Vector2(58.7f, 50 * (countActiveBuffs() + 1));
    }


    //Обновление полоски таймера у панельки бафа
    public void setBuffDuration(int buffID, float duration) {
        // Takes a 1-based ID. The duration is a 0..1 fraction clamped before use, so 1.3 fills the
        // bar fully and -0.2 empties it.
        if (objBuffPanelElementTimer[buffID - 1] == null) return;

        if (duration < 0) duration = 0;
        if (duration > 1) duration = 1;

        objBuffPanelElementTimer[buffID - 1].fillAmount = duration;
    }


    //Подсчёт кол-ва активных бафов
    private int countActiveBuffs() {
        int counter = 0;

        // Counts only the non-null elements that are active themselves.
        for (int i = 0; i < objBuffPanelElement.Length; i++) {
            if (objBuffPanelElement[i] == null) continue;

            if (objBuffPanelElement[i].activeSelf) {
                counter++;
            }
        }

        return counter;
    }


    //Включить/выключить тамйер до конца игры
    public void statusGameTimerPanel(bool status) {
        objPanelGameTimer.SetActive(status);

        // Turning the panel on restores white, undoing the red that updateGameTimer sets in the
        // last seconds.
        if (status) {
            txtGameTimer.color = Color.white;
        }
    }


    //Установить игровое время (остаток времени до конца игры)
    public void updateGameTimer(int time) {
        // Only Survive and Scavenger modes show a countdown; in other modes the label is left
        // untouched.
        if (GameLogic.LinkOnObj.getGameMode() != GameLogic.enumGameMode.Survive && GameLogic.LinkOnObj.getGameMode() != GameLogic.enumGameMode.Scavenger) return;

        //Делаем текст до конца игры более заметным во время последних 5 секунд
        if (time < 5) {
            // From 4 downward the text turns red and stays red until statusGameTimerPanel(true)
            // resets it.
            txtGameTimer.color = new Color(0.81f, 0f, 0f, 1f);
        }

        txtGameTimer.text = "" + time;
    }

    //Установить кол-во накопленных очков
    public void updateGameAccumDNA() {
        // Normal mode shows the player's money, and Survive shows the round's stored DNA.
        // Scavenger shows the round's DNA against the amount needed to win, such as 12/30. Any
        // other mode leaves the text as it is.
        if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Normal) {
            txtGameAccumDNA.text = "" + GameLogic.LinkOnObj.plController.getPlayerMoney();
        } else if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Survive) {
            txtGameAccumDNA.text = "" + PlayerPrefs.GetInt("Data_GotDNAperRound");
        } else if (GameLogic.LinkOnObj.GameMode == GameLogic.enumGameMode.Scavenger) {
            txtGameAccumDNA.text = "" + PlayerPrefs.GetInt("Data_GotDNAperRound") + "/" + GameLogic.LinkOnObj.plController.actualNeedMoneyForWinScavengerMode();
        }
    }


    //Функция отображения кол-ва очков полученных в текущем раунде
    public void showEndRoundGotDNA(int count) {
        txtGotDNACount.text = "+" + count;
        objPanelGotDNA.SetActive(true);
    }
}
