// Stand-in for the native share plugin: there is no share sheet here, so it prints what it shares.
// See README.md.
using UnityEngine;

public static class SocialNetworks
{
    public static void ShareURL(string title, string url) => Debug.Log("Share " + title + url);
}
