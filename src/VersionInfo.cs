/*
 * Builds a display version string and a client version id. It prefers the cloud build manifest in
 * Resources and otherwise falls back to the text asset it is given. ClientVersion joins a platform
 * code and a build id.
 */
using SimpleJSON;
using System;
using UnityEngine;

public static class VersionInfo
{
    private static string _clientVersion;

    private static string _versionString;
    public static string VersionString
    {
        get
        {
            return _versionString;
        }
    }

    public static string ClientVersion
	{
		get
		{
			return _clientVersion;
		}
	}

    public static void LoadVersionInfo(TextAsset mobileVersionInfo)
    {
        string ucBuildId;

        TextAsset cloudBuildInfo = Resources.Load("UnityCloudBuildManifest.json") as TextAsset;
        if (cloudBuildInfo != null)
        {
            var manifest = JSON.Parse(cloudBuildInfo.text);
            ucBuildId = manifest["buildNumber"].Value;
            _versionString = string.Format("{0} : {1}", manifest["scmBranch"].Value, manifest["buildNumber"].Value);
        }
        else
        {
            // The fallback text has the form "version#buildId". "1.2#abc" gives version "1.2" and
            // id "abc"; with no '#' the id is empty.
            string[] versionParams = mobileVersionInfo.text.Split('#');
            _versionString = versionParams[0];
            ucBuildId = versionParams.Length > 1 ? versionParams[1] : string.Empty;
        }

        // On Android with id "abc" this gives "and-abc".
        _clientVersion = string.Format("{0}-{1}", GetPlatformId(), ucBuildId);
    }

    private static string GetPlatformId()
    {
        switch (Application.platform)
        {
            case RuntimePlatform.Android:
                return "and";

            case RuntimePlatform.IPhonePlayer:
                return "ios";

            // Every other platform, the editor included, is reported as "web".
            default:
                return "web";
        }
    }
}
