/*
 * Brings downloadable resources up to the server's version, keeping all state in static fields.
 * CheckFileUpdate first reconciles the writeable folder's version with the shipped one, then
 * compares the server's version part by part. A higher major or minor part needs a new package, a
 * higher last part needs a file update, a lower part waits for the server, and equal means done. A
 * file update downloads each file whose MD5 differs into a temporary folder, checks it, copies all
 * into place, and only then promotes the saved server list and version. Callers read
 * file_update_state, the counters and progress_info.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

public class FileUpdateManager
{
    public enum FileUpdateState
    {
        WaitForServerReady,
        AlreadyUpdated,
        NeedUpdateFile,
        NeedUpdatePackage,
    }

    [System.Serializable]
    private class VersionConfig
    {
        public string version;
    }

    /// <summary>
    /// One file-list entry: a name, a destination path relative to the writeable folder, an MD5 in
    /// lowercase hex, and a size.
    /// </summary>
    private class UpdateFileInfo
    {
        public string file_name;
        public string file_path;
        public string file_md5;
        public int file_size;
    }

    static public bool enable_update = true;

    /// <summary>
    /// The four counters are reset at the start of each file update and feed the download progress.
    /// </summary>
    static public int total_need_download_file = 0;
    static public int total_need_download_file_size = 0;
    static public int downloaded_file = 0;
    static public int downloaded_file_size = 0;

    static public string version_string = string.Empty;
    static public string updated_version_string = string.Empty;
    static public string progress_info = string.Empty;

    static public string resource_server_url = string.Empty;
    static public string resource_cdn_server_url = string.Empty;

    static public string version_file_name = "version_config";
    static public string file_list_name = "update_file_list";

    /// <summary>
    /// Downloads land in this subfolder of the writeable path and are copied into place only after
    /// every one has succeeded.
    /// </summary>
    static private string temp_dir = "Tmp/";
    /// <summary>
    /// The server's version and file list are saved under these names and become live only after
    /// all files are copied.
    /// </summary>
    static private string tmp_version_file_name = "version_config_tmp";
    static private string tmp_file_list_name = "update_file_list_tmp";
    /// <summary>
    /// Attempts per file before the whole update stops.
    /// </summary>
    static private int max_download_try_count = 3;

    static private Dictionary<string, UpdateFileInfo> server_file_list_info = new Dictionary<string, UpdateFileInfo>();
    static private Dictionary<string, UpdateFileInfo> local_file_list_info = new Dictionary<string, UpdateFileInfo>();

    /// <summary>
    /// An enum field starts at its first member, WaitForServerReady. CheckVersion leaves it
    /// unchanged when the server can't be reached, so a failed first check reads as waiting for the
    /// server.
    /// </summary>
    static public FileUpdateState file_update_state;

    static public void Init(SourceUrlConfig source_url_config)
    {
        // File names and version folders are appended straight to these URLs, so each is expected
        // to end with a slash.
        resource_server_url = source_url_config.google_play_source_url;
        resource_cdn_server_url = source_url_config.google_play_source_cdn_url;
    }

    static public IEnumerator CheckFileUpdate()
    {
        // With updating off, the check reports AlreadyUpdated without reading any version.
        if (enable_update == false)
        {
            file_update_state = FileUpdateState.AlreadyUpdated;
            yield break;
        }
        progress_info = "Check version";

        // Order matters. CheckLocalVersion may wipe the writeable folder and rewrite its version
        // file, and CheckVersion then reads the local version through ReadAllText, which prefers
        // that writeable copy.
        yield return CheckLocalVersion();

        yield return CheckVersion();

        switch (file_update_state)
        {
            case FileUpdateState.WaitForServerReady:
            case FileUpdateState.AlreadyUpdated:
            case FileUpdateState.NeedUpdatePackage:
                {
                    yield break;
                }
            case FileUpdateState.NeedUpdateFile:
                {
                    WebResLoader.GetInstance(typeof(Texture2D)).ClearCache();
                    WebResLoader.GetInstance(typeof(AssetBundle)).ClearCache();
                }
                break;
        }

        // DoUpdateFiles sets AlreadyUpdated when it finishes; a failed download leaves NeedUpdateFile.
        yield return DoUpdateFiles();
    }

    static private IEnumerator CheckLocalVersion()
    {
        string android_tmp_version_path = FileManager.Instance().GetWriteablePath() + version_file_name;
        string android_org_version_path = FileManager.Instance().GetReadOnlyPath() + version_file_name;
        // The shipped version is read by full path through WWW and is kept as the fallback for
        // version_string.
        string version_json_content = FileManager.Instance().ReadAllTextByFullPath(android_org_version_path);

        VersionConfig readonly_version_config = JsonUtility.FromJson<VersionConfig>(version_json_content);
        version_string = readonly_version_config.version;
        Debug.Log("检查本地只读目录版本号 : " + version_string);

        // Versions take the form major.minor.update, so "1.2.3" gives 1, 2 and 3. Fewer than three
        // parts or a non-number part throws here.
        string[] readonly_version_split_info = readonly_version_config.version.Split('.');
        int readonly_main = int.Parse(readonly_version_split_info[0]);
        int readonly_secondary = int.Parse(readonly_version_split_info[1]);
        int readonly_update = int.Parse(readonly_version_split_info[2]);

        // Without a version file in the writeable folder, only the shipped version applies and
        // version_string keeps it.
        if (!File.Exists(android_tmp_version_path))
        {
            yield break;
        }

        string version_json_str = FileManager.Instance().ReadAllTextByFullPath("file:///" + android_tmp_version_path);
        VersionConfig local_version_config = JsonUtility.FromJson<VersionConfig>(version_json_str);

        string[] local_version_split_info = local_version_config.version.Split('.');
        int local_main = int.Parse(local_version_split_info[0]);
        int local_secondary = int.Parse(local_version_split_info[1]);
        int local_update = int.Parse(local_version_split_info[2]);

        Debug.Log("检查本地可写目录版本号 " + local_version_config.version);

        // Parts are compared from major down and the first difference decides: shipped 1.3.0 is
        // newer than stored 1.2.9 even though its last part is lower.
        if ((readonly_main > local_main) ||
            (readonly_main == local_main && readonly_secondary > local_secondary) ||
            (readonly_main == local_main && readonly_secondary == local_secondary && readonly_update > local_update))
        {
            // When the shipped version is newer, every file and folder under the writeable path is
            // deleted so older downloads can no longer shadow shipped files in ReadAllText and
            // ReadAllBytes. The shipped version file is then written there.
            Debug.Log("本地只读版本号要高于本地可写版本号，删除本地的缓存，用包内的所有资源");
            string[] files = Directory.GetFiles(FileManager.Instance().GetWriteablePath());
            for (int i = 0; i < files.Length; i++)
            {
                File.Delete(files[i]);
            }
            string[] dirs = Directory.GetDirectories(FileManager.Instance().GetWriteablePath());
            for (int i = 0; i < dirs.Length; i++)
            {
                Directory.Delete(dirs[i], true);
            }
            File.WriteAllText(android_tmp_version_path, version_json_content);
        }
        else
        {
            // Otherwise the stored version, equal or newer, becomes the current one.
            version_string = local_version_config.version;
        }
    }

    static private IEnumerator CheckVersion()
    {
        using (UnityWebRequest web_request = UnityWebRequest.Get(resource_server_url + version_file_name))
        {
            yield return web_request.SendWebRequest();
            if (web_request.isNetworkError || web_request.isHttpError)
            {
                Debug.Log(web_request.error);
            }
            else
            {
                // The server's version file is saved under a temporary name and becomes the live
                // version only after DoUpdateFiles completes.
                FileStream file_stream = new FileStream(FileManager.Instance().GetWriteablePath() + tmp_version_file_name, FileMode.Create);
                file_stream.Write(web_request.downloadHandler.data, 0, web_request.downloadHandler.data.Length);
                file_stream.Close();
                VersionConfig server_version_config = JsonUtility.FromJson<VersionConfig>(web_request.downloadHandler.text);

                updated_version_string = server_version_config.version;

                Debug.Log("服务器版本号 " + updated_version_string);

                string[] server_version_string_split_info = server_version_config.version.Split('.');
                int server_main = int.Parse(server_version_string_split_info[0]);
                int server_secondary = int.Parse(server_version_string_split_info[1]);
                int server_update = int.Parse(server_version_string_split_info[2]);

                // ReadAllText prefers the writeable copy, which CheckLocalVersion has just made no
                // older than the shipped one.
                string local_version_string = FileManager.Instance().ReadAllText(version_file_name);
                VersionConfig local_version_config = JsonUtility.FromJson<VersionConfig>(local_version_string);

                string[] local_version_string_split_info = local_version_config.version.Split('.');
                int local_main = int.Parse(local_version_string_split_info[0]);
                int local_secondary = int.Parse(local_version_string_split_info[1]);
                int local_update = int.Parse(local_version_string_split_info[2]);

                // Against local 2.1.5: server 3.0.0 or 2.2.0 gives NeedUpdatePackage, 2.1.7 gives
                // NeedUpdateFile, 2.1.4 or 1.9.9 gives WaitForServerReady, and 2.1.5 gives
                // AlreadyUpdated.
                if (server_main != local_main)
                {
                    if (server_main > local_main)
                    {
                        Debug.Log("服务器主版本号高于本地主版本号");
                        file_update_state = FileUpdateState.NeedUpdatePackage;
                    }
                    else
                    {
                        Debug.Log("服务器主版本号低于本地主版本号");
                        file_update_state = FileUpdateState.WaitForServerReady;
                    }
                }
                else if (server_secondary != local_secondary)
                {
                    if (server_secondary > local_secondary)
                    {
                        Debug.Log("服务器次要版本号高于本地次要版本号");
                        file_update_state = FileUpdateState.NeedUpdatePackage;
                    }
                    else
                    {
                        Debug.Log("服务器次要版本号低于本地次要版本号");
                        file_update_state = FileUpdateState.WaitForServerReady;
                    }
                }
                else if (server_update != local_update)
                {
                    if (server_update > local_update)
                    {
                        Debug.Log("服务器资源版本号高于本地资源版本号");
                        file_update_state = FileUpdateState.NeedUpdateFile;
                    }
                    else
                    {
                        Debug.Log("服务器资源版本号低于本地资源版本号");
                        file_update_state = FileUpdateState.WaitForServerReady;
                    }
                }
                else
                {
                    file_update_state = FileUpdateState.AlreadyUpdated;
                }
            }
        }
    }

    static private IEnumerator DoUpdateFiles()
    {
        Dictionary<string, UpdateFileInfo> need_download_list = new Dictionary<string, UpdateFileInfo>();
        // The file list comes from a folder named after the server version under the CDN URL, such
        // as the CDN URL followed by "1.2.4/update_file_list".
        using (UnityWebRequest web_request = UnityWebRequest.Get(resource_cdn_server_url + updated_version_string + "/" + file_list_name))
        {
            yield return web_request.SendWebRequest();
            if (web_request.isNetworkError || web_request.isHttpError)
            {
                Debug.Log(web_request.error);
                // On failure nothing has been saved and the state stays NeedUpdateFile.
                yield break;
            }

            server_file_list_info = GetFileListInfo(web_request.downloadHandler.text);

            FileStream file_stream = new FileStream(FileManager.Instance().GetWriteablePath() + tmp_file_list_name, FileMode.Create);
            file_stream.Write(web_request.downloadHandler.data, 0, web_request.downloadHandler.data.Length);
            file_stream.Close();

            // The local list is the writeable copy when one exists, otherwise the shipped one.
            local_file_list_info = GetFileListInfo(FileManager.Instance().ReadAllText(file_list_name));
            total_need_download_file = 0;
            total_need_download_file_size = 0;
            downloaded_file = 0;
            downloaded_file_size = 0;

            foreach (var item in server_file_list_info)
            {
                string file_name = item.Key;
                UpdateFileInfo server_file_info = item.Value;
                // A file is needed when the local list lacks its name or records a different MD5.
                // Sizes are summed from the server entries for the progress total.
                if (!local_file_list_info.ContainsKey(file_name) || local_file_list_info[file_name].file_md5 != server_file_info.file_md5)
                {
                    need_download_list.Add(file_name, server_file_info);
                    total_need_download_file++;
                    total_need_download_file_size += server_file_info.file_size;
                }
            }
        }
        Debug.Log("需要下载的总文件数: " + total_need_download_file + " 大小：" + total_need_download_file_size);

        var download_enum = need_download_list.GetEnumerator();
        while (download_enum.MoveNext())
        {
            progress_info = "Downloading files " + downloaded_file + "/" + total_need_download_file;
            StartUpProgressInfo.SendMessage("SetProgressInfo", progress_info);
            // The fraction counts files finished before this one; 3 of 12 gives 0.25.
            StartUpProgressInfo.SendMessage("SetProgress", downloaded_file * 1.0f / total_need_download_file);

            UpdateFileInfo file_info = download_enum.Current.Value;

            string download_save_temp_path = FileManager.Instance().GetWriteablePath() + temp_dir;
            string file_full_path = download_save_temp_path + file_info.file_name;
            // A file already in the temporary folder with the expected MD5, left there by an
            // earlier attempt that stopped before cleanup, counts as downloaded without a request.
            if (File.Exists(file_full_path))
            {
                string tmp_md5 = FileManager.GetFileMD5(file_full_path);
                if (tmp_md5 == file_info.file_md5)
                {
                    downloaded_file++;
                    downloaded_file_size += file_info.file_size;
                    continue;
                }
            }

            // A request error or an MD5 mismatch counts as one failed attempt, with a one-second
            // wait before the next. The third failure ends the coroutine, leaving the state at
            // NeedUpdateFile and earlier downloads in the temporary folder.
            int try_count = 0;
            while (true)
            {
                using (UnityWebRequest download_request = UnityWebRequest.Get(resource_cdn_server_url + updated_version_string + "/" + file_info.file_path))
                {
                    yield return download_request.SendWebRequest();
                    if (download_request.isNetworkError || download_request.isHttpError)
                    {
                        Debug.Log(download_request.error);
                    }
                    else
                    {
                        // The hash is checked before writing, so the temporary folder only
                        // receives files that match the list.
                        string md5 = FileManager.GetBytesMD5(download_request.downloadHandler.data);
                        if (md5 == file_info.file_md5)
                        {
                            if (!Directory.Exists(download_save_temp_path))
                            {
                                Directory.CreateDirectory(download_save_temp_path);
                            }

                            FileStream file_stream = new FileStream(file_full_path, FileMode.Create);
                            file_stream.Write(download_request.downloadHandler.data, 0, download_request.downloadHandler.data.Length);
                            file_stream.Close();

                            downloaded_file++;
                            downloaded_file_size += file_info.file_size;

                            break;
                        }
                    }
                }
                // A file that still fails after a few tries, a second apart, stops the update.
                if (++try_count >= max_download_try_count)
                {
                    yield break;
                }
                yield return new WaitForSeconds(1f);
            }
        }

        // Copying starts only once every needed file sits verified in the temporary folder.
        int total_count = need_download_list.Count;
        int copy_count = 0;
        var copy_enum = need_download_list.GetEnumerator();
        while (copy_enum.MoveNext())
        {
            copy_count++;
            UpdateFileInfo info = copy_enum.Current.Value;

            string src_path = FileManager.Instance().GetWriteablePath() + temp_dir + info.file_name;
            string des_path = FileManager.Instance().GetWriteablePath() + info.file_path;
            // Cuts the file name off the end of the destination: a path "ui/main.ab" with name
            // "main.ab" leaves "ui/". The destination path is expected to end with the file name.
            string des_dir = des_path.Substring(0, des_path.Length - info.file_name.Length);
            if (!Directory.Exists(des_dir))
            {
                Directory.CreateDirectory(des_dir);
            }
            File.Copy(src_path, des_path, true);
            progress_info = "Preparing resources " + copy_count + "/" + total_count;
            StartUpProgressInfo.SendMessage("SetProgressInfo", progress_info);
            StartUpProgressInfo.SendMessage("SetProgress", copy_count * 1.0f / total_count);
            // Waits one frame per copied file so the progress display can update.
            yield return null;
        }

        string tmp_file_list_path = FileManager.Instance().GetWriteablePath() + tmp_file_list_name;
        string tmp_version_path = FileManager.Instance().GetWriteablePath() + tmp_version_file_name;

        string file_list_path = FileManager.Instance().GetWriteablePath() + file_list_name;
        string version_path = FileManager.Instance().GetWriteablePath() + version_file_name;

        // The list and version are promoted only after every copy. A run interrupted earlier keeps
        // the old version recorded, so the next check asks for the update again.
        File.Copy(tmp_file_list_path, file_list_path, true);
        File.Copy(tmp_version_path, version_path, true);

        File.Delete(tmp_file_list_path);
        File.Delete(tmp_version_path);

        string temp_dir_path = FileManager.Instance().GetWriteablePath() + temp_dir;
        if (Directory.Exists(temp_dir_path))
        {
            Directory.Delete(temp_dir_path, true);
        }

        version_string = updated_version_string;
        file_update_state = FileUpdateState.AlreadyUpdated;
    }

    /// <summary>
    /// Parses one entry per line, "name path md5 size", split on single spaces. Lines with fewer
    /// than four parts are skipped and extra parts ignored. A non-numeric size or a repeated name
    /// throws. Entries whose name would resolve outside the temporary folder, or whose path outside
    /// the writeable folder, are skipped.
    /// </summary>
    static Dictionary<string, UpdateFileInfo> GetFileListInfo(string content)
    {
        Dictionary<string, UpdateFileInfo> file_list = new Dictionary<string, UpdateFileInfo>();

        string[] file_list_content = content.Split('\n');

        for (int i = 0; i < file_list_content.Length; i++)
        {
            string[] file_info = file_list_content[i].Split(' ');
            if (file_info.Length >= 4)
            {
                string writeable_path = FileManager.Instance().GetWriteablePath();
                if (!IsInsideFolder(writeable_path + temp_dir, file_info[0]) || !IsInsideFolder(writeable_path, file_info[1]))
                {
                    continue;
                }
                UpdateFileInfo info = new UpdateFileInfo();
                info.file_name = file_info[0];
                info.file_path = file_info[1];
                info.file_md5 = file_info[2];
                info.file_size = int.Parse(file_info[3]);
                file_list.Add(info.file_name, info);
            }
        }
        return file_list;
    }

    static private bool IsInsideFolder(string base_dir, string relative_path)
    {
        try
        {
            // Both paths are made absolute so that ".." parts are resolved: from base ".../Tmp/",
            // "../x" becomes ".../x", fails the prefix test and returns false.
            string base_full = Path.GetFullPath(base_dir);
            if (!base_full.EndsWith(Path.DirectorySeparatorChar.ToString()) && !base_full.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
            {
                // The trailing separator stops a base ".../Tmp" from matching ".../Tmp2/x" by
                // prefix alone.
                base_full += Path.DirectorySeparatorChar;
            }
            string full = Path.GetFullPath(base_dir + relative_path);
            // Ordinal comparison makes the test case-sensitive.
            return full.StartsWith(base_full, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            // A path that can't be resolved counts as outside the folder.
            return false;
        }
    }
}
