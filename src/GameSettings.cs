/*
 * Holds connection and asset-bundle settings in one ScriptableObject asset, loaded lazily from
 * Resources and cached in a static field; each server and asset path has a test counterpart beside
 * the useTestServer and useTestAssetURL flags.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "GameSettings", menuName = "ScriptableObjects/Settings", order = 1)]
public class GameSettings : ScriptableObject
{
    private static GameSettings instance;

    public static GameSettings Instance
    {
        get
        {
            if (instance == null)
            {
                // A missing or mistyped asset gives null, so loading is retried on the next
                // access.
                instance = Resources.Load("GameAssets/GameSettings") as GameSettings;
            }
            return instance;
        }
    }

    public string buildName;
    public string host;
    public int port;
    public string zone;
    public string testHost;
    public int testPort;
    public string testZone;
    public string buildPath;
    public string assetBundlePath;
    public string testAssetBundlePath;

    public string restUrl;

    public bool useTestServer;
    public bool useTestAssetURL;
}
