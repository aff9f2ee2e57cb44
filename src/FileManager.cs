/*
 * Resolves and reads game files from two roots: the read-only streaming-assets folder and the
 * writeable persistent-data folder. Reads by relative path prefer a copy in the writeable folder.
 * The single instance builds the platform asset-bundle folders under both roots on first request.
 * Full-path reads block until a WWW request finishes, and the MD5 helpers return lowercase hex.
 */
using System.IO;
using System.Security.Cryptography;
using UnityEngine;

public class FileManager
{
    private string read_only_path = Application.streamingAssetsPath + "/";
    private string writeable_path = Application.persistentDataPath + "/";
    private string assetbundle_read_only_path = string.Empty;
    private string assetbundle_writeable_path = string.Empty;

    static private FileManager instance = null;
    static public FileManager Instance()
    {
        if (instance == null)
        {
            instance = new FileManager();
            instance.Init();
        }
        return instance;
    }

    public void Init()
    {
        // The whole subpath, platform name included, is lowercased before being joined to each
        // root.
        string temp_str = "assetbundles/" + AssetBundles.Utility.GetPlatformName() + "/assets/";
        temp_str = temp_str.ToLower();
        assetbundle_read_only_path = GetReadOnlyPath() + temp_str;
        assetbundle_writeable_path = GetWriteablePath() + temp_str;
    }

    public string GetReadOnlyPath()
    {
        return read_only_path;
    }

    public string GetWriteablePath()
    {
        return writeable_path;
    }

    public string GetBundleReadOnlyPath()
    {
        return assetbundle_read_only_path;
    }

    public string GetBundleWriteablePath()
    {
        return assetbundle_writeable_path;
    }

    public string ReadAllTextByFullPath(string path)
    {
        WWW www = new WWW(path);
        // Polls until the request completes, so the caller is blocked for the whole load.
        while (!www.isDone)
        {
        }
        string text = www.text;
        www.Dispose();
        return text;
    }

    public byte[] ReadAllBytesByFullPath(string path)
    {
        WWW www = new WWW(path);
        while (!www.isDone)
        {
        }
        byte[] bytes = www.bytes;
        www.Dispose();
        return bytes;
    }

    public string ReadAllText(string path)
    {
        string tmpPath = GetWriteablePath();
        string orgPath = GetReadOnlyPath();
        tmpPath += path;
        orgPath += path;

        if (File.Exists(tmpPath))
        {
            return File.ReadAllText(tmpPath);
        }
        else
        {
            return ReadAllTextByFullPath(orgPath);
        }
    }

    public byte[] ReadAllBytes(string path)
    {
        string tmpPath = GetWriteablePath();
        string orgPath = GetReadOnlyPath();
        tmpPath += path;
        orgPath += path;

        if (File.Exists(tmpPath))
        {
            return File.ReadAllBytes(tmpPath);
        }
        else
        {
            return ReadAllBytesByFullPath(orgPath);
        }
    }

    public void WriteAllBytes(string path, byte[] bytes)
    {
        // Takes a full path, unlike ReadAllBytes, which takes one relative to the roots.
        File.WriteAllBytes(path, bytes);
    }

    public static string GetFileMD5(string path)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        FileStream fs = new FileStream(path, FileMode.Open);
        byte[] data = md5.ComputeHash(fs);
        fs.Close();
        string fileMd5 = string.Empty;
        for (var i = 0; i < data.Length; i++)
        {
            // X2 gives two uppercase hex digits per byte, so the 16-byte MD5 becomes 32 characters
            // before being lowercased.
            fileMd5 += string.Format("{0:X2}", data[i]);
        }

        return fileMd5.ToLower();
    }
    public static string GetBytesMD5(byte[] data)
    {
        MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
        data = md5.ComputeHash(data);
        string fileMd5 = string.Empty;
        for (var i = 0; i < data.Length; i++)
        {
            fileMd5 += string.Format("{0:X2}", data[i]);
        }

        return fileMd5.ToLower();
    }
}
