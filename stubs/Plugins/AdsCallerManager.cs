// Stand-in for the ads service: it shows no ads. The game talks to it through PlayerPrefs: it
// writes "checkAds" = 1 (ads on) when it wakes, serves each request flag the game sets to 1 and
// clears it, answers a reward request with "RewardWacthed" = 1 (the reward was earned), and keeps
// whether its banner shows. See README.md.
using UnityEngine;

public class AdsCallerManager : MonoBehaviour
{
    public bool bannerShown;

    void Awake()
    {
        PlayerPrefs.SetInt("checkAds", 1);
    }

    void Update()
    {
        foreach (string request in new[] { "RewardAdCallDB", "PauseAdCallDB", "LvlCompleteAdCallDB", "LoadAdCallDB" })
        {
            if (PlayerPrefs.GetInt(request) == 1)
            {
                PlayerPrefs.SetInt(request, 0);
                Debug.Log("Ad served: " + request);
                if (request == "RewardAdCallDB")
                    PlayerPrefs.SetInt("RewardWacthed", 1);
            }
        }
    }

    public void RequestBanner()
    {
        bannerShown = true;
    }

    public void HideBanner()
    {
        bannerShown = false;
    }
}
