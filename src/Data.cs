/*
 * Holds the high score, coins and unlocked cars in one object that persists across scenes and is
 * reached through the static dataManagement. It saves and loads them as JSON in a file under
 * Application.persistentDataPath.
 */
using System;
using System.IO;
using UnityEngine;

[Serializable]
public class Data : MonoBehaviour
{
    public static Data dataManagement;
    public int[] Unlocked;
    public int HighScore;
    public int CoinsCollected;
    // Start is called before the first frame update
    void Awake() {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        // The most recent Awake sets this reference, and the object survives scene loads.
        dataManagement = this;
        DontDestroyOnLoad(gameObject);
        if(Unlocked == null) {
            SaveData();
        }

    }

    public void SaveData() {
        gameData data = new gameData();
        data.HighScore = HighScore;
        data.CoinsCollected = CoinsCollected;
        data.Unlocked = Unlocked;

        File.WriteAllText(Application.persistentDataPath + "gameInfo.dat", JsonUtility.ToJson(data));
    }

    public void LoadData() {

        // A missing file, JSON that throws ArgumentException or a null result leaves the current
        // values untouched.
        if (File.Exists(Application.persistentDataPath + "gameInfo.dat")) {
            gameData data;
            try {
                data = JsonUtility.FromJson<gameData>(File.ReadAllText(Application.persistentDataPath + "gameInfo.dat"));
            }
            catch (ArgumentException) {
                return;
            }
            if (data == null) {
                return;
            }
            HighScore = data.HighScore;
            CoinsCollected = data.CoinsCollected;
            Unlocked = data.Unlocked;
        }

    }

}

[Serializable]
class gameData {
    public int HighScore;
    public int[] Unlocked;
    /// <summary>
    /// SerializeField makes JsonUtility write this internal field, which it would otherwise skip.
    /// </summary>
    [SerializeField]
    internal int CoinsCollected;
}
