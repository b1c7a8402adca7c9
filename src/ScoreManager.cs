/*
 * Writes the score, high score and coins into every child text each frame. While a run is going it
 * adds a point every 90 frames and raises the difficulty on every even score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour
{
    public GameObject score;
    public static int textScore;
    public GameObject High;
    public GameObject money;
    private int timer;


    // Start is called before the first frame update
    void Start() {
        // 90 frames is 1.5 s at the 60 fps target that Game_Init sets.
        timer = 90;
        textScore = 0;
    }


    // Update is called once per frame
    void Update()
    {
        timer -= 1;
        foreach ( Transform t in score.transform) {
            t.GetComponent<Text>().text = textScore.ToString();
        }

        foreach(Transform t in High.transform) {
            t.GetComponent<Text>().text = Data.dataManagement.HighScore.ToString();
        }
        foreach(Transform t in money.transform) {
            t.GetComponent<Text>().text = "$"+Data.dataManagement.CoinsCollected.ToString();
        }
        if (Game_Init.gameGoing && timer <= 0)
            {
                // Example: at scores 0, 2 and 4, the car and its target speed each gain 0.2, the
                // traffic max shrinks by 5 until it reaches 60, and the police speed gains 0.02.
                if (textScore % 2 == 0)
                {
                    PlayerMove.speed += 0.2f;
                    PlayerMove.normalSpeed += 0.2f;
                    if (PlayerMove.max > 60)
                    {
                        PlayerMove.max -= 5;
                    }
                    copChase.speed += .02f;

                }
                textScore += 1;
                if (textScore > Data.dataManagement.HighScore)
                {
                    Data.dataManagement.HighScore = textScore;
                }

            timer = 90;
        }
        

    }
}
