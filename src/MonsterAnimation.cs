/*
 * Sets one animation frame on the leg and core sprite renderers of the player or an enemy, but
 * only for the wave movement body type. For the player it reads the renderers and kit values from
 * the player controller; for any other object it reads them from the cached EnemyController. Start
 * caches that controller only for objects tagged Enemy.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterAnimation : MonoBehaviour {

    private EnemyController enemy;


    void Start() {
        if (gameObject.tag == "Enemy") {
            enemy = gameObject.GetComponent<EnemyController>();
        }
    }


    /// <summary>
    /// Front legs are substrate renderers 0 and 1, and back legs are 4 and 5. Substrate and core
    /// kits are 1-based, so subtracting one gives the skin-array index; the body type is compared
    /// as stored.
    /// </summary>
    public void ChangeAnimationSprite(int frameID) {
        List<SpriteRenderer> frontLegsList  = new List<SpriteRenderer>();
        List<SpriteRenderer> backLegsList   = new List<SpriteRenderer>();
        List<SpriteRenderer> coreList       = new List<SpriteRenderer>();

        int putBodyType = -1;
        int putSubstrType = -1;
        int putCoreType = -1;

        if (gameObject.tag == "Player") {
            coreList.AddRange(GameLogic.LinkOnObj.plController.sprCores);
            frontLegsList.Add(GameLogic.LinkOnObj.plController.sprSubstr[0]);
            frontLegsList.Add(GameLogic.LinkOnObj.plController.sprSubstr[1]);
            backLegsList.Add(GameLogic.LinkOnObj.plController.sprSubstr[4]);
            backLegsList.Add(GameLogic.LinkOnObj.plController.sprSubstr[5]);

            putBodyType     = GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_BODY_TYPE);
            putSubstrType   = GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_SUBSTR) - 1;
            putCoreType     = GameLogic.LinkOnObj.plController.getPlayerKit(GameLogic.KIT_CORE) - 1;
        } else {
            coreList.AddRange(enemy.sprCores);
            frontLegsList.Add(enemy.sprSubstr[0]);
            frontLegsList.Add(enemy.sprSubstr[1]);
            backLegsList.Add(enemy.sprSubstr[4]);
            backLegsList.Add(enemy.sprSubstr[5]);

            putBodyType     = enemy.getEnemyKit(GameLogic.KIT_BODY_TYPE);
            putSubstrType   = enemy.getEnemyKit(GameLogic.KIT_SUBSTR) - 1;
            putCoreType     = enemy.getEnemyKit(GameLogic.KIT_CORE) - 1;
        }

        //Если выбран волновой тип передвижения, то проигрываем анимацию смены кадра
        if (putBodyType == 3) {
            //Передние лапки
            foreach (SpriteRenderer spRend in frontLegsList) {
                spRend.sprite = SkinController.Link.sprAnimForeLimbsForm3[putSubstrType].sprElement[frameID];
            }

            //Задние лапки
            foreach (SpriteRenderer spRend in backLegsList) {
                spRend.sprite = SkinController.Link.sprAnimHindLimbsForm3[putSubstrType].sprElement[frameID];
            }

            //Корпус
            foreach (SpriteRenderer spRend in coreList) {
                spRend.sprite = SkinController.Link.sprAnimCoreForm3[putCoreType].sprElement[frameID];
            }
        }

    }
}
