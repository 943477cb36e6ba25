/*
 * Holds the shared kit and improvement ids, links to the player, menu monster, skin and HUD
 * controllers, the game mode and the menu-or-game status. Awake publishes the instance as
 * LinkOnObj for other scripts. recoverGame undoes PlayerController.OnPlayerDeath: it sets the
 * status back to game, refills health and hides the end text and recover button.
 */
using UnityEngine;

//Главный класс игры: ссылки на контроллеры, режим и статус игры
public class GameLogic : MonoBehaviour {

    public const int KIT_BODY_TYPE = 1;
    public const int KIT_BODY_VIEW = 2;
    public const int KIT_SUBSTR = 3;
    public const int KIT_CORE = 4;

    public const int IMPROVE_DAMAGE = 1;
    public const int IMPROVE_HEALTH = 2;
    public const int IMPROVE_SPEED = 3;

    public const int INTERFACE_MENU = 0;
    public const int INTERFACE_GAME = 1;

    public enum enumGameMode { Normal, Survive, Scavenger }

    public PlayerController plController;
    public MenuMonsterController menuMonsterController;
    public SkinController SkinController;
    public GameInterfaceController gameInterface;
    public enumGameMode GameMode;

    //Игрок пойман черной дырой
    public bool plInBlackHole;

    /// <summary>
    /// setGameStatus stores any int without a check; the code here uses only INTERFACE_MENU and
    /// INTERFACE_GAME.
    /// </summary>
    private int gameStatus = INTERFACE_MENU;

    public static GameLogic LinkOnObj;

    void Awake() {
        LinkOnObj = this;
    }

    public enumGameMode getGameMode() {
        return GameMode;
    }

    public int getGameStatus() {
        return gameStatus;
    }

    public void setGameStatus(int status) {
        gameStatus = status;
    }

    //Продолжить игру после рекламы
    public void recoverGame() {
        gameStatus = INTERFACE_GAME;
        // Health is refilled before updateHealthBar at the end, so the bar shows the full value.
        plController.setPlayerHealth(plController.getPlayerMaxHealth());

        //Вытаскиваем игрока из черной дыры
        if (plInBlackHole) {
            plController.bodyTransform.SetParent(plController.playerTransform);
            plController.bodyTransform.localPosition = new Vector3(0, 0, 0);
            plInBlackHole = false;
        }

        gameInterface.objTextGameEnd.SetActive(false);
        gameInterface.objRecoverButton.SetActive(false);
        gameInterface.timerToHideRecoverBut = 0;
        gameInterface.updateHealthBar();
    }

    //Секунды с 1970-01-01 UTC
    public int getUnixTime() {
        // The int cast drops the fraction of a second.
        return (int)(System.DateTime.UtcNow - new System.DateTime(1970, 1, 1)).TotalSeconds;
    }
}
