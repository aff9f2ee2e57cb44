// The server call, updates, web textures, file caches and files.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using State = FileUpdateManager.FileUpdateState;

/// <summary>
/// Each test starts from fresh folders and update state because the constructor calls Dispose
/// first. Anything an earlier test left on disk, in the texture cache or in FileUpdateManager's
/// static fields is gone before the start scene is built.
/// </summary>
public class DownloadTests : GameTest
{
    /// <summary>
    /// Saved so Dispose can put back the start scene's server URL after the network test points it
    /// at its own server.
    /// </summary>
    readonly string m_urlBasic = Scenes.UrlBasic;
    // The test's own "servers" and source files, served as file:// URLs.
    static readonly string Served = Path.Combine(Data, "Served");

    /// <summary>
    /// Paths in the writable persistent folder, where updates are installed and where the checks
    /// look for results.
    /// </summary>
    static string P(string name) { return Path.Combine(Application.persistentDataPath, name); }
    /// <summary>
    /// Paths in the streaming assets folder, which holds the shipped data the writable copies are
    /// compared against.
    /// </summary>
    static string Shipped(string name) { return Path.Combine(Application.streamingAssetsPath, name); }
    /// <summary>
    /// Builds the version JSON the update code reads; V("1.0.1") gives {"version":"1.0.1"}.
    /// </summary>
    static string V(string version) { return "{\"version\":\"" + version + "\"}"; }
    /// <summary>
    /// Gives the lowercase hex MD5 of the UTF-8 bytes. Update lists and manifests are written with
    /// it so their hashes match the served text exactly.
    /// </summary>
    static string Md5(string text) { return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text))); }

    /// <summary>
    /// Creates a served folder, with any missing parents as in Folder("Files/1.0.1"), and returns
    /// its path. Calling it again for the same name is harmless.
    /// </summary>
    static string Folder(string name)
    {
        var dir = Path.Combine(Served, name);
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>Starts from clean folders and states, with GameGlobal ticking.</summary>
    public DownloadTests()
    {
        // Dispose is reused as a reset here. The single Step lets the freshly built start scene
        // run its first frame.
        Dispose();
        Scenes.BuildStart();
        Engine.Step();
    }

    public override void Dispose()
    {
        // Puts back the start scene's URL, which the network test replaces with the local
        // server's.
        Scenes.UrlBasic = m_urlBasic;
        // Deletes the served files and every writable folder the updaters fill, recursively.
        // Folders that don't exist are skipped.
        foreach (var dir in new[] { Served, P("Meta"), P("Data"), P("Tmp"), P("FileCache"), StreamingAssetsManager.LocalDataPath })
            if (Directory.Exists(dir)) Directory.Delete(dir, true);
        // File.Delete does nothing for a missing file, so no existence check is needed here.
        foreach (var file in new[] { "version_config", "version_config_tmp", "update_file_list", "update_file_list_tmp", "stale.txt" })
            File.Delete(P(file));
        // FileUpdateManager keeps its URLs, texts, counters and state in static fields, so they
        // are cleared by hand. default(State) is the enum's zero value.
        FileUpdateManager.resource_server_url = FileUpdateManager.resource_cdn_server_url = string.Empty;
        FileUpdateManager.version_string = FileUpdateManager.updated_version_string = FileUpdateManager.progress_info = string.Empty;
        FileUpdateManager.total_need_download_file = FileUpdateManager.total_need_download_file_size = 0;
        FileUpdateManager.downloaded_file = FileUpdateManager.downloaded_file_size = 0;
        FileUpdateManager.file_update_state = default(State);
        // Empties the shared texture cache, so a later test's first Load of a URL fetches it again
        // instead of reusing a texture from an earlier test.
        WebResLoader.GetInstance(typeof(Texture2D)).ClearCache();
        base.Dispose();
        // MetaManager is initialised again after the base cleanup, once the Meta files written by
        // update tests are gone.
        MetaManager.Instance.Init(true);
    }

    /// <summary>
    /// Posts requests through NetworkClient to a local DesignServer, then to a closed port and to
    /// file URLs, and records each callback's state and text.
    /// </summary>
    [Fact]
    public void NetworkRequestPostsTheBeanAndReportsSuccessRefusalAndNoServer()
    {
        // The server answers with this file, and the first callback is expected to carry its text.
        string logInfo = Path.Combine(Scenes.RepoRoot(), "Assets", "Resources", "LogInfo.json");
        using (var server = new DesignServer(logInfo))
        {
            // The start scene is rebuilt after setting UrlBasic, so it is created with the local
            // server's URL.
            Engine.Reset();
            Scenes.UrlBasic = server.UrlBasic;
            Scenes.BuildStart();
            Engine.Step();
            var client = NetworkClient.Instance;
            var events = EventSystem.current;
            var got = new List<string>();
            // Each send must turn the event system off at once, blocking UI input, and on again
            // within the stepped frames; StepUntil failing means a request never released input.
            Action<string> send = face =>
            {
                client.NetworkRequest("10086", face, "{\"pass\":\"p\"}", (state, text) => got.Add(state + " " + text));
                Assert.False(events.enabled);
                Assert.True(Engine.StepUntil(() => events.enabled));
            };

            send("login_account");
            // The server keeps the last posted body, which must parse as a ReceiveBean holding the
            // user, face name, session tag and payload as sent.
            var bean = JsonUtility.FromJson<ReceiveBean>(server.LastRequest);
            Assert.Equal(new[] { "10086", "login_account", "0", "{\"pass\":\"p\"}" }, new[] { bean.userId, bean.faceName, bean.sessionTag, bean.receiveStr });
            send("vote_design");
            // The second request carries session tag 1 where the first carried 0.
            Assert.Equal("1", JsonUtility.FromJson<ReceiveBean>(server.LastRequest).sessionTag);
            // Binding port 0 lets the OS pick a free port. Stopping the listener at once leaves
            // that port with nothing listening, so the next request can't connect.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            client.UrlBasic = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/designserver/";
            probe.Stop();
            send("login_account");
            // The face name is appended to UrlBasic, so send("empty") and send("page") read these
            // files: one with an empty body, one with an HTML page.
            File.WriteAllText(Path.Combine(Folder("Faces"), "empty"), "");
            File.WriteAllText(Path.Combine(Folder("Faces"), "page"), "<html>");
            client.UrlBasic = "file://" + Folder("Faces") + "/";
            send("empty");
            send("page");

            // Expected results: state 0 with the server's reply, state 1 with no text, state 9
            // with some error text for the closed port, and state 9 for the empty and HTML
            // replies, the last keeping the body it got.
            Assert.Equal(new[] { "0 " + File.ReadAllText(logInfo), "1 " }, got.Take(2));
            Assert.Matches("^9 .+", got[2]);
            Assert.Equal(new[] { "9 ", "9 <html>" }, got.Skip(3));
            // No request may replace or destroy the event system.
            Assert.Same(events, EventSystem.current);
        }
    }

    // ---- FileUpdateManager ----

    static Func<bool> StartFileUpdate(string serverVersion)
    {
        // Serves version_config with the given version and points both the source and CDN URLs at
        // the same folder. It then starts the check in a coroutine, and the returned function
        // turns true once the check has finished.
        var server = Folder("Files");
        File.WriteAllText(Path.Combine(server, "version_config"), V(serverVersion));
        FileUpdateManager.Init(new SourceUrlConfig { google_play_source_url = "file://" + server + "/", google_play_source_cdn_url = "file://" + server + "/" });
        bool done = false;
        CoroutineManager.instance.StartCoroutine(Run(() => done = true));
        return () => done;
    }

    /// <summary>
    /// Yields the check as a nested coroutine and reports completion only after it returns.
    /// </summary>
    static IEnumerator Run(Action done)
    {
        yield return FileUpdateManager.CheckFileUpdate();
        done();
    }

    /// <summary>
    /// Runs a whole check against a server at serverVersion and returns the state it ends in; the
    /// test fails if the check never ends.
    /// </summary>
    static State CheckFileUpdate(string serverVersion)
    {
        Assert.True(Engine.StepUntil(StartFileUpdate(serverVersion)));
        return FileUpdateManager.file_update_state;
    }

    /// <summary>
    /// Serves a 1.0.1 patch with one changed and one new file, where the new file's bytes at first
    /// don't match their listed MD5. The progress text is followed while the update runs.
    /// </summary>
    [Fact]
    public void PatchUpdateDownloadsChangedFilesChecksTheirMd5AndShowsProgress()
    {
        // A progress view built by hand, with its text and bar as children; the test reads its
        // text every frame.
        var view = new GameObject("StartUp").AddComponent<StartUpProgressInfo>();
        view.m_ProgressInfo = new GameObject("Info").AddComponent<Text>();
        view.m_Progress = new GameObject("Bar").AddComponent<Image>();
        view.m_ProgressInfo.transform.SetParent(view.transform);
        view.m_Progress.transform.SetParent(view.transform);
        // The patch is served under a folder named after the new version, with Meta and Data
        // subfolders matching the paths in the list.
        string patch = Folder("Files/1.0.1");
        Directory.CreateDirectory(patch + "/Meta");
        Directory.CreateDirectory(patch + "/Data");
        string faq = "faq\t1\tNew\n";
        File.WriteAllText(patch + "/Meta/FaqType.txt", faq);
        // Served at first with bytes whose MD5 differs from the one listed, so the first download
        // attempts fail the check.
        File.WriteAllText(patch + "/Data/News.txt", "broken");
        // The shipped list is copied with FaqType.txt's line replaced and a News.txt line added.
        // Each line is name, relative path, MD5 and a number, and the test expects two files to
        // download.
        var list = File.ReadAllLines(Shipped("update_file_list"))
            .Select(l => l.StartsWith("FaqType.txt ") ? "FaqType.txt Meta/FaqType.txt " + Md5(faq) + " 11" : l)
            .Append("News.txt Data/News.txt " + Md5("news") + " 4");
        File.WriteAllText(patch + "/update_file_list", string.Join("\n", list));
        // A file in the web texture folder; the update is expected to delete it.
        File.WriteAllText(WebResLoader.TEXTURE_PATH + "old.png", "x");

        var texts = new List<string>();
        var done = StartFileUpdate("1.0.1");
        // Adds the progress text whenever it differs from the last one recorded, so texts holds
        // each shown text in order. It then reports whether the update has finished.
        Func<bool> watch = () =>
        {
            if (texts.LastOrDefault() != view.m_ProgressInfo.text) texts.Add(view.m_ProgressInfo.text);
            return done();
        };
        // After ten frames the update is still retrying the bad file: its state is NeedUpdateFile
        // and nothing is installed to Data. Serving the right bytes then lets the same run finish.
        for (int i = 0; i < 10; i++)
        {
            Engine.Step();
            watch();
        }
        Assert.Equal(State.NeedUpdateFile, FileUpdateManager.file_update_state);
        Assert.False(File.Exists(P("Data/News.txt")));
        File.WriteAllText(patch + "/Data/News.txt", "news");
        Assert.True(Engine.StepUntil(watch));

        // Every text shown, in order: an empty start, then the download count and the preparing
        // count, each out of the two changed files.
        Assert.Equal(new[] { "", "Downloading files 0/2", "Downloading files 1/2", "Preparing resources 1/2", "Preparing resources 2/2" }, texts);
        Assert.Equal(1f, view.m_Progress.fillAmount);
        Assert.Equal(State.AlreadyUpdated, FileUpdateManager.file_update_state);
        // Both files are installed in the writable folder, and a file the patch leaves unchanged
        // isn't copied there.
        Assert.Equal(faq, File.ReadAllText(P("Meta/FaqType.txt")));
        Assert.Equal("news", File.ReadAllText(P("Data/News.txt")));
        Assert.False(File.Exists(P("Meta/TextContent.txt")));
        // The new list and version replace the installed ones, and the temporary files and the Tmp
        // folder are removed, so the next check compares against 1.0.1.
        Assert.Equal(File.ReadAllText(patch + "/update_file_list"), File.ReadAllText(P("update_file_list")));
        Assert.Equal(V("1.0.1"), File.ReadAllText(P("version_config")));
        Assert.False(File.Exists(P("version_config_tmp")) || File.Exists(P("update_file_list_tmp")) || Directory.Exists(P("Tmp")));
        Assert.False(File.Exists(WebResLoader.TEXTURE_PATH + "old.png"));
        // version_string reports the new version, and both counters end at two.
        Assert.Equal("1.0.1 2/2", FileUpdateManager.version_string + " " + FileUpdateManager.downloaded_file + "/" + FileUpdateManager.total_need_download_file);

        // A listed file missing on the server ends the update after a few tries, not updated.
        File.WriteAllText(Folder("Files/1.0.2") + "/update_file_list", "News.txt Data/News.txt " + Md5("later") + " 5");
        // The run must end on its own, leaving the installed 1.0.1 version_config and News.txt as
        // they were.
        Assert.True(Engine.StepUntil(StartFileUpdate("1.0.2")));
        Assert.Equal(State.NeedUpdateFile, FileUpdateManager.file_update_state);
        Assert.Equal(V("1.0.1") + " news", File.ReadAllText(P("version_config")) + " " + File.ReadAllText(P("Data/News.txt")));
    }

    /// <summary>
    /// Checks the state each server version gives against an installed 1.0.1, then that a writable
    /// copy older than the shipped data is wiped.
    /// </summary>
    [Fact]
    public void VersionRulesPickTheUpdateStateAndANewerPackageWipesTheWritableCopy()
    {
        // The shipped version is 1.0.0, as the checks after the wipe show, so a server at 1.0.0
        // needs nothing.
        Assert.Equal(State.AlreadyUpdated, CheckFileUpdate("1.0.0"));
        File.WriteAllText(P("version_config"), V("1.0.1"));
        // With 1.0.1 installed, the same version needs nothing and a higher third number needs a
        // file update. A higher first or second number needs a new package, and any lower server
        // version waits for the server.
        var expected = new Dictionary<string, State>
        {
            { "1.0.1", State.AlreadyUpdated }, { "1.0.2", State.NeedUpdateFile }, { "1.1.0", State.NeedUpdatePackage }, { "2.0.0", State.NeedUpdatePackage },
            { "1.0.0", State.WaitForServerReady }, { "0.9.9", State.WaitForServerReady },
        };
        // Checks each key in turn, each with its own coroutine run; ToDictionary pairs every
        // version with its state so the whole table is compared at once.
        Assert.Equal(expected, expected.ToDictionary(e => e.Key, e => CheckFileUpdate(e.Key)));
        // None of these checks changes the installed version.
        Assert.Equal("1.0.1", FileUpdateManager.version_string);

        // A writable version 0.9.0 is older than the shipped 1.0.0. The check must delete the
        // persistent folder's contents, unrelated files and folders included, and write the
        // shipped version_config back.
        File.WriteAllText(P("version_config"), V("0.9.0"));
        File.WriteAllText(P("stale.txt"), "old");
        Directory.CreateDirectory(P("Data"));
        Assert.Equal(State.AlreadyUpdated, CheckFileUpdate("1.0.0"));
        Assert.False(File.Exists(P("stale.txt")) || Directory.Exists(P("Data")));
        Assert.Equal(File.ReadAllText(Shipped("version_config")), File.ReadAllText(P("version_config")));
        Assert.Equal("1.0.0", FileUpdateManager.version_string);

        // A texture load after the wipe must still work, so the wipe leaves the web texture cache
        // usable; site_a.png is 64 pixels wide.
        string pic = Folder("Web") + "/wiped.png";
        File.Copy(Path.Combine(Scenes.RepoRoot(), "Assets/Web/pic/site_a.png"), pic);
        var got = new List<UnityEngine.Object>();
        WebResLoader.GetInstance(typeof(Texture2D)).Load("file://" + pic, got.Add);
        Engine.Step();
        Assert.Equal(64, ((Texture2D)got[0]).width);
    }

    // ---- StreamingAssetsManager ----

    static List<string> RunTestUpdate()
    {
        // Runs one StreamingAssetsManager update on a fresh object with a TestUpdate view and
        // records each new nonempty status text. It stops once the text holds ALREADY, FINISH or
        // ERROR, and the object is destroyed so the next run starts anew.
        var go = new GameObject("TestUpdate");
        go.AddComponent<StreamingAssetsManager>();
        var view = go.AddComponent<TestUpdate>();
        view.m_text = go.AddComponent<Text>();
        var shown = new List<string>();
        Assert.True(Engine.StepUntil(() =>
        {
            string s = view.m_text.text;
            if (s != "" && shown.LastOrDefault() != s) shown.Add(s);
            return Regex.IsMatch(s, "ALREADY|FINISH|ERROR");
        }));
        UnityEngine.Object.Destroy(go);
        return shown;
    }

    /// <summary>
    /// Serves a remote manifest over file URLs and runs the updater four times: with nothing new,
    /// with two changed assets, with an asset that fails its MD5, and with no version manifest.
    /// </summary>
    [Fact]
    public void StreamingAssetsUpdateDownloadsChangedAssetsAndReloadsTheTables()
    {
        string server = Folder("Assets");
        string url = "file://" + server + "/";
        // The shipped manifest is reused with its URLs pointed at the served folder and saved as
        // the local copy, so every local asset matches the shipped files.
        var local = JsonUtility.FromJson<StreamingAssetsManager.ProjectManifest>(File.ReadAllText(Shipped("project.manifest")));
        local.remoteVersionUrl = url + "version.manifest";
        local.packageUrl = url + "assets";
        string updated = StreamingAssetsManager.LocalDataPath;
        Directory.CreateDirectory(updated);
        File.WriteAllText(updated + "/project.manifest", JsonUtility.ToJson(local));
        File.WriteAllText(server + "/version.manifest", V("1.0.0"));
        // The served version is expected to equal the local manifest's, so the run ends at once
        // with zero files.
        Assert.Equal(new[] { "ALREADY_UP_TO_DATE, 0/0" }, RunTestUpdate());

        Directory.CreateDirectory(server + "/assets/Meta");
        // TextContent.txt is served with one cell changed and News.txt is new; the edited manifest
        // lists both MD5s, so exactly two assets differ.
        string text = File.ReadAllText(Shipped("Meta/TextContent.txt")).Replace("\tBack\t", "\tGo back\t");
        File.WriteAllText(server + "/assets/Meta/TextContent.txt", text);
        File.WriteAllText(server + "/assets/Meta/News.txt", "news");
        local.version = "1.0.1";
        local.assets.First(a => a.file == "Meta/TextContent.txt").md5 = Md5(text);
        local.assets = local.assets.Append(new StreamingAssetsManager.ManifestAsset { file = "Meta/News.txt", md5 = Md5("news") }).ToArray();
        string remote = JsonUtility.ToJson(local);
        File.WriteAllText(server + "/project.manifest", remote);
        // version.manifest gives the new version and where to fetch the full manifest.
        File.WriteAllText(server + "/version.manifest", "{\"version\":\"1.0.1\",\"remoteManifestUrl\":\"" + url + "project.manifest\"}");
        Assert.Equal(new[] { "UPDATE_START, 0/2", "UPDATE_PROGRESS, 1/2", "UPDATE_PROGRESS, 2/2", "UPDATE_FINISH, 2/2" }, RunTestUpdate());
        Assert.Equal(text, File.ReadAllText(updated + "/Meta/TextContent.txt"));
        Assert.Equal("news", File.ReadAllText(updated + "/Meta/News.txt"));
        Assert.Equal(remote, File.ReadAllText(updated + "/project.manifest"));
        // Unchanged assets aren't copied into the update folder, and the download cache folder is
        // removed after installing.
        Assert.False(File.Exists(updated + "/Meta/FaqType.txt") || Directory.Exists(updated + "/downloadCache"));
        // The text table is reloaded from the updated file, so the changed cell is returned at
        // once.
        Assert.Equal("Go back", TextContentMeta.Get(5052).TextContent);

        // A file whose bytes differ from the manifest's md5 is neither kept nor installed.
        File.WriteAllText(server + "/assets/Meta/News.txt", "tampered");
        // Only News.txt's MD5 changes, to one the served bytes don't match. The run counts one
        // file, then reports an error with counts of zero, and the installed News.txt stays.
        local.version = "1.0.2";
        local.assets.Last().md5 = Md5("later");
        File.WriteAllText(server + "/project.manifest", JsonUtility.ToJson(local));
        File.WriteAllText(server + "/version.manifest", "{\"version\":\"1.0.2\",\"remoteManifestUrl\":\"" + url + "project.manifest\"}");
        Assert.Equal(new[] { "UPDATE_START, 0/1", "UPDATE_ERROR, 0/0" }, RunTestUpdate());
        Assert.Equal("news", File.ReadAllText(updated + "/Meta/News.txt"));
        Assert.False(File.Exists(updated + "/downloadCache/Meta/News.txt"));

        // With no version manifest the updater reports an error without starting a download.
        File.Delete(server + "/version.manifest");
        Assert.Equal(new[] { "UPDATE_ERROR, 0/0" }, RunTestUpdate());
    }

    // ---- web textures ----

    [Fact]
    public void WebResLoaderLoadsOnceCachesOnDiskReusesAndFreesAfterRecycle()
    {
        // GetInstance gives one loader per type, the same instance Dispose clears.
        var loader = WebResLoader.GetInstance(typeof(Texture2D));
        string web = Folder("Web");
        File.Copy(Path.Combine(Scenes.RepoRoot(), "Assets/Web/pic/site_a.png"), web + "/a.png");
        // A real 8x40 PNG: too narrow.
        File.WriteAllBytes(web + "/thin.png", Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAgAAAAoCAAAAADmyORhAAAADUlEQVR42mNgGAX0AAABaAABSuz1ewAAAABJRU5ErkJggg=="));
        string url = "file://" + web + "/a.png", thin = "file://" + web + "/thin.png";
        var got = new List<UnityEngine.Object>();
        // Two loads of the same URL before a frame return handles and call back nothing yet; one
        // frame later both callbacks get the same texture.
        int first = loader.Load(url, got.Add);
        int second = loader.Load(url, got.Add);
        Assert.Empty(got);
        Engine.Step();
        var tex = (Texture2D)got[0];
        Assert.Equal(new[] { tex, tex }, got);
        Assert.Equal(new[] { 64, 32 }, new[] { tex.width, tex.height });
        // The downloaded bytes are kept on disk under the URL string's hash code.
        Assert.Equal(File.ReadAllBytes(web + "/a.png"), File.ReadAllBytes(WebResLoader.TEXTURE_PATH + url.GetHashCode() + ".png"));
        // Loading a URL already held calls back at once with the cached texture and returns -1
        // instead of a handle.
        Assert.Equal(-1, loader.Load(url, got.Add));
        Assert.Same(tex, got[2]);

        // Nine seconds of frames while handles are still held must not free the texture.
        for (int i = 0; i < 3; i++) Engine.Step(3f);
        Assert.True(tex != null);
        // After the last recycle the texture survives one more 3-second step and is destroyed
        // within two more.
        loader.Recycle(url, first);
        loader.Recycle(url, second);
        loader.Recycle(url, -1);
        Engine.Step(3f);
        Assert.True(tex != null);
        Engine.Step(3f);
        Engine.Step(3f);
        Assert.True(tex == null);

        // With the source gone, the URL still loads from the disk copy as a new texture. The 8x40
        // picture gives null, and nothing is kept on disk for it.
        File.Delete(web + "/a.png");
        int again = loader.Load(url, got.Add);
        loader.Load(thin, got.Add);
        Engine.Step();
        loader.Recycle(url, again);
        Assert.Equal(64, ((Texture2D)got[3]).width);
        Assert.NotSame(tex, got[3]);
        Assert.Null(got[4]);
        Assert.False(File.Exists(WebResLoader.TEXTURE_PATH + thin.GetHashCode() + ".png"));

        // A callback may recycle its own handle and load another picture.
        string b = Scenes.WebUrl + "pic/site_b.png", c = Scenes.WebUrl + "pic/icon_a.png";
        int own = 0;
        // Inside its callback, the load recycles its own handle and starts another. The second
        // picture arrives one frame later, and neither step may throw.
        own = loader.Load(b, o => { got.Add(o); loader.Recycle(b, own); loader.Load(c, got.Add); });
        Engine.Step();
        Engine.Step();
        Assert.Equal(new[] { 48, 32 }, got.Skip(5).Select(t => ((Texture2D)t).width));
        Assert.Empty(Engine.Exceptions);
    }

    /// <summary>
    /// Checks WebTexture with competing URLs, resizing and retries, then the collider of
    /// CustomWidgetWebTexture and local loading by LoadTexture.
    /// </summary>
    [Fact]
    public void WebTexturesShowTheLatestUrlCustomCornersSetTheColliderLocalFilesLoad()
    {
        string a = Scenes.WebUrl + "pic/site_a.png", b = Scenes.WebUrl + "pic/site_b.png";
        var web = new GameObject("Web");
        // The child named tex_loading is hidden at first and shown only while a load is pending.
        var loading = new GameObject("tex_loading");
        loading.transform.SetParent(web.transform);
        var tex = web.AddComponent<WebTexture>();
        var shown = new List<Texture2D>();
        Assert.False(loading.activeSelf);

        tex.LoadFromURL(a, true, shown.Add);
        Assert.True(loading.activeSelf);
        // A second URL asked for before the first arrives wins: only site_b's 48-wide texture is
        // shown, and the first load's callback never runs.
        tex.LoadFromURL(b, false, shown.Add);
        Engine.Step();
        Assert.Equal(new[] { 48 }, shown.Select(t => t.width));
        Assert.Same(shown[0], tex.mainTexture);
        // With false the widget keeps its 100x100 size.
        Assert.Equal(new[] { 100, 100 }, new[] { tex.width, tex.height });
        Assert.False(loading.activeSelf);
        tex.LoadFromURL(a, true, shown.Add);
        Engine.Step();
        // Asking again for the URL already shown adds nothing to shown. With true, the widget
        // takes the texture's 64x32 size.
        tex.LoadFromURL(a, true, shown.Add);
        Engine.Step();
        Assert.Equal(new[] { 48, 64 }, shown.Select(t => t.width));
        Assert.Same(shown[1], tex.mainTexture);
        Assert.Equal(new[] { 64, 32 }, new[] { tex.width, tex.height });

        // A URL that failed loads when asked again.
        string late = Folder("Web") + "/late.png";
        // The missing file fails without calling back; once the file exists, asking for the same
        // URL loads it.
        tex.LoadFromURL("file://" + late, true, shown.Add);
        Engine.Step();
        File.Copy(Path.Combine(Scenes.RepoRoot(), "Assets/Web/pic/site_b.png"), late);
        tex.LoadFromURL("file://" + late, true, shown.Add);
        Engine.Step();
        Assert.Equal(new[] { 48, 64, 48 }, shown.Select(t => t.width));

        var shape = new GameObject("Shape").AddComponent<CustomWidgetWebTexture>();
        shape.width = 200;
        shape.vertex1 = new Vector2(0.25f, 0.75f);
        shape.vertex3 = new Vector2(0.75f, 0.5f);
        // Each point is (v - 0.5) times the widget size, 200 by the height of 100 here. vertex1
        // (0.25, 0.75) gives (-50, 25), vertex3 (0.75, 0.5) gives (50, 0), and the other corners
        // keep their defaults.
        Assert.Equal(new[] { new Vector2(-50, 25), new Vector2(-100, 50), new Vector2(50, 0), new Vector2(100, -50) }, shape.GetComponent<PolygonCollider2D>().points);

        var local = new GameObject("Local").AddComponent<LoadTexture>();
        // Setting texture_path is enough; the local file is loaded by the next frame.
        local.texture_path = Path.Combine(Scenes.RepoRoot(), "Assets/Web/pic/icon_a.png");
        Engine.Step();
        Assert.Equal(new[] { 32, 32 }, new[] { local.mainTexture.width, local.mainTexture.height });
    }

    // ---- files ----

    [Fact]
    public void FileCacheFileManagerAndAesKeepAndGiveBackTheData()
    {
        string source = Folder("Cache") + "/pic.txt";
        // The source doesn't exist yet, so nothing is cached. Once it exists it is saved, and
        // after the source changes the cached "first" is returned and kept.
        var www = WWWFileCache.LoadFromCacheOrDownload("file://" + source, "FileCache/pic.txt");
        WWWFileCache.SaveCache("FileCache/pic.txt", www);
        Assert.False(File.Exists(P("FileCache/pic.txt")));
        File.WriteAllText(source, "first");
        www = WWWFileCache.LoadFromCacheOrDownload("file://" + source, "FileCache/pic.txt");
        WWWFileCache.SaveCache("FileCache/pic.txt", www);
        File.WriteAllText(source, "second");
        www = WWWFileCache.LoadFromCacheOrDownload("file://" + source, "FileCache/pic.txt");
        WWWFileCache.SaveCache("FileCache/pic.txt", www);
        Assert.Equal("first", www.text);
        Assert.Equal("first", File.ReadAllText(P("FileCache/pic.txt")));

        // FileManager reads the shipped file until a writable copy exists, then reads that copy,
        // as text and as bytes.
        var files = FileManager.Instance();
        Assert.Equal(File.ReadAllText(Shipped("Meta/FaqType.txt")), files.ReadAllText("Meta/FaqType.txt"));
        Assert.Equal(File.ReadAllBytes(Shipped("Cover/cover_01.png")), files.ReadAllBytes("Cover/cover_01.png"));
        Directory.CreateDirectory(P("Meta"));
        files.WriteAllBytes(P("Meta/FaqType.txt"), Encoding.UTF8.GetBytes("abc"));
        Assert.Equal("abc", files.ReadAllText("Meta/FaqType.txt"));
        Assert.Equal(Encoding.UTF8.GetBytes("abc"), files.ReadAllBytes("Meta/FaqType.txt"));
        // The file and in-memory MD5 helpers must give the same hex text for the same bytes.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileManager.GetFileMD5(P("Meta/FaqType.txt")));
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", FileManager.GetBytesMD5(Encoding.UTF8.GetBytes("abc")));

        // The Base64-decoded ciphertext must not show the plain text, and a new instance with the
        // same key and IV must decrypt it.
        var aes = new AESEncryption("design key", "design iv");
        string plain = "{\"userId\":10086,\"name\":\"小明\"}";
        string secret = aes.AESEncrypt(plain);
        Assert.DoesNotContain("10086", Encoding.UTF8.GetString(Convert.FromBase64String(secret)));
        Assert.Equal(plain, new AESEncryption("design key", "design iv").AESDecrypt(secret));
    }
}
