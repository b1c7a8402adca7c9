// Does the engine's part for the game: starts it, runs its frames and reads typed commands, one a
// line, printing after each a status line read from the scene's objects.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    public static void Main(string[] args)
    {
        string dataPath = args.Length > 0 ? args[0] : Path.Combine(Directory.GetCurrentDirectory(), "save");
        Scenes.Start(dataPath, args.Length > 1 ? int.Parse(args[1]) : Environment.TickCount);
        Console.WriteLine(Status());
        string line;
        while ((line = Console.ReadLine()) != null) {
            Console.WriteLine(Do(line));
        }
    }

    /// <summary>
    /// tap: a tap, then one frame; wait N: N frames; a button's name: a click on it, as long as
    /// it is shown and interactable, then two frames, so a scene it loads has started.
    /// </summary>
    public static string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string command = words.Length > 0 ? words[0] : "";
        if (command == "tap") {
            Engine.Tap();
            Engine.RunFrame();
        }
        else if (command == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames)) {
            for (int i = 0; i < frames; i++) {
                Engine.RunFrame();
            }
        }
        else if (Scenes.buttons.TryGetValue(command, out var b)) {
            if (!b.button.gameObject.activeInHierarchy || !b.button.interactable) {
                return command + " can't be clicked now | " + Status();
            }
            b.click();
            Engine.RunFrame();
            Engine.RunFrame();
        }
        else {
            return "commands here: tap, wait N, " + string.Join(", ", Scenes.buttons.Keys) + " | " + Status();
        }
        return Status();
    }

    public static string Status()
    {
        AudioSource music = ((BGMusic)UnityEngine.Object.FindObjectsOfType(typeof(BGMusic))[0]).GetComponent<AudioSource>();
        string shown = string.Join(" ", Scenes.buttons.Where(b => b.Value.button.gameObject.activeInHierarchy && b.Value.button.interactable).Select(b => b.Key));
        string end = " | buttons: " + shown + " | music " + (music.mute ? "muted" : "on");
        if (Scenes.current == "CarSelect") {
            CarSelect s = Scenes.showroom;
            Transform price = s.buy.transform.GetChild(0);
            return "showroom | money " + Text(s.money) + " | camera z " + s.Cam.transform.position.z.ToString("0.0")
                + " | buy " + (price.gameObject.activeInHierarchy ? price.GetComponent<Text>().text : "(play)") + end;
        }
        GameObject car = GameObject.FindGameObjectWithTag("Player");
        string state = Game_Init.gameOver ? "run over" : Game_Init.gameGoing ? "running" : "tap to start";
        int hearts = Enumerable.Range(0, 3).Count(i => Scenes.game.hearts.transform.GetChild(i).GetComponent<CanvasGroup>().alpha == 1);
        return "main: " + state + (PlayerMove.copChase ? ", cop chasing" : "") + " | score " + Text(Scenes.scores.score)
            + " best " + Text(Scenes.scores.High) + " money " + Text(Scenes.scores.money) + " | hearts " + hearts
            + " | " + car.name + " at x " + car.transform.position.x.ToString("0.0") + " z " + car.transform.position.z.ToString("0.0")
            + " speed " + PlayerMove.speed.ToString("0.0") + (Scenes.game.restartMenu.activeInHierarchy ? " | restart menu" : "") + end;
    }

    static string Text(GameObject group) => group.transform.GetChild(0).GetComponent<Text>().text;
}
