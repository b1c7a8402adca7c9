/*
 * Drives the player's car along an endless road. Each tap flips the steering direction, and
 * FixedUpdate turns the car and sets its velocity along its right axis at an eased speed. Update
 * spawns road segments, traffic and pickups ahead of the car. Trigger hits cost a heart, slow the
 * car and send a police car after it, while coins, boosts and kill pickups are handled in the same
 * trigger. Speed, target speed, the traffic spawn range and the chase flag are static so that
 * ScoreManager and copChase can read or change them. A run ends when health reaches 0 or when the
 * car hits something tagged "dead".
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PlayerMove : MonoBehaviour {
    /// <summary>
    /// Starts at 3 each run. Each of the three hearts under the "heart" object is dimmed as a point
    /// of health is lost.
    /// </summary>
    public int health;
    float Rotatespeed = 0.0f;
    public GameObject morePoints;

    int vehicleSpeed = 7;
    /// <summary>
    /// Current speed along the car's right axis, eased toward normalSpeed.
    /// </summary>
    public static float speed = 0.0f;
    public Transform Camera;
    private Vector3 camPos;
    float xOffset = 4.8f;
    float zOffset = -1.8f;
    private bool left;
    public GameObject town;
    int spawnSpot;
    public GameObject[] boosts;
    float delay;
    float boostDelay;

    /// <summary>
    /// Lane x positions for traffic.
    /// </summary>
    private float[] carsSpawnx = { -4, 0, 3.5f };
    /// <summary>
    /// Roadside x positions for boosts and other pickups.
    /// </summary>
    private float[] extrax = { -9.15f, -4.75f, -1.3f, -12.2f };

    public GameObject[] vehicles;
    public GameObject hearts;
    public GameObject cop;
    public static bool copChase;
    public GameObject part;

    /// <summary>
    /// Target speed: 16 at the start, minus 0.3 for each hit, plus 30 while a boost lasts and plus
    /// 0.2 from ScoreManager on every even score.
    /// </summary>
    public static float normalSpeed;
    private bool boost;

    /// <summary>
    /// Frame bounds for the next traffic spawn. ScoreManager lowers max from 110 toward 60.
    /// </summary>
    public static int min;
    public static int max;

    public Transform canvas;

    public AudioClip[] sounds;
    private AudioSource source;
    private AudioSource source2;
    private AudioSource source3;
    // Start is called before the first frame update
    void Start() {
        health = 3;
        Camera = GameObject.FindGameObjectWithTag("MainCamera").transform;
        canvas = GameObject.FindGameObjectWithTag("canvas").transform;
        hearts = GameObject.FindGameObjectWithTag("heart");
        source = gameObject.AddComponent<AudioSource>();
        source2 = gameObject.AddComponent<AudioSource>();
        source3 = gameObject.AddComponent<AudioSource>();
        source3.playOnAwake = false;
        source.playOnAwake = false;
        source2.playOnAwake = false;
        

        min = 40;
        max = 110;
        boost = false;
        speed = 0.0f;
        Rotatespeed = 0.0f;
        normalSpeed = 16;
        copChase = false;
        delay = 1;
        // z position of the next road segment; segments are placed 96 units apart.
        spawnSpot = 96;
        left = false;
        // The int overload of Random.Range gives 1 to 49 frames before the first pickup.
        boostDelay = Random.Range(1, 50);
        Camera.gameObject.GetComponent<Camera>().fieldOfView = 93.5f;
    }

    void OnTriggerEnter(Collider col) {
        if (col.tag == "right" || col.tag == "vehicle") {
            health -= 1;


            // The hearts are children 0 to 2: health 2 dims child 2, health 1 dims child 1 and
            // health 0 dims child 0.
            if (health == 2) {
                hearts.transform.GetChild(2).gameObject.GetComponent<CanvasGroup>().alpha = .4f;
            }
            else if (health == 1) {
                hearts.transform.GetChild(1).gameObject.GetComponent<CanvasGroup>().alpha = .4f;
            }
            else if (health == 0) {
                hearts.transform.GetChild(0).gameObject.GetComponent<CanvasGroup>().alpha = .4f;
            }

            // A hit during a boost or an ongoing chase sends no new police car. Otherwise one
            // appears 1.2 units behind the player at x 0.
            if (!copChase && !boost) {
                copChase = true;
                Vector3 place = new Vector3(0, 0, transform.position.z - 1.2f);
                PlaySound(source2, 3);
                PlaySound(source3, 5);
                // source3 plays clip 5 and fades it out over 5 seconds.
                StartCoroutine(FadeOut(source3, 5));
                Instantiate(cop, place, Quaternion.identity);
            }
            normalSpeed -= .3f;
            speed -= .3f;
            PlaySound(source, 0);
            Instantiate(part, col.transform.position, Quaternion.identity);
            // Removes the whole object that the hit collider belongs to, not just the collider.
            Destroy(col.gameObject.transform.parent.gameObject);
        }
        else if (col.tag == "moneys") {
            // Coins per pickup rise with the score: 10 below 10 points, 20 from 10 to 19 points,
            // and 50 from 20 points on.
            if (ScoreManager.textScore < 10) {
                Data.dataManagement.CoinsCollected += 10;
            }
            else if (ScoreManager.textScore < 20) {
                Data.dataManagement.CoinsCollected += 20;
            }
            else {
                Data.dataManagement.CoinsCollected += 50;
            }
            Destroy(col.gameObject.transform.parent.gameObject);
            PlaySound(source, 1);

        }
        else if (col.tag == "boost") {
            StartCoroutine(FadeOut(source2, 1f));
            // A boost adds 30 to the target speed, once while it lasts. FixedUpdate takes it back
            // once speed comes within 2 of the target.
            if (!boost) {
                normalSpeed += 30;
            }
            boost = true;
            Destroy(col.gameObject);
            PlaySound(source, 4);
            GameObject bonusText = Instantiate(morePoints);
            bonusText.transform.position = new Vector2(morePoints.transform.position.x + Random.Range(-20, 20), morePoints.transform.position.y+ Random.Range(-20, 20));
            bonusText.transform.SetParent(canvas);
            // Bonus points run from 2 to 5, because the int Random.Range excludes its upper bound.
            int rand = Random.Range(2, 6);
            bonusText.GetComponent<Text>().text = "+" + rand.ToString();
            ScoreManager.textScore += rand;
            // Keeps the high score current, the same way ScoreManager does for timed points.
            if (ScoreManager.textScore > Data.dataManagement.HighScore) {
                Data.dataManagement.HighScore = ScoreManager.textScore;
            }
            bonusText.GetComponent<RectTransform>().anchoredPosition = new Vector2(130+Random.Range(-20, 20), 140+ Random.Range(-20, 20));

        }
        else if(col.tag == "kill") {
            PlaySound(source, 1);
            StartCoroutine(FadeOut(source2, 1f));
            GameObject police = GameObject.FindGameObjectWithTag("police");
            Destroy(col.gameObject.transform.parent.gameObject);
            // With no police car present, the pickup is only consumed and the chase flag stays as
            // it is.
            if(police!= null) {
                copChase = false;
                PlaySound(source, 0);
                Instantiate(part, police.transform.position, Quaternion.identity);
                Destroy(police);
            }
            
        }
        }
    void OnCollisionEnter(Collision col) {
        if (col.collider.tag == "dead") {
            StartCoroutine(FadeOut(source2, 1f));
            Game_Init.gameGoing = false;
            Game_Init.gameOver = true;
            // Only this ending can show an interstitial ad; running out of health ends the run
            // without one.
            StartCoroutine(ShowAd());
        }
    }
    // Update is called once per frame
    void Update() {
        if (health <= 0) {
            StartCoroutine(FadeOut(source2, 1f));
            Game_Init.gameGoing = false;
            Game_Init.gameOver = true;
        }
        if (Game_Init.gameGoing) {
            // The spawn timers count frames, not seconds, and only while the run is going.
            delay -= 1;
            boostDelay -= 1;
        }
        if(PlayerPrefs.GetInt("sound") == 1) {
            source2.mute = false;
            source.mute = false;
        }
        else if (PlayerPrefs.GetInt("sound") == 0) {
            source2.mute = true;
            source.mute = true;

        }
        // The first tap starts the run. Every tap, including that first one, flips the steering
        // side.
        if (Input.GetMouseButtonDown(0)) {
            if (!Game_Init.gameGoing && !Game_Init.gameOver) {
                Game_Init.gameGoing = true;
            }
            left = !left;

        }
        // Example: spawnSpot starts at 96, so once the car passes z 56 a segment is placed at z
        // 96, and the next trigger point becomes z 152.
        if (transform.position.z > spawnSpot - 40) {
            Instantiate(town, new Vector3(town.transform.position.x, town.transform.position.y, spawnSpot), Quaternion.identity);
            spawnSpot += 96;

        }
        if (delay <= 0) {
            // Vehicles spawn 23 units ahead in a random lane, at first every 40 to 109 frames. As
            // ScoreManager shrinks max, traffic gets denser.
            delay = Random.Range(min, max);
            int type = Random.Range(0, vehicles.Length);
            Vector3 place = new Vector3(carsSpawnx[Random.Range(0, carsSpawnx.Length)],-.67f, transform.position.z+23);
            Instantiate(vehicles[type], place, Quaternion.identity);
        }
        if (boostDelay <= 0) {
            boostDelay = Random.Range(70, 120);
            int type = Random.Range(0, boosts.Length);
            Vector3 place;
            // Pickup type 0 sits at height 0.5 and every other type at 0.8.
            if (type == 0) {
                place = new Vector3(extrax[Random.Range(0, extrax.Length)], .50f, transform.position.z + 23);
            }
            else {
                place = new Vector3(extrax[Random.Range(0, extrax.Length)], .80f, transform.position.z + 23);
            }
            Instantiate(boosts[type], place, Quaternion.identity);
        }

        if (!Game_Init.gameGoing && Game_Init.gameOver) {
            if (!source2.isPlaying) {
                PlaySound(source2, 3);
            }
            // After the run ends, the view narrows from 93.5 to 75 degrees at 200 degrees per
            // second.
            Camera.gameObject.GetComponent<Camera>().fieldOfView = Mathf.MoveTowards(Camera.gameObject.GetComponent<Camera>().fieldOfView, 75, Time.deltaTime * 200);
        }


    }

    void FixedUpdate() {
        // rotation.y is a quaternion component, not an angle in degrees. Turning stops once it
        // leaves the .49 to .91 band in the steered direction.
        if (transform.rotation.y < .91f && left && Game_Init.gameGoing) {
            // The turn per step is a quarter of Rotatespeed. Rotatespeed itself eases toward
            // normalSpeed only while no boost is active.
            transform.Rotate(0, -Rotatespeed/4, 0);
        }
        else if (transform.rotation.y > .49f && !left && Game_Init.gameGoing) {
            transform.Rotate(0, Rotatespeed/4, 0);
        }



        if (speed < normalSpeed && Game_Init.gameGoing) {
            if (boost) {
                // While boosting, speed eases six times faster.
                speed = Mathf.Lerp(speed, normalSpeed, Time.deltaTime * 6);
            }
            else if (!boost) {
                speed = Mathf.Lerp(speed, normalSpeed, Time.deltaTime);
                Rotatespeed = Mathf.Lerp(Rotatespeed, normalSpeed, Time.deltaTime);
            }
            // Example: a target of 16 raised to 46 ends the boost once speed reaches 44 and
            // restores the target to 16, so the branch below then eases speed down.
            if (speed >= normalSpeed - 2 && boost) {
                boost = false;
                normalSpeed -= 30;
            }
        }
        else if (speed > normalSpeed && Game_Init.gameGoing) {
            speed = Mathf.Lerp(speed, normalSpeed, Time.deltaTime * 3);
        }

        camPos = Camera.position;
        // The camera follows at a fixed x and z offset and keeps its own height.
        camPos.x = transform.position.x + xOffset;
        camPos.z = transform.position.z + zOffset;
        Camera.position = camPos;


        if (Game_Init.gameGoing) {
            // Velocity is written only while the run is going.
            Vector3 pos = transform.right * speed;
            GetComponent<Rigidbody>().velocity = pos;

        }

    }

    public static IEnumerator FadeOut(AudioSource audioSource, float FadeTime) {
        float startVolume = audioSource.volume;

        while (audioSource.volume > 0) {
            // Volume drops by startVolume*deltaTime/FadeTime each frame, so it reaches 0 after
            // about FadeTime seconds.
            audioSource.volume -= startVolume * Time.deltaTime / FadeTime;

            yield return null;
        }

        // The volume is restored after stopping so that the source plays at its full level next
        // time.
        audioSource.Stop();
        audioSource.volume = startVolume;
    }

    void PlaySound(AudioSource src, int i) {
        if (PlayerPrefs.GetInt("sound") == 1) {
            src.clip = sounds[i];
            src.Play();
        }
    }

    public static IEnumerator ShowAd() {
        yield return new WaitForSeconds(.5f);
        if (Advertisement.IsReady()) {
            // Random.Range(1, 10) yields 1 to 9, so an ad is shown on 2 out of 9 such endings.
            int rand = Random.Range(1, 10);
            print(rand);
            if (rand <= 2) {
                Advertisement.Show("video");

            }
        }
        
        

    }
}
