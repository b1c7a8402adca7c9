// Does the engine's part for the game: builds the objects of its two scenes in code, as the
// engine would from the scene files, and hands the scripts their fields.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// The scene last built, and what its buttons do when clicked.
    /// </summary>
    public static string current;
    /// <summary>
    /// Rebuilt by each scene's build, so it holds only the current scene's buttons. Each key is the
    /// exact, case-sensitive first word Program.Do looks up, paired with the button it checks and
    /// the action it calls.
    /// </summary>
    public static Dictionary<string, (Button button, Action click)> buttons;
    /// <summary>
    /// Set by BuildMain and left as they are when CarSelect loads, so after a load they point at
    /// scripts whose objects are gone.
    /// </summary>
    public static Game_Init game;
    public static ScoreManager scores;
    public static CarSelect showroom;

    /// <summary>
    /// Starts a new game: saves go to dataPath, and seed fixes the random numbers.
    /// </summary>
    public static void Start(string dataPath, int seed)
    {
        // Reset comes first, so objects from an earlier game neither take part in frames nor stay
        // findable by tag.
        Engine.Reset();
        Directory.CreateDirectory(dataPath);
        // PlayerPrefs rereads its file whenever this path changes, so setting it before any script
        // starts makes every save and load use dataPath.
        Application.persistentDataPath = dataPath;
        // The same seed replays the same Random.Range results, and so the same run for the same
        // commands.
        UnityEngine.Random.InitState(seed);
        Engine.AddScene("main", BuildMain);
        Engine.AddScene("CarSelect", BuildCarSelect);
        // This only marks the load as pending; the builder registered above runs at the end of the
        // next frame.
        SceneManager.LoadScene("main");
        // One frame loads the scene, the next starts its scripts.
        Engine.RunFrame();
        Engine.RunFrame();
    }

    static void BuildMain()
    {
        current = "main";
        // One entry for each of the seven cars built below, with only the first one set to 1.
        Make("Data").AddComponent<Data>().Unlocked = new int[] { 1, 0, 0, 0, 0, 0, 0 };
        GameObject music = Make("Music");
        // The AudioSource is added before BGMusic, so BGMusic finds it with GetComponent; Status
        // reads its mute flag.
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
        music.AddComponent<BGMusic>();
        // Made before the canvas, so Game_Init hides the ad button before its scripts start.
        GameObject manager = Make("Game");
        game = manager.AddComponent<Game_Init>();
        scores = manager.AddComponent<ScoreManager>();
        // The MainCamera tag lets scripts find it with FindGameObjectWithTag.
        Make("Main Camera", null, "MainCamera").AddComponent<Camera>();

        Transform canvas = Make("Canvas", null, "canvas").transform;
        game.hearts = Make("Hearts", canvas, "heart");
        for (int i = 0; i < 3; i++) {
            // A CanvasGroup's alpha starts at 1, so all three hearts count as full until a script
            // lowers one.
            Make("Heart", game.hearts.transform).AddComponent<CanvasGroup>();
        }
        scores.score = Labels("Score", canvas);
        scores.High = Labels("Best", canvas);
        scores.money = Labels("Money", canvas);
        // Restart and Cars are children of this menu, so they count as shown only while the menu
        // is active in the hierarchy.
        game.restartMenu = Ui("Restart menu", canvas);
        Button restart = Button("Restart", game.restartMenu.transform);
        Button cars = Button("Cars", game.restartMenu.transform);
        Button mute = Button("Mute", canvas);
        Button ad = Button("Ad", canvas);
        game.ads = ad.gameObject;
        ad.GetComponent<RectTransform>().anchoredPosition = new Vector2(-300, -120);
        Ads ads = game.ads.AddComponent<Ads>();
        game.ads.AddComponent<Falshing>().flash = new Color32[] { new Color32(255, 200, 0, 255), new Color32(255, 255, 255, 255) };
        // Keys are lowercase. Typing "Restart" matches no key and prints the command list.
        buttons = new Dictionary<string, (Button, Action)> {
            ["ad"] = (ad, ads.clicked), ["restart"] = (restart, game.restart), ["cars"] = (cars, game.carSelect), ["mute"] = (mute, game.mute),
        };

        GameObject road = Engine.Prefab("Road");
        road.AddComponent<Destroy>();
        // Roadsides beyond the pickups' x = -12.2 and the traffic's x = 3.5; a segment is 96 long.
        foreach (float x in new[] { -14f, 5f }) {
            // Roadsides are children, so every copy of the road brings its own pair. The road sits
            // at the origin, so the local x set next is also the world x.
            GameObject side = Make("Roadside", road.transform, "dead");
            side.transform.position = new Vector3(x, 0, 0);
            // A solid box with no Rigidbody, so it only registers a hit against a car's solid box.
            // It spans x -14.5 to -13.5 for the left side and 4.5 to 5.5 for the right.
            side.AddComponent<BoxCollider>().size = new Vector3(1, 4, 96);
        }
        UnityEngine.Object.Instantiate(road);

        GameObject burst = Engine.Prefab("Burst");
        burst.AddComponent<DestroyPart>();
        GameObject cop = Engine.Prefab("Cop");
        cop.tag = "police";
        cop.AddComponent<copChase>().part = burst;
        cop.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
        GameObject label = Engine.Prefab("Bonus");
        // The RectTransform replaces the Transform, so it has to be added while the object has no
        // parent.
        label.AddComponent<RectTransform>();
        label.AddComponent<Text>();

        // Boost is tagged on the prefab itself; Coins and Kill are tagged on a child, which
        // carries their trigger box.
        GameObject[] pickups = { Pickup("Boost", "boost", false), Pickup("Coins", "moneys", true), Pickup("Kill", "kill", true) };
        GameObject[] traffic = { Traffic("vehicle"), Traffic("right") };
        // The order of the names fixes each clip's index in the array that every car gets.
        AudioClip[] sounds = Clips("crash", "coin", "engine", "chase", "boost", "siren");
        game.players = new GameObject[7];
        for (int i = 0; i < 7; i++) {
            GameObject car = Engine.Prefab("Car " + (i + 1));
            car.tag = "Player";
            car.transform.position = new Vector3(-7, 0, 0);
            // A turn of 270 about y points the car's right, (1, 0, 0), along (0, 0, 1), the z axis
            // the road runs on.
            car.transform.rotation = Quaternion.Euler(0, 270, 0);
            car.AddComponent<Rigidbody>();
            // A Rigidbody with a solid box, so touching a roadside stops the car and fires
            // OnCollisionEnter on both sides.
            car.AddComponent<BoxCollider>().size = new Vector3(1, 1, 2);
            PlayerMove move = car.AddComponent<PlayerMove>();
            move.town = road;
            move.boosts = pickups;
            move.vehicles = traffic;
            move.cop = cop;
            move.part = burst;
            move.morePoints = label;
            move.sounds = sounds;
            // Only prefabs are stored here; none of the seven is in the scene until a script
            // copies it with Instantiate.
            game.players[i] = car;
        }
    }

    static void BuildCarSelect()
    {
        current = "CarSelect";
        showroom = Make("CarSelect").AddComponent<CarSelect>();
        GameObject cam = Make("Main Camera", null, "MainCamera");
        cam.transform.position = new Vector3(0, 1, 60);
        showroom.Cam = cam.AddComponent<Camera>();
        showroom.cars = Make("Cars").transform;
        for (int i = 0; i < 7; i++) {
            GameObject car = Make("Car " + (i + 1), showroom.cars);
            // Car 1 sits at z 60, where the camera starts, and each later car sits 5 further back,
            // down to car 7 at z 30.
            car.transform.position = new Vector3(0, 0, 60 - 5 * i);
            Make("Body", car.transform).AddComponent<MeshRenderer>();
        }
        Transform canvas = Make("Canvas").transform;
        showroom.left = Button("Left", canvas);
        showroom.right = Button("Right", canvas);
        showroom.buy = Button("Buy", canvas);
        for (int i = 0; i < 3; i++) {
            // Status shows child 0's text while that child is active in the hierarchy, and
            // "(play)" otherwise.
            Ui("Price", showroom.buy.transform).AddComponent<Text>();
        }
        showroom.money = Labels("Money", canvas);
        showroom.palete = new Material { name = "palette" };
        showroom.black = new Material { name = "black" };
        showroom.locked = new Color32(90, 90, 90, 255);
        showroom.lockedText = new Color32(160, 40, 40, 255);
        showroom.unlocked = new Color32(40, 160, 40, 255);
        showroom.unlockedText = new Color32(255, 255, 255, 255);
        showroom.unlockedSprite = new Sprite { name = "play" };
        showroom.lockedSprite = new Sprite { name = "locked" };
        showroom.sounds = Clips("play", "move", "buy");
        buttons = new Dictionary<string, (Button, Action)> {
            ["left"] = (showroom.left, showroom.moveLeft), ["right"] = (showroom.right, showroom.moveRight), ["buy"] = (showroom.buy, showroom.buyPlay),
        };
    }

    static GameObject Make(string name, Transform parent = null, string tag = "Untagged")
    {
        GameObject o = new GameObject(name) { tag = tag };
        o.transform.SetParent(parent);
        return o;
    }

    /// <summary>
    /// The RectTransform is added before SetParent, as AddComponent requires.
    /// </summary>
    static GameObject Ui(string name, Transform parent)
    {
        GameObject o = new GameObject(name);
        o.AddComponent<RectTransform>();
        o.transform.SetParent(parent);
        return o;
    }

    static Button Button(string name, Transform parent)
    {
        GameObject o = Ui(name, parent);
        Button button = o.AddComponent<Button>();
        button.image = o.AddComponent<Image>();
        return button;
    }

    /// <summary>
    /// A group whose one child's Text a script writes.
    /// </summary>
    static GameObject Labels(string name, Transform parent)
    {
        GameObject group = Ui(name, parent);
        Ui(name, group.transform).AddComponent<Text>();
        return group;
    }

    static GameObject Pickup(string name, string tag, bool onChild)
    {
        GameObject pickup = Engine.Prefab(name);
        // With onChild false, the tag and trigger box go on the prefab itself.
        GameObject hit = onChild ? Make(name, pickup.transform) : pickup;
        hit.tag = tag;
        hit.AddComponent<BoxCollider>().isTrigger = true;
        return pickup;
    }

    /// <summary>
    /// A parent whose child, turned to drive along z, is the car.
    /// </summary>
    static GameObject Traffic(string tag)
    {
        GameObject traffic = Engine.Prefab("Traffic");
        GameObject car = Make("Car", traffic.transform, tag);
        car.transform.rotation = Quaternion.Euler(0, 270, 0);
        car.AddComponent<Vehicles>();
        // The Rigidbody makes the physics step test this trigger against every other box,
        // including the roadsides, which have no Rigidbody.
        car.AddComponent<Rigidbody>();
        BoxCollider box = car.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = new Vector3(1, 1.5f, 2);
        return traffic;
    }

    static AudioClip[] Clips(params string[] names) => Array.ConvertAll(names, n => new AudioClip { name = n });
}
