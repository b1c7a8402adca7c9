/*
 * Runs the car selection screen: arrow buttons step through seven cars by sliding the camera along
 * z, and a single button either buys the shown car or, if it is owned, starts the game with it.
 * Ownership and coins come from the shared Data object, where Unlocked holds 1 for an owned car
 * and 0 for a locked one at each car index. Update redraws that button every frame from this
 * state. buyPlay writes the chosen index to the "player" preference, which Game_Init reads when
 * the main scene loads.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class CarSelect : MonoBehaviour
{
    public Camera Cam;
    public Transform cars;
    public Button right;
    public Button left;
    public GameObject money;

    /// <summary>
    /// Target camera z: car 1 sits at 60 and each step right lowers it by 5, so car 7 sits at 30.
    /// </summary>
    private int CamPos;
    /// <summary>
    /// One-based index of the shown car, from 1 to 7; every array here is read with car-1.
    /// </summary>
    private int car;


    /// <summary>
    /// Price for each car index, so the first car costs nothing.
    /// </summary>
    private int[] cost = {0,100,300,500,800,1100,1500};
    public Material palete;
    public Material black;
    public Color32 locked;
    public Color32 lockedText;
    public Color32 unlocked; 
    public Color32 unlockedText;
    public Sprite unlockedSprite;
    public Sprite lockedSprite;
    public Button buy;
    public AudioClip[] sounds;
    private AudioSource source;

    // Start is called before the first frame update
    void Start()
    {
        car = 1;

        CamPos = 60;

        left.gameObject.SetActive(false);
        source = gameObject.AddComponent<AudioSource>();
        source.playOnAwake = false;

        // Owned cars get the palette material and locked ones a black silhouette.
        for(int i=0; i<Data.dataManagement.Unlocked.Length; i++) {
            if(Data.dataManagement.Unlocked[i] == 1) {
                cars.GetChild(i).GetChild(0).gameObject.GetComponent<MeshRenderer>().material = palete;
            }
            else if(Data.dataManagement.Unlocked[i] == 0) {
                cars.GetChild(i).GetChild(0).gameObject.GetComponent<MeshRenderer>().material = black;
            }
        }

        foreach (Transform t in money.transform) {
            t.GetComponent<Text>().text = "$"+Data.dataManagement.CoinsCollected.ToString();
        }
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 SavePos = Cam.transform.position;
        // Moves the camera a fraction 5*deltaTime of the remaining gap each frame, so it slows
        // down as it nears CamPos.
        SavePos.z = Mathf.Lerp(SavePos.z, CamPos, 5 * Time.deltaTime);
        Cam.transform.position = SavePos;

        // Owned: the button plays the game and its price texts are hidden.
        if (Data.dataManagement.Unlocked[car-1]==1) {
            buy.interactable = true;
            buy.image.sprite = unlockedSprite;
            buy.image.color = unlockedText;
            foreach (Transform t in buy.transform) {
                t.gameObject.SetActive(false);

            }
        }
        else if (Data.dataManagement.Unlocked[car-1] == 0) {
            
            // Locked and affordable: the button is enabled and shows the price. Otherwise it is
            // disabled and drawn in the locked colours.
            if(Data.dataManagement.CoinsCollected >= cost[car-1]) {
                buy.interactable = true;
                buy.image.color = unlocked;
                buy.image.sprite = lockedSprite;
                buy.image.color = unlocked;
                foreach (Transform t in buy.transform) {
                    t.gameObject.SetActive(true);
                    t.GetComponent<Text>().text = "$"+cost[car-1].ToString();

                }
                // Child 2 of the buy button holds the price text that is recoloured here.
                buy.transform.GetChild(2).gameObject.GetComponent<Text>().color = unlockedText;
            }
            else {
                buy.interactable = false;
                buy.image.color = locked;
                buy.image.sprite = lockedSprite;
                foreach (Transform t in buy.transform) {
                    t.gameObject.SetActive(true);
                    t.GetComponent<Text>().text = "$"+cost[car-1].ToString();

                }
                buy.transform.GetChild(2).gameObject.GetComponent<Text>().color = lockedText;
            }

        }
    }

    void FixedUpdate() {
        // Only an owned selected car spins, by one degree per physics step.
        if(Data.dataManagement.Unlocked[car-1]==1) {
            cars.GetChild(car - 1).GetChild(0).transform.Rotate(0, 1, 0);
        }
    }

    public void moveRight() {
        // The right arrow is hidden at car 7 and the left arrow at car 1, so stepping stays within
        // 1 to 7.
        if (car < 7) {
            PlaySound(source,1);
            CamPos -= 5;
            car += 1;
            if(car == 7) {
                right.gameObject.SetActive(false);
            }
            else {
                right.gameObject.SetActive(true);
            }
            if (car == 1) {
                left.gameObject.SetActive(false);
            }
            else {
                left.gameObject.SetActive(true);
            }
        }
    }

    public void moveLeft() {
        if (car > 1) {
            PlaySound(source, 1);
            CamPos += 5;
            car -= 1;
            if (car == 1) {
                left.gameObject.SetActive(false);
            }
            else {
                left.gameObject.SetActive(true);
            }
            if(car == 7) {
                right.gameObject.SetActive(false);
            }
            else {
                right.gameObject.SetActive(true);
            }
        }
    }

    public void buyPlay() {
        // An owned car is saved as the zero-based index car-1 before the main scene loads.
        if(Data.dataManagement.Unlocked[car-1] == 1) {
            PlaySound(source, 0);
            PlayerPrefs.SetInt("player", car-1);
            PlayerPrefs.Save();
            SceneManager.LoadScene("main");
        }
        else {
            PlaySound(source, 2);
            // This branch is reached when the button is interactable, which Update allows for a
            // locked car only when CoinsCollected covers cost[car-1]. The price is deducted here
            // without a second check.
            Data.dataManagement.CoinsCollected -= cost[car - 1];
            Data.dataManagement.Unlocked[car - 1] = 1;
            Data.dataManagement.SaveData();
            // Swaps the black silhouette for the palette material at once. Update shows the play
            // state on the next frame.
            cars.GetChild(car - 1).GetChild(0).gameObject.GetComponent<MeshRenderer>().material = palete;
            foreach (Transform t in money.transform) {
                t.GetComponent<Text>().text = "$" + Data.dataManagement.CoinsCollected.ToString();
            }
        }
    }

    /// <summary>
    /// Clip 0 plays on start, 1 on arrow steps and 2 on purchase. Nothing plays unless "sound" is
    /// 1.
    /// </summary>
    void PlaySound(AudioSource src, int i) {
        if (PlayerPrefs.GetInt("sound") == 1) {
            src.clip = sounds[i];
            src.Play();
        }
    }

}
