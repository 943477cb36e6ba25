/*
 * Holds one shop tab's image and its active, inactive and locked sprites.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

//Вкладка формы в магазине
[Serializable]
public class ShopTab {

    public Image imgMonster;
    public Sprite sprActiveMonster;
    public Sprite sprInActiveMonster;
    public Sprite sprLockedMonster;
}
