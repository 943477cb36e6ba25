/*
 * Holds an enemy's renderers, its kit numbers counted from 1, and its health. Start fills health
 * to eMaxHealth and dresses the enemy through SkinController.Link, so health reads 0 until Start
 * has run.
 */
using UnityEngine;

//Враг: комплект, здоровье и смерть
public class EnemyController : MonoBehaviour {

    public SpriteRenderer sprBody;
    public SpriteRenderer[] sprSubstr;
    public SpriteRenderer[] sprCores;
    public Transform bodyTransform;
    public RectTransform trsHealthBar;

    [Header("Kit")]     // комплект врага, с 1
    public int eKitBodyType = 1;
    public int eKitBodyView = 1;
    public int eKitSubstr = 1;
    public int eKitCore = 1;

    public int eMaxHealth = 100;
    private int eHealth;


    void Start() {
        eHealth = eMaxHealth;
        SkinController.Link.changeSkin(gameObject, eKitBodyType, eKitBodyView, eKitSubstr, eKitCore);
    }


    /// <summary>
    /// Returns the kit field for GameLogic's KIT ids 1 to 4, and 0 for any other id.
    /// </summary>
    public int getEnemyKit(int kitID) {
        switch (kitID) {
        case GameLogic.KIT_BODY_TYPE: return eKitBodyType;
        case GameLogic.KIT_BODY_VIEW: return eKitBodyView;
        case GameLogic.KIT_SUBSTR: return eKitSubstr;
        case GameLogic.KIT_CORE: return eKitCore;
        }
        return 0;
    }

    public int getEnemyMaxHealth() { return eMaxHealth; }
    public int getEnemyHealth() { return eHealth; }


    //Смерть врага; killerID -1 - убит полем, а не игроком, и никто не награждается
    public void onEnemyDeath(GameObject objEnemy, int killerID) {
        eHealth = 0;
        // Deactivates the passed object, which need not be this one; once inactive, it gets no
        // Update from a frame pass.
        objEnemy.SetActive(false);
    }
}
