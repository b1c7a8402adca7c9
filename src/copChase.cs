/*
 * Moves the police car that chases the player. It closes in at double speed until it is 5 units
 * behind, then follows at its normal speed. It ends the run if it gets within 3 units and removes
 * itself if it drops more than 10 behind. It also smashes any traffic it touches.
 */
using UnityEngine;

public class copChase : MonoBehaviour
{
    private GameObject player;
    /// <summary>
    /// Static so that ScoreManager can raise it. Start resets it to 13.2 each time a police car
    /// spawns.
    /// </summary>
    public static float speed = 13.35f;
    private bool starting;
    public GameObject part;

    // Start is called before the first frame update
    void Start()
    {
        starting = true;
        speed = 13.2f;
        player = GameObject.FindGameObjectWithTag("Player");

    }

    void OnTriggerEnter(Collider col) {
        if (col.tag == "right" || col.tag == "vehicle") {
            Instantiate(part, col.transform.position, Quaternion.identity);
            Destroy(col.gameObject.transform.parent.gameObject);
        }
    }

    void FixedUpdate() {
        if (Game_Init.gameGoing && !starting) {
            if (transform.position.z < player.transform.position.z - 10) {
                
                // Clears the flag so that PlayerMove can send a new police car on the next hit.
                PlayerMove.copChase = false;
                Destroy(gameObject);
            }
            if (transform.position.z > player.transform.position.z - 3) {

                Game_Init.gameGoing = false;
                Game_Init.gameOver = true;

            }
        }

        if (Game_Init.gameGoing && !starting) {
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime);
            Vector3 newDir = player.transform.position - transform.position;
            // Points the car's right axis at the player; PlayerMove also drives along this axis.
            transform.right = newDir;
        }
        else if (Game_Init.gameGoing && starting) {
            transform.position = Vector3.MoveTowards(transform.position, player.transform.position, speed * Time.deltaTime * 2);
            Vector3 newDir = player.transform.position - transform.position;
            transform.right = newDir;
            if (transform.position.z >= player.transform.position.z - 5) {
                starting = false;

            }

        }
        else if (!Game_Init.gameGoing) {
            // Once the run has stopped, a police car within 10 units eases to 2 units behind the
            // player while keeping its own x. One that is further back is removed.
            if (transform.position.z > player.transform.position.z - 10) {
                Vector3 follow = player.transform.position;
                follow.z -= 2;
                follow.x = transform.position.x;
                transform.position = Vector3.Lerp(transform.position, follow, speed * Time.deltaTime / 2);
            }
            else {
                Destroy(gameObject);
            }

        }

    }


}
