// Stand-in for the analytics service, which is not rebuilt here: events go to the log.
using UnityEngine;

public class AnalyticsController : MonoBehaviour {

    public static AnalyticsController Link;

    void Awake() {
        Link = this;
    }

    public void buttonClick(string name) {
        Debug.Log("analytics: " + name);
    }
}
