/*
 * Drives a vehicle sideways at a speed picked from its parent's x position, with the direction set
 * by its tag, and destroys the parent once the player is far ahead.
 */
using UnityEngine;

public class Vehicles : MonoBehaviour
{
    private int speed;
    private GameObject player;

    // Use this for initialization
    void Start()
    {
        // Exact matches only; any other parent x leaves speed at 0, so the vehicle stays still.
        if (this.transform.parent.position.x == -4f) {
            speed = 5;
        } else if (this.transform.parent.position.x == 0f) {
            speed = 3;
        } else if (this.transform.parent.position.x == 3.5f) {
            speed = 2;
        }
        player = GameObject.FindGameObjectWithTag("Player");
    }

    // Update is called once per frame
    void Update()
    {
        if (this.gameObject.tag == "right")
        {
            Vector3 move = transform.right * speed;
            GetComponent<Rigidbody>().velocity = move;
        }
        else
        {
            // Any tag other than "right" moves it left.
            Vector3 move = transform.right * (-speed);
            GetComponent<Rigidbody>().velocity = move;
        }

        // The player must be more than 50 units ahead on z.
        if (player.transform.position.z > (transform.position.z + 50f))
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
