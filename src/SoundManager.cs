/*
 * Plays the kill, button-click and purchase clips as one-shots on a single AudioSource, so they
 * can overlap; Awake stores the instance in static LinkOnObj for callers.
 */
using UnityEngine;

//Звуки игры
public class SoundManager : MonoBehaviour {

    public AudioSource audioSource;
    public AudioClip clipWormKill;
    public AudioClip clipButtonClick;
    public AudioClip clipShopBuy;

    public static SoundManager LinkOnObj;

    void Awake() {
        LinkOnObj = this;
    }

    public void playWormKill() {
        audioSource.PlayOneShot(clipWormKill);
    }

    public void playButtonClick() {
        audioSource.PlayOneShot(clipButtonClick);
    }

    public void playShopBuy() {
        audioSource.PlayOneShot(clipShopBuy);
    }
}
