/*
 * Writes given strings into the watch-video and purchase button texts; Awake puts the instance in
 * static Link, so it must run before calls through Link.
 */
using UnityEngine;
using UnityEngine.UI;

//Тексты кнопок окна нехватки валюты
public class ShopInterfaceController : MonoBehaviour {

    public Text txtButWatchVideo;
    public Text txtButPurchase;

    public static ShopInterfaceController Link;

    void Awake() {
        Link = this;
    }

    public void setButWatchVideoText(string text) {
        txtButWatchVideo.text = text;
    }

    public void setButPurchaseText(string text) {
        txtButPurchase.text = text;
    }
}
