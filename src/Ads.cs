/*
 * Shows a rewarded video when its button is clicked. Only a finished viewing pays out: it adds 100
 * coins and saves them at once.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class Ads : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void clicked()
    {
        if (Advertisement.IsReady())
        {
            // Set before the ad plays so that Game_Init replaces the ad button with the restart
            // menu.
            Game_Init.shownAd = true;
            Advertisement.Show("rewardedVideo", new ShowOptions() { resultCallback = HandleAdResult });
        }
    }

    private void HandleAdResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Data.dataManagement.CoinsCollected += 100;
                Data.dataManagement.SaveData();
                break;
            // Failed and skipped views give nothing.
            case ShowResult.Failed:
                break;
            case ShowResult.Skipped:
                break;
        }
    }
}
