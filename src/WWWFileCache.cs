/*
 * Reads a file from a copy under persistentDataPath when one exists and otherwise from the URL.
 * SaveCache writes a finished download that has no error to that path.
 */
using UnityEngine;
using System.IO;


public class WWWFileCache
{
    public static WWW LoadFromCacheOrDownload(string url, string localPath)
    {
        string path = Application.persistentDataPath + "/" + localPath;

        if (File.Exists(path))
            return new WWW("file://" + path);
        else
            return new WWW(url);
    }

    public static void SaveCache(string localPath, WWW www)
    {        
        if (www.isDone && string.IsNullOrEmpty(www.error))
        {
            string path = Application.persistentDataPath + "/" + localPath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));

            // An existing file is never overwritten, so an older cached copy stays in place.
            if (!File.Exists(path))
                File.WriteAllBytes(path, www.bytes);
        }
    }
}
