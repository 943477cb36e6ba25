/*
 * Hides the GameObject this component is attached to when deactivate is called.
 */
using UnityEngine;

public class QuestTextController : MonoBehaviour {

    public void deactivate () {
        gameObject.SetActive(false);
    }

}
