// Stand-in for the Google Play OBB downloader (global GooglePlayDownloader): there is no store or expansion file here.
using UnityEngine;

public static class GooglePlayDownloader
{
    public static void FetchOBB() => Debug.Log("GooglePlayDownloader: no Google Play store here, nothing to fetch");

    /// <summary>The main expansion file's path, or null while there is none (always, here).</summary>
    public static string GetMainOBBPath(string expansionFilePath) => null;
}
