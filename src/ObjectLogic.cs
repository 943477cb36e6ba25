/*
 * Resolves overlaps between spawned world objects by tag. An obstacle, black hole or buff rock
 * that touches another such object asks AdditObjController to spawn it again, passing its
 * objectID. A black hole also captures the player and kills enemies near the player.
 */
using UnityEngine;

//Класс для объектов порождающих други объекты при столкновении
public class ObjectLogic : MonoBehaviour {

    /// <summary>
    /// Passed to the spawn calls to identify which object to spawn again.
    /// </summary>
    public int objectID;


    void OnTriggerEnter2D(Collider2D coll) {
        //Интеракция с причиной препятствий
        if (gameObject.tag == "Let") {

            if (coll.gameObject.tag == "Let" || coll.gameObject.tag == "BlackHole"
                 || coll.gameObject.tag == "QuestPoint" || coll.gameObject.tag == "BuffRock") {
                AdditObjController.LinkOnObj.spawnLet(objectID);
            }
        }

        //Интеракция с черной дырой
        if (gameObject.tag == "BlackHole") {
            if (coll.gameObject.tag == "PlayerBody") {
                SoundManager.LinkOnObj.playWormKill();
                // Parenting the player's body to the hole makes it move with the hole, and
                // plInBlackHole records the capture in GameLogic.
                GameLogic.LinkOnObj.plController.bodyTransform.SetParent(gameObject.transform);
                GameLogic.LinkOnObj.plInBlackHole = true;
            } else if (coll.gameObject.tag == "EnemyBody") {
                //С врагом - сначала проверка на его дистанцию с игроком
                EnemyController enController = coll.gameObject.transform.parent.GetComponent<EnemyController>();

                // Only enemies within 8 units of the player are killed.
                if (Vector3.Distance(GameLogic.LinkOnObj.plController.playerTransform.position, enController.bodyTransform.position) < 8) {
                    enController.onEnemyDeath(coll.gameObject.transform.parent.gameObject, -1);
                }
            } else if (coll.gameObject.tag != "LevelBorder" && coll.gameObject.tag != "Food" && coll.gameObject.tag != "KillerPart" && coll.gameObject.tag != "Let") {
                AdditObjController.LinkOnObj.spawnBlackHole(objectID);
            }
        }

        //Интеракция с камнем бафа
        if (gameObject.tag == "BuffRock") {
            if (coll.gameObject.tag == "Let" || coll.gameObject.tag == "BlackHole"
                 || coll.gameObject.tag == "QuestPoint" || coll.gameObject.tag == "BuffRock") {
                AdditObjController.LinkOnObj.spawnBuffRock(objectID);
            }
        }
    }
}
