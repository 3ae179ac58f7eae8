/*
 * Builds asset bundles as zip files in a temporary folder, with a manifest listing them, and
 * checks how AssetBundleLoader loads, decrypts and fails on them, together with the dialogs that
 * the loader and YesNoDialog open. Loader writes the files and points AssetBundleManager at the
 * folder. Until steps the engine until a callback has fired, and DialogButtons finds the newest
 * open dialog and checks its title. Each test instance uses its own folder, which Dispose deletes
 * along with any silent listener.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using AssetBundles;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class BundleTests : IDisposable
{
    /// <summary>
    /// A new GUID per test instance keeps each test's bundle files apart.
    /// </summary>
    readonly string _folder = Path.Combine(Path.GetTempPath(), "bundles-" + Guid.NewGuid().ToString("N"));
    TcpListener _silent;

    public void Dispose()
    {
        if (_silent != null) _silent.Stop();
        if (Directory.Exists(_folder)) Directory.Delete(_folder, true);
    }

    // Writes the manifest and one zip bundle with the given entries, and points the loader at them.
    AssetBundleLoader Loader(string bundle, params Tuple<string, byte[]>[] entries)
    {
        Game.Start(SceneName.TitleScene);
        string platform = Path.Combine(_folder, "Android");
        Directory.CreateDirectory(platform);
        // The manifest is a file named after the platform inside a folder of the same name, here
        // Android as GameSettings.GetPlatformName reports, holding the bundle name and a newline.
        File.WriteAllText(Path.Combine(platform, "Android"), bundle + "\n");
        // Each entry is written under its file name; disposing the archive completes the zip on
        // disk before the loader reads it.
        using (ZipArchive zip = ZipFile(Path.Combine(platform, bundle)))
        {
            foreach (var e in entries)
            {
                using (Stream s = zip.CreateEntry(e.Item1).Open()) s.Write(e.Item2, 0, e.Item2.Length);
            }
        }
        AssetBundleLoader loader = SingletonMono<AssetBundleLoader>.Instance;
        AssetBundleManager.SetSourceAssetBundleURL(new Uri(_folder).AbsoluteUri);
        return loader;
    }

    static ZipArchive ZipFile(string path) { return new ZipArchive(File.Create(path), ZipArchiveMode.Create); }

    static Tuple<string, byte[]> Entry(string name, string text) { return Tuple.Create(name, Encoding.UTF8.GetBytes(text)); }

    /// <summary>
    /// Steps at most 2000 frames with a 1 ms pause each and does not assert; callers check the
    /// outcome after it returns.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (int i = 0; i < 2000 && !done(); i++)
        {
            EngineLoop.Step();
            Thread.Sleep(1);
        }
    }

    /// <summary>
    /// Takes the last active DialogBase clone that SceneObjects returns, asserts its title and
    /// returns its buttons in hierarchy order.
    /// </summary>
    static Button[] DialogButtons(string title)
    {
        GameObject dialog = EngineLoop.SceneObjects().Last(g => g.name == "DialogBase(Clone)" && g.activeInHierarchy);
        Assert.Equal(title, dialog.transform.Find("TitleBar/TitleLabel").GetComponent<Text>().text);
        return dialog.GetComponentsInChildren<Button>();
    }

    [Fact]
    public void TwoAssetsLoadInOrderAndTheListEmpties()
    {
        // Assets are asked for by entry name without the extension.
        AssetBundleLoader loader = Loader("texts", Entry("first.txt", "one"), Entry("second.txt", "two"));
        string got = "";
        loader.LoadAsset<TextAsset>("texts", "first", a => got += a.text, null);
        loader.LoadAsset<TextAsset>("texts", "second", a => got += "," + a.text, null);
        // Both requests are queued before any frame runs, so the list holds two.
        Assert.Equal(2, loader.GetDownloadListCount());
        Until(() => got == "one,two");

        Assert.Equal("one,two", got);
        Assert.Equal(0, loader.GetDownloadListCount());
    }

    [Fact]
    public void EncryptedAssetsDecryptToBytesAndASpriteOfThePngsSize()
    {
        byte[] png = new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A, 0, 0, 0, 13, 0x49, 0x48, 0x44, 0x52, 0, 0, 0, 200, 0, 0, 0, 100, 8, 6, 0, 0, 0 };
        // The image is stored encrypted in a .bytes entry, which the loader's decrypting calls
        // read.
        AssetBundleLoader loader = Loader("images", Tuple.Create("logo.bytes", AssetAesCryptography.Encrypt(png)));
        byte[] bytes = null;
        Sprite sprite = null;
        loader.DecryptAssetBundle("images", "logo", b => bytes = b, null);
        Until(() => bytes != null);
        loader.LoadDecryptSprite("images", "logo", s => sprite = s, null);
        Until(() => sprite != null);

        // Decryption returns the data followed by zero padding, so only the image's own length is
        // compared.
        Assert.Equal(png, bytes.Take(png.Length).ToArray());
        Assert.Equal(200, sprite.rect.width);
        Assert.Equal(100, sprite.rect.height);
        Assert.Equal(100, sprite.pixelsPerUnit);
    }

    [Fact]
    public void MissingBundleOrAssetOpensTheErrorDialogAndClosingEndsTheDownload()
    {
        AssetBundleLoader loader = Loader("texts", Entry("first.txt", "one"));
        int failed = 0;
        // No bundle of this name is listed in the manifest.
        loader.LoadAsset<TextAsset>("nothing", "first", a => { }, () => failed++);
        Until(() => failed == 1);
        // A failed download stays in the list while its error dialog is open; that dialog's second
        // button removes it.
        Assert.Equal(1, loader.GetDownloadListCount());
        EngineLoop.Click(DialogButtons("エラー")[1].gameObject);
        Assert.Equal(0, loader.GetDownloadListCount());

        loader.LoadAsset<TextAsset>("texts", "missing", a => { }, () => failed++);
        Until(() => failed == 2);
        EngineLoop.Click(DialogButtons("エラー")[1].gameObject);
        Assert.Equal(0, loader.GetDownloadListCount());
    }

    [Fact]
    public void TimeOutOffersThreeReloadsThenFailsAndNoEndsTheDownload()
    {
        Game.Start(SceneName.TitleScene);
        _silent = new TcpListener(IPAddress.Loopback, 0);
        _silent.Start();
        AssetBundleLoader loader = SingletonMono<AssetBundleLoader>.Instance;
        // The loader's source is a port that accepts connections but never answers, so each
        // attempt runs into the timeout.
        AssetBundleManager.SetSourceAssetBundleURL("http://127.0.0.1:" + ((IPEndPoint)_silent.LocalEndpoint).Port + "/");
        bool failed = false;
        loader.LoadAsset<TextAsset>("texts", "first", a => { }, () => failed = true);

        // Each 61 s wait passes the timeout and opens the timeout dialog; its first button
        // retries, three times here.
        for (int retry = 0; retry < 3; retry++)
        {
            Game.Seconds(61);
            EngineLoop.Click(DialogButtons("タイムアウト")[0].gameObject);
        }
        // The fourth timeout calls the failure callback and opens the error dialog instead of
        // offering another retry.
        Game.Seconds(61);
        Assert.True(failed);
        EngineLoop.Click(DialogButtons("エラー")[1].gameObject);

        failed = false;
        loader.LoadAsset<TextAsset>("texts", "first", a => { }, () => failed = true);
        Game.Seconds(61);
        // The timeout dialog's second button ends the download at once: the list empties and the
        // failure callback fires.
        EngineLoop.Click(DialogButtons("タイムアウト")[1].gameObject);
        Assert.Equal(0, loader.GetDownloadListCount());
        Assert.True(failed);
    }

    [Fact]
    public void YesNoDialogShowsTextAndBothButtonsCloseThenCall()
    {
        Game.Start(SceneName.TitleScene);
        string called = "";
        // The first dialog gets both callbacks; the second gets only a yes callback and opens on
        // top.
        YesNoDialog first = YesNoDialog.Create("確認", "よろしいですか？", () => called += "yes", () => called += "no");
        YesNoDialog second = YesNoDialog.Create("確認2", "二つ目", () => called += "yes2");
        GameObject mask = Game.Find("MaskBG");
        Assert.Equal("よろしいですか？", first.transform.Find("Text").GetComponent<Text>().text);
        // The top dialog shows both buttons, Yes first, even though it was given no callback for
        // No.
        Assert.Equal(new[] { "Yes", "No" }, DialogButtons("確認2").Select(b => b.transform.Find("Text").GetComponent<Text>().text));

        // Yes on the top dialog closes it and calls its callback; with the first dialog still open
        // the mask stays shown.
        EngineLoop.Click(DialogButtons("確認2")[0].gameObject);
        EngineLoop.Step();
        Assert.True(mask.activeSelf);
        EngineLoop.Click(DialogButtons("確認")[1].gameObject);
        EngineLoop.Step();

        // Callbacks ran in click order, the mask is hidden once no dialog remains, and Unity's
        // bool test shows both dialog objects destroyed.
        Assert.Equal("yes2no", called);
        Assert.False(mask.activeSelf);
        Assert.False(first.gameObject);
        Assert.False(second.gameObject);
    }

    [Fact]
    public void RemovingADialogTheManagerDoesNotHoldLeavesItAlive()
    {
        Game.Start(SceneName.TitleScene);
        GameObject stranger = new GameObject("Stranger");
        // The manager neither destroys an object it does not hold nor shows the mask for it.
        SingletonMono<DialogManager>.Instance.RemoveDialog(stranger);
        EngineLoop.Step();

        Assert.True(stranger);
        Assert.False(Game.Find("MaskBG").activeSelf);
    }
}
