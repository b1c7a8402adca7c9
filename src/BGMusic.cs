/*
 * Keeps one music player alive across scene loads, and every frame mutes or unmutes it from the
 * "sound" preference, where 1 means on and 0 means off.
 */
using UnityEngine;

public class BGMusic : MonoBehaviour
{
    private void Awake()
    {
        // A copy that arrives with a reloaded scene finds the object already kept alive and
        // removes itself.
        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
            return;
        }
        DontDestroyOnLoad(gameObject);
        AudioSource source = GetComponent<AudioSource>();
        if (source.clip != null && source.time == 0 && PlayerPrefs.GetInt("sound") == 0)
        {
            GetComponent<AudioSource>().mute = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so the music stays muted until "sound"
        // is set to 1.
        if (PlayerPrefs.GetInt("sound") == 1)
        {
            GetComponent<AudioSource>().mute = false;
        }
        else if (PlayerPrefs.GetInt("sound") == 0)
        {
            GetComponent<AudioSource>().mute = true;

        }

    }
}
