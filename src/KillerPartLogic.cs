/*
 * Moves a projectile in a random direction and kills the player, or an enemy near the player, on
 * contact. Most other contacts make it pick a new direction. A new direction is accepted only if
 * two steps ahead stays inside the world field.
 */
using UnityEngine;

//Класс логики снаряда выпущенного уродом
public class KillerPartLogic : MonoBehaviour {

    public Vector2 direction;
    private Transform objTransform;  
    private int directionTries;
   

    void Start() {
        // Cached before changeDirection runs, because that method rotates this transform.
        objTransform = transform;
        changeDirection();
    }


    void Update() {
        //Движение снаряда в текущем направлении
        objTransform.localPosition = Vector3.Lerp(objTransform.localPosition, new Vector3(objTransform.localPosition.x + direction.x, objTransform.localPosition.y + direction.y, 0), Time.deltaTime * 5);
    }


    void OnTriggerEnter2D(Collider2D coll) {
        // Any tag not in this list, such as a level border, makes the sphere pick a new direction;
        // the listed tags let it pass straight through.
        if (coll.gameObject.tag != "Food" && coll.gameObject.tag != "PlayerBody" && coll.gameObject.tag != "BlackHole"
            && coll.gameObject.tag != "Let" && coll.gameObject.tag != "EnemyBody" && coll.gameObject.tag != "FoodMonster"
            && coll.gameObject.tag != "QuestPoint")
            changeDirection();

        if (coll.gameObject.tag == "PlayerBody") {
            GameLogic.LinkOnObj.plController.OnPlayerDeath("Razor sphere has killed you!");
        } else if (coll.gameObject.tag == "EnemyBody") {
            EnemyController enController = coll.gameObject.transform.parent.GetComponent<EnemyController>();

            // Enemies die only within 9 units of the player.
            if (Vector3.Distance(GameLogic.LinkOnObj.plController.playerTransform.position, enController.bodyTransform.position) < 9) {
                enController.onEnemyDeath(coll.gameObject.transform.parent.gameObject, -1);
            }
        }
    }


    //Смена направления движения
    public void changeDirection() {
        // Retries random unit directions until the point two steps ahead lies within half the
        // field's width and height. After more than 100 tries it heads toward the origin instead.
        do {
            direction = new Vector2(Random.Range(-1f, 1f), Random.Range(-1f, 1f)).normalized;
            float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
            // Subtracting 90 degrees lines up the sprite's up axis with the direction.
            objTransform.eulerAngles = new Vector3(0, 0, angle - 90);
            directionTries++;

            if (directionTries > 100) { direction = (Vector2.zero - new Vector2(objTransform.localPosition.x, objTransform.localPosition.y).normalized); directionTries = 0; return; }
        } while (Mathf.Abs(objTransform.localPosition.x + (direction.x * 2)) > All_Variables.widthWorldField / 2 || Mathf.Abs(objTransform.localPosition.y + (direction.y * 2)) > All_Variables.heightWorldField / 2);
        directionTries = 0;
    }
}
