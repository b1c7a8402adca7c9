/*
 * Sets up a run of the main scene and handles its end. Start loads the saved data, spawns the
 * chosen car and resets the static flags that PlayerMove, ScoreManager and copChase read.
 * gameGoing becomes true on the first tap, and gameOver is set by the player or the police car.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Game_Init : MonoBehaviour
{
    public static bool gameGoing;
    public static bool gameOver;

    public GameObject hearts;
    public GameObject restartMenu;
    public GameObject[] players;
    public GameObject ads;
    public static bool shownAd;


    // Start is called before the first frame update
    void Start()
    {
        Data.dataManagement.LoadData();
        Application.targetFrameRate = 60;
        // A high score of 0 is treated as a first launch: car 0 is chosen and sound is switched
        // on.
        if (Data.dataManagement.HighScore == 0) {
            PlayerPrefs.SetInt("player", 0);
            PlayerPrefs.SetInt("sound",1);
            PlayerPrefs.Save();
        }
        // The preference holds the index that CarSelect saved, and it is used directly as the
        // index into players.
        Instantiate(players[PlayerPrefs.GetInt("player")]);

        gameOver = false;
        gameGoing = false;
        ads.SetActive(false);
        hearts.SetActive(true);
        shownAd = false;
        restartMenu.SetActive(false);
    }


    // Update is called once per frame
    void Update()
    {
        if (gameOver) {
            hearts.SetActive(false);
            // Until an ad starts, wait runs the delayed sequence that shows the ad button and then
            // the restart menu.
            if (!shownAd) {
                StartCoroutine(wait());
            }
            else {
                // After an ad, its button goes and the restart menu shows.
                ads.SetActive(false);
                restartMenu.SetActive(true);
            }
            
            
            Data.dataManagement.SaveData();
        }

    }

    IEnumerator wait() {
        // The ad button appears 0.8 s after the run ends, and the restart menu 0.5 s after that.
        yield return new WaitForSeconds(.8f);

        ads.SetActive(true);
        yield return new WaitForSeconds(.5f);

        // If an ad started during the delay, Update shows the restart menu instead.
        if (!shownAd) {
            restartMenu.SetActive(true);
        }
        
    }

    public void restart() {
        SceneManager.LoadScene("main");
    }

    public void carSelect() {
        SceneManager.LoadScene("CarSelect");
    }

    /// <summary>
    /// Flips "sound" between 1 and 0. BGMusic and PlayerMove read it again every frame.
    /// </summary>
    public void mute() {
        if (PlayerPrefs.GetInt("sound") == 1) {
            PlayerPrefs.SetInt("sound", 0);
        }
        else if(PlayerPrefs.GetInt("sound") == 0) {
            PlayerPrefs.SetInt("sound", 1);
        }
    }

}
