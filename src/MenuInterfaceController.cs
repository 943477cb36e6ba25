/*
 * Holds the purchase and game-recommendation windows and publishes itself through the static Link
 * in Awake.
 */
using UnityEngine;

//Окна главного меню
public class MenuInterfaceController : MonoBehaviour {

    public GameObject subMenuPurchase;
    public GameObject subRecommendationGame;

    public static MenuInterfaceController Link;

    void Awake() {
        Link = this;
    }
}
