/*
 * Downloads textures, audio clips and asset bundles asynchronously, keeping one loader per
 * resource type in a static table that is filled when the class is first used. Load checks the
 * in-memory pool first. On a miss it shares one pending download per URL hash among all callers,
 * reading from the per-type disk cache when a file exists and from the network otherwise. Update
 * or UpdateAll must be called each frame: finished downloads are extracted, validated, written to
 * the cache when they came from the network, and passed to every caller still registered. Each
 * handle from Load is meant to go back to Recycle with the same URL, which unregisters it and
 * returns the pooled resource.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// Web资源异步加载封装
/// </summary>
public class WebResLoader
{
    /// <summary>
    /// These folders are fixed when the class initialises; GetCachePath picks one by resource type
    /// and falls back to OTHER_PATH for any other type.
    /// </summary>
    public static string OTHER_PATH = Application.persistentDataPath + "/OthersCache/";
    public static string TEXTURE_PATH = Application.persistentDataPath + "/ImageCache/";
    public static string AUDIO_PATH = Application.persistentDataPath + "/SoundCache/";
    public static string ASSET_BUNDLE_PATH = Application.persistentDataPath + "/AssetBundleCache/";

    /// <summary>
    /// Keyed by resource type; GetInstance returns null for any type not registered in the static
    /// constructor.
    /// </summary>
    private static Dictionary<System.Type, WebResLoader> instanceDic = new Dictionary<Type, WebResLoader>();

    /// <summary>
    /// 静态构造，主要用于绑定资源加载类型
    /// </summary>
    static WebResLoader()
    {
        // Init creates each type's cache folder, so the first use of this class can create three
        // folders on disk.
        WebResLoader texInst = new WebResLoader();
        texInst.Init(typeof(Texture2D));
        instanceDic.Add(typeof(Texture2D), texInst);

        WebResLoader soundInst = new WebResLoader();
        soundInst.Init(typeof(AudioClip));
        instanceDic.Add(typeof(AudioClip), soundInst);

        WebResLoader assetBundleInst = new WebResLoader();
        assetBundleInst.Init(typeof(AssetBundle));
        instanceDic.Add(typeof(AssetBundle), assetBundleInst);
    }

    private class WebResRequest
    {
        public int res_hash_code { set; get; }       //资源网络地址的hash code
        public string res_url { set; get; }          //资源网络地址
        public WWW www { set; get; }                 //下载资源的WWW类
        public bool is_local { set; get; }           //是否是本地文件
        public Dictionary<int, Action<UnityEngine.Object>> callback_list; //加载完成回调列表（一个资源可能被多个地方加载，所以设计成一对多）
    }

    /// <summary>
    /// Loaded resources keyed by URL hash; Load serves hits from here without starting a download.
    /// </summary>
    private ResPool pool = new ResPool(); //Web资源内存池
    private System.Type resType;   //当前加载资源的类型
    /// <summary>
    /// Incremented on every Load that misses the pool, so handles start at 1 and are unique per
    /// loader; -1 is what Load returns for a pool hit.
    /// </summary>
    private int request_index = 0;        //请求编号
    /// <summary>
    /// Pending downloads are keyed by URL hash, not by handle, so two Loads of the same URL share
    /// one entry.
    /// </summary>
    private Dictionary<int, WebResRequest> all_request_list = new Dictionary<int, WebResRequest>(); //所以加载请求列表

    #region public

    public WebResLoader()
    {
    }

    /// <summary>
    /// 获取指定类型的资源加载类实例
    /// </summary>
    public static WebResLoader GetInstance(System.Type type)
    {
        WebResLoader instance = null;
        instanceDic.TryGetValue(type, out instance);
        return instance;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    private void Init(System.Type resType)
    {
        request_index = 0;
        this.resType = resType;

        //检查目录
        string path = GetCachePath();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        pool.Init();
    }

    /// <summary>
    /// 清除缓存的文件
    /// </summary>
    public void ClearCache()
    {
        // Recreating the folder keeps it present for later cache writes; in-memory pool entries
        // are left as they are.
        string path = GetCachePath();
        if (Directory.Exists(path))
        {
            Directory.Delete(path, true);
            Directory.CreateDirectory(path);
        }
    }

    /// <summary>
    /// 更新（负责将加载队列中加载完成的数据返回给调用者）
    /// </summary>
    public static void UpdateAll()
    {
        // Polls the Texture2D and AssetBundle loaders on each call.
        if (WebResLoader.GetInstance(typeof(Texture2D)) != null)
            WebResLoader.GetInstance(typeof(Texture2D)).Update();
        if (WebResLoader.GetInstance(typeof(AssetBundle)) != null)
            WebResLoader.GetInstance(typeof(AssetBundle)).Update();
    }

    public void Update()
    {
        // The loop runs over a copy, because a callback may Load or Recycle, and changing a
        // Dictionary while enumerating it throws; finished keys are removed after the loop.
        var itor = new Dictionary<int, WebResRequest>(all_request_list).GetEnumerator();
        List<int> del_list = new List<int>();
        while (itor.MoveNext())
        {
            WebResRequest request = itor.Current.Value;
            // A request recycled earlier in this loop still appears in the copy, but with www set
            // to null, so it is skipped.
            if (request.www != null && request.www.isDone)
            {
                UnityEngine.Object extract_object = null;
                // On a download error a null object still goes through HandleLoadEnd, so every
                // waiting callback receives null.
                if (!string.IsNullOrEmpty(request.www.error))
                {
                    Debug.LogWarning(request.www.error);
                }
                else
                {
                    extract_object = this.ExtractFromWWW(request.www, this.resType);
                }
                HandleLoadEnd(request, extract_object);
                del_list.Add(itor.Current.Key);
            }
        }
        for (int i = 0; i < del_list.Count; i++)
        {
            all_request_list.Remove(del_list[i]);
        }
    }

    /// <summary>
    /// 加载Web资源
    /// 注意一）此方法存在资源竞争，加载接口不能立即返回加载后的数据，因为数据可能还没下载下了（异步加载）
    /// 注意二）后续代码不可对传入的url变量进行修改操作，因为改变后会导致资源不唯一性（比如从持久化目录下读取数据）
    /// </summary>
    public int Load(string url, System.Action<UnityEngine.Object> callbackComplete)
    {
        // The string hash is the key for the pool, the request table and the cache file name, so
        // equal URL strings share one entry.
        int hash_code = url.GetHashCode();
        //先判断资源是否已经在内存池中
        UnityEngine.Object res = this.pool.GetRes(hash_code);
        // On a pool hit the callback runs synchronously before Load returns, and -1 is returned
        // because nothing was registered that could be recycled.
        if (res != null)
        {
            if (callbackComplete != null)
            {
                callbackComplete(res);
            }
            return -1;
        }

        this.request_index++;
        WebResRequest request = null;
        if (all_request_list.ContainsKey(hash_code))
        {
            //资源已在加载
            request = all_request_list[hash_code];
        }
        else
        {
            //开始新加载
            request = new WebResRequest();
            request.res_hash_code = hash_code;
            request.res_url = url;
            request.callback_list = new Dictionary<int, Action<UnityEngine.Object>>();
            all_request_list.Add(hash_code, request);
            // For example, a texture URL that hashes to 12345 is cached as TEXTURE_PATH +
            // "12345.png"; asset bundles get no extension.
            string res_local_path = GetCachePath() + hash_code.ToString() + GetResFileSuffix();
            if (File.Exists(res_local_path))
            {
                //本地文件加载
                request.www = new WWW("file:///" + res_local_path);
                request.is_local = true;
            }
            else
            {
                //网络文件加载
                request.www = new WWW(url);
                request.is_local = false;
            }
        }
        // Each caller gets its own handle even when it joins a running download; Recycle removes
        // that handle.
        request.callback_list.Add(this.request_index, callbackComplete);
        return this.request_index;
    }

    /// <summary>
    /// 回收加载请求
    /// </summary>
    public void Recycle(string url, int re_index)
    {
        // A handle of -1 from a pool hit matches no callback, so in that case only ReturnRes has
        // any effect.
        int hash_code = url.GetHashCode();
        if (all_request_list.ContainsKey(hash_code))
        {
            WebResRequest request = all_request_list[hash_code];
            if (request.callback_list.ContainsKey(re_index))
            {
                request.callback_list.Remove(re_index);
            }

            // The download is cancelled only when no caller is still waiting on it.
            if (request.callback_list.Count == 0)
            {
                if (request.www != null)
                {
                    request.www.Dispose();
                    request.www = null;
                }

                all_request_list.Remove(hash_code);
            }
        }
        // This runs even when the URL has no pending request, so a handle that was served from the
        // pool is also handed back to it.
        this.pool.ReturnRes(hash_code);
    }
    #endregion
    #region private method

    /// <summary>
    /// Validates the extracted object, updates the disk cache, and then delivers the result to
    /// every handle still registered.
    /// </summary>
    private void HandleLoadEnd(WebResLoader.WebResRequest request, UnityEngine.Object obj)
    {
        int hash_code = request.res_hash_code;
        string res_path = GetCachePath() + hash_code.ToString() + GetResFileSuffix();
        UnityEngine.Object new_extract_obj = obj;

        // Validation fails for a null object or for a texture that is not larger than 8 pixels on
        // both sides.
        if (ValidateTexture(obj, this.resType, hash_code))
        {
            //校验通过
            if (!request.is_local)
            {
                //将文件存储在本地
                byte[] filedata = request.www.bytes;
                // CreateDirectory does nothing when the folder already exists. The raw downloaded
                // bytes are stored, not a re-encoded object.
                Directory.CreateDirectory(GetCachePath());
                using (FileStream fs = new FileStream(res_path, FileMode.OpenOrCreate))
                {
                    BinaryWriter writer = new BinaryWriter(fs);
                    writer.Write(filedata);
                }
            }
        }
        else
        {
            //校验不通过
            new_extract_obj = null;
            // A cached file that fails validation is deleted, so the next Load fetches the
            // resource from the network.
            if (request.is_local)
            {
                //删除本地的该文件
                File.Delete(res_path);
            }
        }
        // Every callback gets the same object, or null on failure. The loop runs over a copy, as a
        // callback may Load or Recycle; a handle recycled meanwhile is skipped.
        var itor = new Dictionary<int, Action<UnityEngine.Object>>(request.callback_list).GetEnumerator();
        while (itor.MoveNext())
        {
            if (!request.callback_list.ContainsKey(itor.Current.Key))
            {
                continue;
            }
            if (new_extract_obj != null)
            {
                this.pool.AddRes(hash_code, new_extract_obj, this.resType);
            }
			if (itor.Current.Value != null)
			{
				itor.Current.Value(new_extract_obj);
			}
				
        }
        // Clearing ends every handle of this download; a later Recycle call for one of them only
        // reaches ReturnRes.
        request.callback_list.Clear();
        // Update removes the request from the table after this returns; a callback that recycled
        // the last handle has already disposed the download.
        if (request.www != null)
        {
            request.www.Dispose();
            request.www = null;
        }
    }
    /// <summary>
    /// 获取当前类型资源的本地缓存目录
    /// </summary>
    private string GetCachePath()
    {
        if (this.resType == typeof(Texture2D))
        {
            return TEXTURE_PATH;
        }
        else if (this.resType == typeof(AudioClip))
        {
            return AUDIO_PATH;
        }
        else if (this.resType == typeof(AssetBundle))
        {
            return ASSET_BUNDLE_PATH;
        }
        return OTHER_PATH;
    }

    /// <summary>
    /// 从WWW中解析资源数据
    /// </summary>
    private UnityEngine.Object ExtractFromWWW(WWW www, System.Type type)
    {
        // An object is extracted only from a download without error; any other type returns null.
        if (string.IsNullOrEmpty(www.error))
        {
            if (type == typeof(Texture2D))
            {
                return www.texture;
            }
            else if (type == typeof(AudioClip))
            {
                return www.GetAudioClipCompressed();
            }
            else if (type == typeof(AssetBundle))
            {
                return www.assetBundle;
            }
        }
        return null;
    }
    /// <summary>
    /// 获取当前类型资源的本地文件后缀
    /// </summary>
    private string GetResFileSuffix()
    {
        if (this.resType == typeof(Texture2D))
        {
            return ".png";
        }
        else if (this.resType == typeof(AudioClip))
        {
            return ".mp3";
        }
        return string.Empty;
    }
    /// <summary>
    /// 校验贴图数据
    /// </summary>
    private bool ValidateTexture(UnityEngine.Object obj, System.Type type, int code)
    {
        if (obj == null)
        {
            return false;
        }
        if (type == typeof(Texture2D))
        {
            Texture2D tex = obj as Texture2D;
            // The texture is named after the URL hash; WebTexture compares this name against its
            // current URL to drop results that arrive late.
            tex.name = code.ToString();
            // Worked case: an 8x8 texture fails and a 9x9 texture passes.
            return tex.width > 8 && tex.height > 8;
        }
        return true;
    }

    #endregion
}
