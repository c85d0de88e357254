/*
 * Each test copies the update server folder into a fresh temp directory, points its server list at
 * a free loopback port, and usually starts python's http.server there before loading the "update"
 * scene. startScene writes the same port into the game's config, so the scene's downloads reach
 * that copy. waitFor steps the scene until the GUI text holds an expected label, and the
 * assertions then check labels and files. Dispose stops the server if one was started and deletes
 * the copy.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The update scene against a copy of the update server stand-in (stubs/update_server), served by
/// python3 -m http.server on a free loopback port that the copied settings file points at.
/// </summary>
public class UpdateTests : IDisposable
{
    /// <summary>
    /// Each test instance gets its own port, so the server and the rewritten config files agree on
    /// one number.
    /// </summary>
    readonly int m_port = freePort();
    /// <summary>
    /// The "N" format gives 32 hex digits without hyphens, so repeated or parallel runs never share
    /// a folder.
    /// </summary>
    readonly string m_serverDir = Path.Combine(Path.GetTempPath(), "lgame_update_server_" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// Stays null until startServer runs, which the retry test delays on purpose.
    /// </summary>
    Process m_server;

    public UpdateTests()
    {
        Host.copyFolder(Path.Combine(repo(), "stubs", "update_server"), m_serverDir);
        string list = Path.Combine(m_serverDir, "serverlist", "local.json");
        File.WriteAllText(list, File.ReadAllText(list).Replace("127.0.0.1:8765", "127.0.0.1:" + m_port));
    }

    public void Dispose()
    {
        if (m_server != null)
        {
            // Waiting for exit before deleting keeps the folder from being removed while the
            // server still serves from it.
            m_server.Kill();
            m_server.WaitForExit();
            m_server.Dispose();
        }
        Directory.Delete(m_serverDir, true);
    }

    static string repo([CallerFilePath] string file = "")
    {
        // CallerFilePath fills in this file's compile-time path; going up two directories from
        // tests/UpdateTests.cs gives the repository root.
        return Path.GetDirectoryName(Path.GetDirectoryName(file));
    }

    static int freePort()
    {
        // Port 0 lets the system choose a free port, which is read back and released for python to
        // bind.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        int port = ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        return port;
    }

    void startServer()
    {
        m_server = Process.Start(new ProcessStartInfo("python3", "-m http.server " + m_port + " --bind 127.0.0.1 --directory " + m_serverDir)
        {
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        });
        // Polls up to 100 times with 50 ms pauses, about 5 s in all, and returns on the first
        // connection that succeeds.
        for (int i = 0; i < 100; ++i)
        {
            try
            {
                using (new TcpClient("127.0.0.1", m_port))
                {
                    return;
                }
            }
            catch (SocketException)
            {
                Thread.Sleep(50);
            }
        }
    }

    static void startScene(int port)
    {
        TestHost.prepare();
        string settings = Path.Combine(Application.streamingAssetsPath, "unityGameConfig.json");
        // The config is edited after prepare and before load, so the scene starts with the test
        // port.
        File.WriteAllText(settings, File.ReadAllText(settings).Replace("127.0.0.1:8765", "127.0.0.1:" + port));
        TestHost.load("update");
    }

    // The downloads run on their own task: frames go on in real time until the GUI shows text (20 s at most).
    static string waitFor(string text)
    {
        string shown = "";
        Stopwatch watch = Stopwatch.StartNew();
        // If the text never shows up, the last GUI text is still returned, so the failing
        // assertion prints what was on screen.
        while (!shown.Contains(text) && watch.Elapsed.TotalSeconds < 20)
        {
            Thread.Sleep(20);
            shown = TestHost.run("wait 0.1\nshow");
        }
        return shown;
    }

    static string streamingFile(string name)
    {
        return Path.Combine(Application.streamingAssetsPath, name);
    }

    [Fact]
    public void downloadsListsAndPackUnpacksItAndStartOpensTitle()
    {
        startServer();
        startScene(m_port);

        string shown = waitFor("gui label: update finish");
        Assert.Contains("gui label: app:lgame_1.0\tres:2", shown);
        Assert.Equal("{\"version\":\"2\"}", File.ReadAllText(streamingFile("version.ini")).Trim());
        Assert.False(File.Exists(streamingFile("version2.ini")));
        Assert.DoesNotContain("gui button: retry", shown);

        Assert.Contains("lgame_login", TestHost.run("gui start\nwait 0.1\nshow"));
    }

    [Theory]
    [InlineData("_servermap.json", "{\"other_android\": \"local\"}", "servermap dl failed:channel not in")]
    [InlineData("local.json", "{\"patch_url\": \"a\", \"ver_url\": \"a\", \"resource_url\": \"a\", \"charge_url\": \"a\", \"platform_url\": \"a\"}", "server list dl failed:not fill")]
    [InlineData("../update/patch.json", "{\"packs\": {}}", "resversion dl failed:{\"packs\": {}}")]
    public void serverFileWithoutWhatItNeedsAsksToRetry(string file, string content, string label)
    {
        // Each case overwrites one server file with content lacking a needed part;
        // "../update/patch.json" leads from serverlist into the update folder.
        File.WriteAllText(Path.Combine(m_serverDir, "serverlist", file), content);
        startServer();
        startScene(m_port);

        string shown = waitFor("gui button: retry");
        Assert.Contains("gui label: " + label, shown);
        Assert.Contains("gui button: exit", shown);
        // The resource version stays at 1 because the update never completed.
        Assert.Contains("res:1", shown);
    }

    [Fact]
    public void failedDownloadIsRetriedThenAskedAndRetryDownloadsAgain()
    {
        // No server runs yet, so the first downloads fail and the scene offers retry.
        startScene(m_port);

        string shown = waitFor("gui button: retry");
        Assert.Contains("gui label: servermap dl failed:", shown);
        Assert.Contains("gui label: server map download failed:", shown);

        startServer();
        TestHost.run("gui retry");
        shown = waitFor("gui label: update finish");
        Assert.Contains("res:2", shown);
        Assert.DoesNotContain("gui button: retry", shown);
    }

    // A pack no newer than the local one is not fetched; one that keeps failing to download is tried,
    // then given up.
    [Theory]
    [InlineData("1", "pack2.zip")]
    [InlineData("2", "missing.zip")]
    public void updateFinishesWithoutAPackItCannotUse(string version, string name)
    {
        // Version "1" is not newer than the local one, and missing.zip does not exist on the
        // server.
        File.WriteAllText(Path.Combine(m_serverDir, "update", "patch.json"), "{\"patches\": [], \"packs\": {\"version\": \"" + version + "\", \"name\": \"" + name + "\"}}");
        startServer();
        startScene(m_port);

        string shown = waitFor("gui label: update finish");
        Assert.Contains("gui label: update finish", shown);
        Assert.Contains("res:1", shown);
        // In both cases the pack never reaches persistent storage.
        Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, name)));
    }
}
