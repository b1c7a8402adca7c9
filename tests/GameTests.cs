/*
 * Plays the game end to end by sending text commands through Program.Do and stepping the engine
 * one frame at a time with Engine.RunFrame, then reads static game fields and scene objects to
 * check saving, the showroom, scoring, pickups, traffic, crashes and the ad. Each test first calls
 * Scenes.Start with its own new temporary directory, so the save file is written under that
 * directory and a test begins without one. The helpers shape the run: Drive keeps the car out of
 * harm's way, Crash puts it against the roadside, and Meet places a prefab on the car so that the
 * next frame handles the contact.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a new game through the scenes as the example builds them.
/// </summary>
public class GameTests
{
    /// <summary>
    /// xUnit makes a new instance for each test, so every test gets a directory of its own.
    /// </summary>
    readonly string dir = Directory.CreateTempSubdirectory().FullName;

    public GameTests()
    {
        // The constructor runs before every test body, so each test starts from a new game.
        Scenes.Start(dir, 1);
    }

    /// <summary>
    /// The car is looked up by tag on every use, so after a scene load this returns the new car, as
    /// the check of the name "Car 2" relies on.
    /// </summary>
    static GameObject Car => GameObject.FindGameObjectWithTag("Player");

    static PlayerMove Player => Car.GetComponent<PlayerMove>();

    static int Coins => Data.dataManagement.CoinsCollected;

    /// <summary>
    /// Unlike Drive, this leaves the car where the frame put it, so steering and collisions act
    /// freely.
    /// </summary>
    static void Frames(int n)
    {
        for (int i = 0; i < n; i++) {
            Engine.RunFrame();
        }
    }

    /// <summary>
    /// Runs frames with the car held at x = -7, clear of traffic lanes, pickups and roadsides.
    /// </summary>
    static void Drive(int n)
    {
        for (int i = 0; i < n; i++) {
            Engine.RunFrame();
            // The reset happens after each frame and keeps z, so the car still moves forward while
            // its sideways drift is undone.
            Car.transform.position = new Vector3(-7, 0, Car.transform.position.z);
        }
    }

    /// <summary>
    /// Puts a copy of the prefab on the car, to be met in the next frame.
    /// </summary>
    static void Meet(GameObject prefab) => Object.Instantiate(prefab, Car.transform.position, Quaternion.identity);

    /// <summary>
    /// Starts a run and puts the car against the left roadside.
    /// </summary>
    static void Crash()
    {
        Program.Do("tap");
        Car.transform.position = new Vector3(-13.2f, 0, Car.transform.position.z);
        // One frame is enough for the contact to end the run, as the roadside test checks right
        // after calling this.
        Frames(1);
    }

    [Fact]
    public void DataSavedIsLoadedAgainAndASaveThatIsNotJsonChangesNothing()
    {
        Data saved = new GameObject("Data").AddComponent<Data>();
        saved.CoinsCollected = 250;
        saved.HighScore = 12;
        saved.Unlocked = new[] { 1, 1, 0, 0, 0, 0, 1 };
        saved.SaveData();
        Data loaded = new GameObject("Data").AddComponent<Data>();
        loaded.LoadData();
        Assert.Equal((250, 12), (loaded.CoinsCollected, loaded.HighScore));
        Assert.Equal(saved.Unlocked, loaded.Unlocked);

        // The save is replaced with text that is not JSON, then the value in memory is changed to
        // see whether loading touches it.
        File.WriteAllText(dir + "gameInfo.dat", "not json");
        loaded.CoinsCollected = 7;
        loaded.LoadData();
        // The 7 set in memory survives, so a save that fails to parse leaves the fields as they
        // were.
        Assert.Equal(7, loaded.CoinsCollected);
    }

    [Fact]
    public void ShowroomArrowsHideAtTheEndsOfTheRowAndTheCameraEasesToTheCar()
    {
        Crash();
        // Eighty frames after a crash the restart menu is up, which the menu commands need.
        Frames(80);
        Program.Do("cars");
        Assert.Equal("CarSelect", Scenes.current);
        // On the first car there is nothing further to the left, so that arrow is hidden.
        Assert.False(Scenes.showroom.left.gameObject.activeInHierarchy);
        Program.Do("right");
        // Checked straight after the click, the camera sits inside a band and not at one point,
        // which shows the move is spread over frames.
        Assert.InRange(Scenes.showroom.Cam.transform.position.z, 55.1f, 59.9f);
        for (int i = 0; i < 5; i++) {
            // With the earlier click this makes six moves right, from the first to the seventh
            // car, the last of the seven Unlocked entries.
            Program.Do("right");
        }
        Assert.False(Scenes.showroom.right.gameObject.activeInHierarchy);
        Assert.True(Scenes.showroom.left.gameObject.activeInHierarchy);
        Frames(120);
        Assert.Equal(30, Scenes.showroom.Cam.transform.position.z, 0.01);
    }

    [Fact]
    public void AnAffordableCarIsBoughtAndSavedAndADearOneCannotBe()
    {
        Crash();
        Frames(80);
        // 350 coins buys the second car at 100, leaving 250; the third car costs more than 250.
        Data.dataManagement.CoinsCollected = 350;
        Program.Do("cars");
        Program.Do("right");
        Program.Do("buy");
        Assert.Equal(250, Coins);
        // The purchase is saved at once, with the second entry of Unlocked now 1.
        Assert.Contains("\"Unlocked\":[1,1,0,0,0,0,0]", File.ReadAllText(dir + "gameInfo.dat"));

        Program.Do("right");
        Assert.False(Scenes.showroom.buy.interactable);
        // For a button that isn't interactable, Program.Do returns a message instead of clicking,
        // and the coins stay at 250.
        Assert.StartsWith("buy can't be clicked", Program.Do("buy"));
        Assert.Equal(250, Coins);
    }

    [Fact]
    public void PickingAnOwnedCarStartsTheRaceWithIt()
    {
        Crash();
        Frames(80);
        // A best score of 0 counts as a first run, which picks the first car again.
        Data.dataManagement.HighScore = 5;
        // 100 coins is exactly the second car's price, as the test above shows: 350 falls to 250.
        Data.dataManagement.CoinsCollected = 100;
        Program.Do("cars");
        Program.Do("right");
        Program.Do("buy");
        // The first buy pays for the car; the second, on a car now owned, starts the race with it.
        Program.Do("buy");
        Assert.Equal("main", Scenes.current);
        Assert.Equal("Car 2", Car.name);
    }

    [Fact]
    public void ATapStartsTheRunAndScoreAndSpeedRise()
    {
        // Frames pass without a tap and the run does not begin on its own.
        Frames(10);
        Assert.False(Game_Init.gameGoing);
        Program.Do("tap");
        Assert.True(Game_Init.gameGoing);
        Drive(100);
        // The first point comes at an even score, so the target speed rose.
        Assert.Equal(1, ScoreManager.textScore);
        Assert.Equal(16.2f, PlayerMove.normalSpeed, 3);
        Drive(90);
        Assert.Equal(2, ScoreManager.textScore);
        Assert.Equal(16.2f, PlayerMove.normalSpeed, 3);
        Drive(90);
        Assert.Equal(3, ScoreManager.textScore);
        // Between scores 2 and 3 the target speed steps from 16.2 to 16.4.
        Assert.Equal(16.4f, PlayerMove.normalSpeed, 3);
        // The high score label updates during the run, not only when it ends.
        Assert.Equal("3", Scenes.scores.High.transform.GetChild(0).GetComponent<Text>().text);
    }

    [Fact]
    public void EachTapFlipsTheSteering()
    {
        Program.Do("tap");
        Frames(30);
        // The first tap steers left, giving negative x velocity; the second steers right.
        Assert.True(Car.GetComponent<Rigidbody>().velocity.x < 0);
        Program.Do("tap");
        Frames(40);
        Assert.True(Car.GetComponent<Rigidbody>().velocity.x > 0);
    }

    [Fact]
    public void CoinsPayMoreAsTheScoreRises()
    {
        int[] scores = { 9, 19, 20 };
        int[] pay = { 10, 20, 50 };
        for (int i = 0; i < 3; i++) {
            // The score is set directly and no run is started, yet the coin still pays: a score of
            // 9 pays 10, 19 pays 20 and 20 pays 50.
            ScoreManager.textScore = scores[i];
            int before = Coins;
            Meet(Player.boosts[1]);
            Frames(1);
            Assert.Equal(before + pay[i], Coins);
        }
    }

    [Fact]
    public void ABoostRaisesTheTargetSpeedFor30AndGivesBonusPoints()
    {
        Program.Do("tap");
        Drive(5);
        float target = PlayerMove.normalSpeed;
        Meet(Player.boosts[0]);
        Drive(1);
        // The boost adds exactly 30 to the target recorded just before it.
        Assert.Equal(target + 30, PlayerMove.normalSpeed);
        Assert.InRange(ScoreManager.textScore, 2, 5);
        Transform label = null;
        foreach (Transform t in GameObject.FindGameObjectWithTag("canvas").transform) {
            // The loop leaves the last child of the canvas, the newest label.
            label = t;
        }
        Assert.Equal("+" + ScoreManager.textScore, label.GetComponent<Text>().text);
        // A second boost while the first lasts doesn't raise the target again.
        Meet(Player.boosts[0]);
        Drive(60);
        // Sixty frames after the second boost, the target is back to its value before the first.
        Assert.Equal(target, PlayerMove.normalSpeed);
    }

    [Fact]
    public void ATrafficHitCostsAHeartAndTheCopThatReachesThePlayerEndsTheRun()
    {
        Program.Do("tap");
        Drive(5);
        Meet(Player.vehicles[0]);
        Drive(1);
        Assert.Equal(2, Player.health);
        // Hearts are counted from the left, so losing one of three dims the third, at index 2, to
        // an alpha of 0.4.
        Assert.Equal(.4f, Scenes.game.hearts.transform.GetChild(2).GetComponent<CanvasGroup>().alpha);
        Assert.True(PlayerMove.copChase);
        Assert.NotNull(GameObject.FindGameObjectWithTag("police"));
        // Three frames later the cop has reached the car and the run is over.
        Drive(3);
        Assert.True(Game_Init.gameOver);
        Assert.False(Game_Init.gameGoing);
    }

    [Fact]
    public void AKillPickupRemovesTheCop()
    {
        Program.Do("tap");
        Drive(5);
        Meet(Player.vehicles[0]);
        Drive(1);
        Meet(Player.boosts[2]);
        Drive(1);
        Assert.Null(GameObject.FindGameObjectWithTag("police"));
        Assert.False(PlayerMove.copChase);
        Drive(10);
        // With the cop gone, ten more frames pass and the run goes on.
        Assert.True(Game_Init.gameGoing);
    }

    [Fact]
    public void ACrashIntoTheRoadsideEndsTheRunThenShowsTheAdAndTheRestartMenuAndSaves()
    {
        Assert.False(File.Exists(dir + "gameInfo.dat"));
        Crash();
        Assert.True(Game_Init.gameOver);
        Frames(50);
        // Fifty frames after the crash the ad button shows, while the restart menu waits until
        // frame 80.
        Assert.True(Scenes.game.ads.activeInHierarchy);
        Assert.False(Scenes.game.restartMenu.activeInHierarchy);
        Frames(30);
        Assert.True(Scenes.game.restartMenu.activeInHierarchy);
        Assert.True(File.Exists(dir + "gameInfo.dat"));
    }

    [Fact]
    public void RestartAndTheShowroomLoadTheirScenesWithOneMusicThatFollowsMute()
    {
        Crash();
        Frames(80);
        Program.Do("restart");
        Assert.False(Game_Init.gameOver);
        Assert.Equal(0, Car.transform.position.z);
        Program.Do("mute");
        // Exactly one music object must exist; its AudioSource is kept to see that the same one
        // stays muted after the next scene load.
        AudioSource music = ((BGMusic)Assert.Single(Object.FindObjectsOfType(typeof(BGMusic)))).GetComponent<AudioSource>();
        Assert.True(music.mute);
        Crash();
        Frames(80);
        Program.Do("cars");
        Assert.Equal("CarSelect", Scenes.current);
        Assert.Single(Object.FindObjectsOfType(typeof(BGMusic)));
        Assert.True(music.mute);
    }

    [Fact]
    public void TheRewardedAdPays100CoinsAndSavesThem()
    {
        Crash();
        Frames(50);
        // The ad is clicked at frame 50, before the restart menu; coins go from 0 to 100.
        Program.Do("ad");
        Assert.Equal(100, Coins);
        // Clicked before the restart menu came, the ad still leaves the menu to follow.
        Assert.True(Scenes.game.restartMenu.activeInHierarchy);
        Assert.Contains("\"CoinsCollected\":100", File.ReadAllText(dir + "gameInfo.dat"));
    }

    [Fact]
    public void TrafficDrivesAtItsLaneSpeedAndWhatIsLeftBehindIsRemoved()
    {
        float[] lanes = { -4, 0, 3.5f };
        float[] speeds = { 5, 3, 2 };
        Transform[] ahead = lanes.Select(x => Object.Instantiate(Player.vehicles[1], new Vector3(x, -.67f, 40), Quaternion.identity).transform.GetChild(0)).ToArray();
        Transform oncoming = Object.Instantiate(Player.vehicles[0], new Vector3(-4, -.67f, 40), Quaternion.identity).transform.GetChild(0);
        // After 61 frames each car ahead has moved forward by its lane speed: lane -4 by 5, lane 0
        // by 3 and lane 3.5 by 2. The oncoming car in lane -4 has moved back by 5, to z 35.
        Frames(61);
        for (int i = 0; i < 3; i++) {
            Assert.Equal(40 + speeds[i], ahead[i].position.z, 2);
        }
        Assert.Equal(35, oncoming.position.z, 2);

        // A vehicle, a town piece and a part are placed well behind the car so that they are
        // cleaned up.
        Object.Instantiate(Player.vehicles[0], new Vector3(0, -.67f, -51), Quaternion.identity);
        Object.Instantiate(Player.town, new Vector3(0, 0, -151), Quaternion.identity);
        Object.Instantiate(Player.part);
        Frames(69);
        // Of the five vehicles placed, four are still counted, so the one behind the car is gone.
        Assert.Equal(4, Object.FindObjectsOfType(typeof(Vehicles)).Length);
        Assert.Single(Object.FindObjectsOfType(typeof(Destroy)));
        Assert.Single(Object.FindObjectsOfType(typeof(DestroyPart)));
        Frames(1);
        // The part goes exactly one frame later, on the 70th frame after it was made.
        Assert.Empty(Object.FindObjectsOfType(typeof(DestroyPart)));
    }

    [Fact]
    public void TheAdButtonSlidesInAndAlternatesItsColours()
    {
        Crash();
        while (!Scenes.game.ads.activeInHierarchy) {
            Frames(1);
        }
        Falshing flashing = Scenes.game.ads.GetComponent<Falshing>();
        Image image = Scenes.game.ads.GetComponent<Button>().image;
        Frames(39);
        Assert.Equal(flashing.flash[0], image.color);
        // By frame 39 the button has slid to within 0.03 of an x of 0.
        Assert.InRange(Scenes.game.ads.GetComponent<RectTransform>().anchoredPosition.x, -0.03f, 0);
        Frames(1);
        Assert.Equal(flashing.flash[1], image.color);
        Frames(20);
        // The colours alternate: flash[1] shows for the 40th frame and flash[0] again twenty
        // frames later.
        Assert.Equal(flashing.flash[0], image.color);
    }
}
