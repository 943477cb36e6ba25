/*
 * Moves the field's lets, black holes and buff rocks to random points of the field. Awake
 * publishes the instance as LinkOnObj and stores each object's list index in its ObjectLogic; the
 * spawn methods take that same index, and an index outside a list throws.
 */
using UnityEngine;

//Дополнительные объекты поля: препятствия, черные дыры и камни бафа
public class AdditObjController : MonoBehaviour {

    public GameObject[] objLets;
    public GameObject[] objBlackHoles;
    public GameObject[] objBuffRocks;

    public static AdditObjController LinkOnObj;

    void Awake() {
        LinkOnObj = this;

        //objectID объекта - его индекс в своём списке
        foreach (GameObject[] list in new GameObject[][] { objLets, objBlackHoles, objBuffRocks }) {
            for (int i = 0; i < list.Length; i++) {
                list[i].GetComponent<ObjectLogic>().objectID = i;
            }
        }
    }

    public void spawnLet(int id) {
        spawnObject(objLets[id]);
    }

    public void spawnBlackHole(int id) {
        spawnObject(objBlackHoles[id]);
    }

    public void spawnBuffRock(int id) {
        spawnObject(objBuffRocks[id]);
    }

    //Перенос объекта в случайную точку поля
    private void spawnObject(GameObject obj) {
        // With the default 60 by 40 field, x falls between -30 and 30 and y between -20 and 20; z
        // is kept.
        obj.transform.localPosition = new Vector3(Random.Range(-All_Variables.widthWorldField / 2, All_Variables.widthWorldField / 2),
            Random.Range(-All_Variables.heightWorldField / 2, All_Variables.heightWorldField / 2), obj.transform.localPosition.z);
    }
}
