using UnityEngine;

public class Destroy : MonoBehaviour
{
    private GameObject player;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        // Scenery or traffic more than 150 units behind the player is removed. The player is
        // looked up every frame because it is spawned at runtime.
        if (transform.position.z < player.transform.position.z - 150) {
            Destroy(gameObject);

        }

    }
}
