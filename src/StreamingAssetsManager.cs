/*
 * Updates downloadable assets by comparing a local project manifest with a remote version file.
 * When the versions differ, it gets the remote manifest from an earlier cached download or from
 * the network, downloads each asset whose md5 differs into a download cache, checks it against the
 * manifest, and moves it into the update folder. The new manifest is installed last, the cache is
 * deleted, and meta data is re-initialised. GetAsset and GetAssetFilePath let readers prefer an
 * updated copy over the bundled streaming asset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class StreamingAssetsManager : MonoBehaviour
{
    [Serializable]
    public class VersionManifest
    {
        public string packageUrl;
        public string remoteVersionUrl;
        public string remoteManifestUrl;
        public string version;
    }

    [Serializable]
    public class ManifestAsset
    {
        public string file;
        public string md5;
    }

    [Serializable]
    public class ProjectManifest
    {
        public string packageUrl;
        public string remoteVersionUrl;
        public string remoteManifestUrl;
        public string version;
        public ManifestAsset[] assets;
    }

    public enum UpdateEventType
    {
        ALREADY_UP_TO_DATE,
        UPDATE_START,
        UPDATE_PROGRESS,
        UPDATE_FINISH,
        UPDATE_ERROR
    }

    public delegate void OnUpdateEvent(UpdateEventType e, int downloadCount, int totalCount);

    // constant setting
    public static string LocalDataPath
    {
        // Root of updated files; the download cache is a subfolder of it.
        get { return Application.persistentDataPath + "/updateAssets"; }
    }

    //use this function(GetAsset) to get assets, instead of Application.streamingAssetsPath , use with callback
    public static WWW GetAsset(string path)
    {
        string fileProtocol = "file://";
        return new WWW(fileProtocol + GetAssetFilePath(path));
    }

    public static string GetAssetFilePath(string path)
    {
        // An updated copy wins over the bundled file, e.g. "project.manifest" resolves to the
        // update folder once an update has installed one.
        string updatePath = LocalDataPath + "/" + path;
        if (File.Exists(updatePath))
        {
            return updatePath;
        }
        return Application.streamingAssetsPath + "/" + path;
    }

    Coroutine m_updateCoroutine;

    private static bool IsInsideFolder(string baseFolder, string path)
    {
        // Appending a separator to the normalised base stops a sibling such as ".../updateAssetsX"
        // from matching. A name like "../x" resolves outside the base and fails the ordinal prefix
        // test.
        string fullBase = Path.GetFullPath(baseFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
        string fullPath = Path.GetFullPath(path);
        return fullPath.StartsWith(fullBase, StringComparison.Ordinal);
    }

    public void CheckUpdate(OnUpdateEvent callback)
    {
        // Only one update runs at a time; a new request stops the running one first.
        if (m_updateCoroutine != null)
        {
            StopCoroutine(m_updateCoroutine);
            m_updateCoroutine = null;
        }
        m_updateCoroutine = StartCoroutine(UpdateCo(callback));
    }

    IEnumerator UpdateCo(OnUpdateEvent callback)
    {
        string prefix = "file://";

        // Read through GetAsset, so after an earlier update the installed manifest in the update
        // folder is the one compared.
        var localProjectWWW = GetAsset("project.manifest");
        yield return localProjectWWW;
        if (!localProjectWWW.isDone || !string.IsNullOrEmpty(localProjectWWW.error))
        {
            callback(UpdateEventType.UPDATE_ERROR, 0, 0);
            yield break;
        }
        var localProject = JsonUtility.FromJson<ProjectManifest>(localProjectWWW.text);
        localProjectWWW.Dispose();

        var remoteVersionWWW = new WWW(localProject.remoteVersionUrl);
        yield return remoteVersionWWW;
		if (!remoteVersionWWW.isDone || !string.IsNullOrEmpty(remoteVersionWWW.error))
        {
            callback(UpdateEventType.UPDATE_ERROR, 0, 0);
            yield break;
        }
        var remoteVersion = JsonUtility.FromJson<VersionManifest>(remoteVersionWWW.text);
        remoteVersionWWW.Dispose();

        // Plain string equality: any difference, including an older remote version, starts an
        // update.
        if (remoteVersion.version == localProject.version)
        {
            callback(UpdateEventType.ALREADY_UP_TO_DATE, 0, 0);
            yield break;
        }

        string downloadPath = LocalDataPath + "/downloadCache";
        ProjectManifest remoteProject = null;

        var cacheProjectPath = downloadPath + "/project.manifest";
        if (File.Exists(cacheProjectPath))
        {
            var cacheProjectWWW = new WWW(prefix + cacheProjectPath);
            yield return cacheProjectWWW;
            if (cacheProjectWWW.isDone)
            {
                remoteProject = JsonUtility.FromJson<ProjectManifest>(cacheProjectWWW.text);
                // A cached manifest for another version means the cached files belong to it too,
                // so the whole cache is dropped.
                if (remoteProject.version != remoteVersion.version)
                {
                    Directory.Delete(downloadPath, true);
                    remoteProject = null;
                }
                cacheProjectWWW.Dispose();
            }
        }

        if (remoteProject == null)
        {
			var remoteProjectWWW = new WWW(remoteVersion.remoteManifestUrl);
            yield return remoteProjectWWW;
			if (!remoteProjectWWW.isDone || !string.IsNullOrEmpty(remoteProjectWWW.error))
			{
				callback(UpdateEventType.UPDATE_ERROR, 0, 0);
				yield break;
			}
            remoteProject = JsonUtility.FromJson<ProjectManifest>(remoteProjectWWW.text);

            // cache remote project manifest file
            Directory.CreateDirectory(downloadPath);
            // The raw bytes are kept so the same manifest can later be installed as the local one,
            // and a stopped update can resume with it.
            File.WriteAllBytes(cacheProjectPath, remoteProjectWWW.bytes);
            remoteProjectWWW.Dispose();
        }

        // download diff files
        var downloadList = new List<string>();

        var assetMd5 = new Dictionary<string, string>();
        for (int i = 0; i < localProject.assets.Length; ++i)
        {
            // Local md5s by file name; a remote file missing here gets a null md5 and so counts as
            // changed.
            assetMd5[localProject.assets[i].file] = localProject.assets[i].md5;
        }

        for (int i = 0; i < remoteProject.assets.Length; ++i)
        {
            string file = remoteProject.assets[i].file;
            string md5;
            assetMd5.TryGetValue(file, out md5);

            if (md5 != remoteProject.assets[i].md5)
            {
                var cachePath = downloadPath + "/" + file;

                // Any empty name or path leaving the cache or update folder aborts the whole
                // update before anything is downloaded.
                if (string.IsNullOrEmpty(file)
                    || !IsInsideFolder(downloadPath, cachePath)
                    || !IsInsideFolder(LocalDataPath, LocalDataPath + "/" + file))
                {
                    callback(UpdateEventType.UPDATE_ERROR, 0, 0);
                    yield break;
                }

                // skip files already in the download cache
                if (!File.Exists(cachePath))
                {
                    // Files already cached by an earlier run of the same version are not fetched
                    // again.
                    downloadList.Add(file);
                }
            }
        }

        callback(UpdateEventType.UPDATE_START, 0, downloadList.Count);

		for (int i = 0; i < downloadList.Count; ++i)
        {
			// The expected md5 is looked up again by file name in the remote manifest for each
			// download.
			var fileWWW = new WWW(remoteProject.packageUrl + "/" + downloadList[i]);
            yield return fileWWW;
            // a file whose md5 differs from the manifest's is not kept
            if (!fileWWW.isDone || !string.IsNullOrEmpty(fileWWW.error)
                || FileManager.GetBytesMD5(fileWWW.bytes) != Array.Find(remoteProject.assets, a => a.file == downloadList[i]).md5)
            {
                fileWWW.Dispose();
                callback(UpdateEventType.UPDATE_ERROR, 0, 0);
                yield break;
            }

            string writePath = downloadPath + "/" + downloadList[i];
            Directory.CreateDirectory(Path.GetDirectoryName(writePath));

            File.WriteAllBytes(writePath, fileWWW.bytes);
            fileWWW.Dispose();

            // For three files this reports (1,3), (2,3), (3,3).
            callback(UpdateEventType.UPDATE_PROGRESS, i + 1, downloadList.Count);
        }

        // copy downloaded files to update path
        for (int i = 0; i < remoteProject.assets.Length; ++i)
        {
            // Walks every changed asset, not just this run's downloads, so files cached by an
            // earlier run are installed as well.
            string file = remoteProject.assets[i].file;
            string md5;
            assetMd5.TryGetValue(file, out md5);

            if (md5 != remoteProject.assets[i].md5)
            {
                string filePath = downloadPath + "/" + file;

                string writePath = LocalDataPath + "/" + file;
                Directory.CreateDirectory(Path.GetDirectoryName(writePath));

                // An existing file is overwritten by copy; otherwise the cached file is moved in.
                if (File.Exists(writePath))
                {
                    File.Copy(filePath, writePath, true);
                }
                else
                {
                    File.Move(filePath, writePath);
                }
            }
        }

        // copy manifest files
        string localManifestPath = LocalDataPath + "/project.manifest";
        // Installed after all assets, so the local version changes only once the changed files are
        // in place.
        if (File.Exists(localManifestPath))
        {
            File.Copy(cacheProjectPath, localManifestPath, true);
        }
        else
        {
            File.Move(cacheProjectPath, localManifestPath);
        }

        yield return null;

        // cleanup
        Directory.Delete(downloadPath, true);

        // Counts only this run's downloads, not files reused from the cache.
        callback(UpdateEventType.UPDATE_FINISH, downloadList.Count, downloadList.Count);

        m_updateCoroutine = null;

        // Runs after the new files are installed, so the meta data it sets up can pick them up.
        MetaManager.Instance.Init(true);
    }
}
