/*
 * Holds the menu monster's renderers, which PlayerController.updatePlayerSkin dresses like the
 * player.
 */
using UnityEngine;

//Монстр в меню
public class MenuMonsterController : MonoBehaviour {

    public SpriteRenderer sprBody;
    public SpriteRenderer[] sprSubstr;
    public SpriteRenderer[] sprCores;
    public GameObject objUIMonster;
}
