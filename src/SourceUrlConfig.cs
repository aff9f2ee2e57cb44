/// <summary>
/// Where FileUpdateManager finds the resource server and its CDN.
/// </summary>
[System.Serializable]
public class SourceUrlConfig
{
    public string google_play_source_url;
    public string google_play_source_cdn_url;
}
