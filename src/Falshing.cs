/*
 * Slides a button in from the left until its x reaches 0, and blinks its colour between the first
 * two flash entries.
 */
using UnityEngine;
using UnityEngine.UI;

public class Falshing : MonoBehaviour
{
    private bool lerp;
    public Color32[] flash;
    private int current;
    private int timer;

    // Start is called before the first frame update
    void Start()
    {
        current = 0;
        timer = 40;
        lerp = true;
        gameObject.GetComponent<Button>().image.color = flash[current];
    }
    void FixedUpdate() {

        timer -= 1;
        if (lerp) {
            
            float val = Mathf.Lerp(gameObject.GetComponent<RectTransform>().anchoredPosition.x, 0, Time.deltaTime*15);
            Vector2 vec = new Vector2(val, gameObject.GetComponent<RectTransform>().anchoredPosition.y);
            gameObject.GetComponent<RectTransform>().anchoredPosition = vec;
            // Sliding stops once x reaches -0.03, because Lerp only approaches 0 and never lands
            // on it.
            if (gameObject.GetComponent<RectTransform>().anchoredPosition.x >= -0.03f) {
                lerp = false;
            }
        }

        if (timer<=0) {
            // The first colour switch comes after 40 physics steps and later ones every 20. At
            // Unity's default 0.02 s step that is 0.8 s, then 0.4 s.
            current = (current + 1) % 2;
            gameObject.GetComponent<Button>().image.color = flash[current];
            timer = 20;
        }
    }
}
