// Stand-in for the ad service, which is not rebuilt here: no video or interstitial can be shown.
using System;
using UnityEngine;

public class AdsManager : MonoBehaviour {

    public static AdsManager Instance;

    void Awake() {
        Instance = this;
    }

    //Видео не показать: оно считается досмотренным, и награда выдаётся
    public void ShowRewardedVideo(Action onFinished) {
        Debug.Log("ads: rewarded video watched");
        onFinished();
    }

    public void ShowInterstitial() {
        Debug.Log("ads: interstitial shown");
    }
}
