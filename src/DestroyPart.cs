using UnityEngine;

public class DestroyPart : MonoBehaviour
{
    int timer;
    // Start is called before the first frame update
    void Start()
    {
        // Counted in frames, not seconds: at the 60 fps target, 70 frames is a little over a
        // second.
        timer = 70;
    }

    // Update is called once per frame
    void Update()
    {
        timer -= 1;
        if(timer <= 0) {
            Destroy(gameObject);
        }
    }
}
