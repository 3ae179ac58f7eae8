/*
 * Checks the helpers that need no server: gzip and asset AES round trips, the GameSettings
 * lookups, and that SingletonMono keeps one instance across a scene load. The assembly attribute
 * turns off xUnit's parallel runs for every test class, since they share static game state, the
 * engine loop and the default proxy.
 */
using System;
using System.Linq;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class CoreTests
{
    [Fact]
    public void GzipBinaryRoundTripKeepsDataLongerThanOneRead()
    {
        // 400 numbered lines make 3490 bytes: ten lines of 7 bytes, ninety of 8 and three hundred
        // of 9.
        byte[] data = Encoding.UTF8.GetBytes(string.Concat(Enumerable.Range(0, 400).Select(i => "line " + i + "\n")));

        byte[] packed = GZIPutil.CompressBinary(data);

        Assert.NotEqual(data, packed);
        Assert.Equal(data, GZIPutil.DecompressBinary(packed));
        // A null input gives null rather than throwing.
        Assert.Null(GZIPutil.CompressBinary(null));
    }

    [Fact]
    public void AssetAesRoundTripGivesTheDataPaddedWithZeros()
    {
        byte[] data = Encoding.UTF8.GetBytes("forty bytes of asset data for the test!!");

        byte[] sealedData = AssetAesCryptography.Encrypt(data);
        byte[] opened = AssetAesCryptography.Decrypt(sealedData);

        // The test fixes the encrypted form of these 40 bytes at 64 bytes.
        Assert.Equal(64, sealedData.Length);
        Assert.Equal(data, opened.Take(data.Length).ToArray());
        // Decryption gives the 40 bytes back followed by nothing but zero bytes.
        Assert.All(opened.Skip(data.Length), b => Assert.Equal(0, b));
    }

    [Fact]
    public void GameSettingsFollowTargetOrientationAndPlatform()
    {
        GameSettings._connectTarget = GameSettings.ConnectTarget.Staging;
        Assert.Equal("http://staging/", GameSettings.GetHostUrl());
        GameSettings._connectTarget = GameSettings.ConnectTarget.Release;
        Assert.Equal("http://release/", GameSettings.GetHostUrl());
        // An undefined target value gives an empty host URL; Develop is set back afterwards
        // because the field is static and later tests read it.
        GameSettings._connectTarget = (GameSettings.ConnectTarget)7;
        Assert.Equal("", GameSettings.GetHostUrl());
        GameSettings._connectTarget = GameSettings.ConnectTarget.Develop;

        GameSettings.orientation = GameSettings.Orientation.Horizontal;
        Assert.Equal(new Vector2(1136, 640), GameSettings.GetOrientation());
        GameSettings.orientation = GameSettings.Orientation.Verical;
        Assert.Equal(new Vector2(640, 1136), GameSettings.GetOrientation());

        Assert.Equal("Android", GameSettings.GetPlatformName());
    }

    [Fact]
    public void SingletonIsMadeFromItsPrefabOnceAndReused()
    {
        Game.Start(SceneName.TitleScene);
        TransitionManager first = SingletonMono<TransitionManager>.Instance;
        // The copy carries the same component; one step later it is destroyed, and the original
        // survives the scene load as the only instance.
        GameObject copy = Object.Instantiate(first.gameObject);
        EngineLoop.Step();
        UnityEngine.SceneManagement.SceneManager.LoadScene(SceneName.HomeScene);

        Assert.Same(first, SingletonMono<TransitionManager>.Instance);
        Assert.True(first);
        Assert.False(copy);
        Assert.Single(Object.FindObjectsOfType<TransitionManager>());
        // The instance keeps its bare name, without the "(Clone)" suffix that Instantiate adds.
        Assert.Equal("TransitionManager", first.name);
    }
}
