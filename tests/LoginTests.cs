/*
 * Drives the title scene through TestHost command scripts and checks the state that results: which
 * buttons the menu shows, which scene lgameManager holds after a new game, a continue or a chapter
 * pick, and the sessionIndex, maxIndex and continue values saved through PlayerDataManager. Each
 * test starts with TestHost.prepare or start, which resets the game's statics and copies the data
 * into a fresh temp folder. Files written with write and values set through PlayerDataManager
 * therefore reach only that test, and only if they are made before the scene loads. Further tests
 * cover the data check's message box, title music fades, chapter numerals, config parsing and
 * jsonChecker results.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The title scene and the level flow it starts: saved progress, the session check, the title music.
/// </summary>
public class LoginTests
{
    // Past the scene's fade-in, touch to start, past the panel fade.
    const string toMenu = "wait 1.2\nclick startBtn\nwait 1.2";

    /// <summary>
    /// Overwrites a file in the current test's copied Resources/data folder. It must run after
    /// prepare, which creates dataDir, and before load, for the scene to read the new text.
    /// </summary>
    static void write(string name, string text)
    {
        File.WriteAllText(Path.Combine(TestHost.dataDir, "Resources", "data", name), text);
    }

    /// <summary>
    /// Seeds saved progress between prepare and load so the title scene reads it when it starts. In
    /// the continue test, continueIndex 1 is the session that the continue button opens, and
    /// maxIndex 1 unlocks the second chapter button.
    /// </summary>
    static void startWithProgress(int maxIndex, int continueIndex)
    {
        TestHost.prepare();
        PlayerDataManager.setData("maxIndex", maxIndex);
        PlayerDataManager.setData("continueIndex", continueIndex);
        TestHost.load("lgame_login");
    }

    /// <summary>
    /// Ends a running scene the way the game does, with a result and an optional session name. The
    /// 1.2 s wait lets the next scene load before the caller asserts.
    /// </summary>
    static void finishScene(sceneBase scene, sceneBase.callType type, string arg = "")
    {
        scene.GameFinish(type, arg);
        TestHost.run("wait 1.2");
    }

    [Fact]
    public void newGameStartsTheFirstSession()
    {
        TestHost.start("lgame_login");
        // With no saved progress the menu offers a new game but no continue button.
        string shown = TestHost.run(toMenu + "\nshow");
        Assert.Contains("newInPanel", shown);
        Assert.DoesNotContain("continueBtn", shown);

        // A new game opens session 0 as a story scene, LGameStory.
        TestHost.run("click newBtn\nwait 1.2");
        Assert.NotNull(lgameManager.instance().LGameStory);
        Assert.Equal(0, lgameManager.instance().SessionIndex);
    }

    [Fact]
    public void continueReloadsTheSavedIndex()
    {
        startWithProgress(1, 1);
        // Continue opens session 1 as a game scene (LGame, not LGameStory) and writes sessionIndex
        // 1 back to the saved data.
        TestHost.run(toMenu + "\nclick continueBtn\nwait 1.2");
        Assert.NotNull(lgameManager.instance().LGame);
        Assert.Equal(1, lgameManager.instance().SessionIndex);
        Assert.Equal(1, PlayerDataManager.getIntData("sessionIndex", -1));
    }

    [Fact]
    public void chapterSelectReloadsTheChapterStart()
    {
        startWithProgress(1, 1);
        // With maxIndex 1, buttons for both the first and the second chapter are shown.
        string shown = TestHost.run(toMenu + "\nclick selectBtn\nwait 1.2\nshow");
        Assert.Contains("text\"第一章\"", shown);
        Assert.Contains("text\"第二章\"", shown);

        // Picking the first chapter while progress is already past it asks for confirmation first;
        // the note quotes the saved chapter, one more than continueIndex 1, and the chapter
        // picked.
        TestHost.run("click sessionBtn(Clone)\nwait 1.2");
        Text note = GameObject.Find("sureNote").GetComponent<Text>();
        Assert.Equal("检测到您当前已有一个第2章的进度，是否重新从第1章开始？", note.text);

        // Confirming reloads story session 0 and moves the continue index back to it.
        TestHost.run("click okBtn\nwait 1.2");
        Assert.NotNull(lgameManager.instance().LGameStory);
        Assert.Equal(0, lgameManager.instance().SessionIndex);
        // A story reached by a reload becomes the index to continue from.
        Assert.Equal(0, lgameManager.instance().m_gameContinueIndex);

        // A chapter not reached yet shows its lock and opens nothing.
        startWithProgress(0, 0);
        // With no progress, the second chapter button is clicked by passing an extra argument of
        // 2.
        shown = TestHost.run(toMenu + "\nclick selectBtn\nwait 1.2\nclick sessionBtn(Clone) 2\nwait 1.2\nshow");
        // Exactly one lock shows in the output and no confirmation note exists, so the click
        // opened nothing.
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(shown, "\\block pos"));
        Assert.Null(GameObject.Find("sureNote"));
    }

    [Fact]
    public void successMovesOnAndRaisesTheSavedMaximum()
    {
        TestHost.start("lgame_login");
        TestHost.run(toMenu + "\nclick newBtn\nwait 1.2");
        // Story session 0 reports success: session 1 loads as a game scene, and both sessionIndex
        // and maxIndex go from 0 to 1.
        finishScene(lgameManager.instance().LGameStory, sceneBase.callType.success);

        Assert.NotNull(lgameManager.instance().LGame);
        Assert.Equal(1, PlayerDataManager.getIntData("sessionIndex", -1));
        Assert.Equal(1, PlayerDataManager.getIntData("maxIndex", -1));
    }

    [Fact]
    public void failureGoesToTheNamedSessionAndSuccessReturnsWithoutAdvancing()
    {
        TestHost.start("lgame_login");
        TestHost.run(toMenu + "\nclick newBtn\nwait 1.2");
        // A failure that names level1 jumps to that session and records it as both sessionName and
        // waitFinishSession.
        finishScene(lgameManager.instance().LGameStory, sceneBase.callType.failed, "level1");
        Assert.NotNull(lgameManager.instance().LGame);
        Assert.Equal("level1", PlayerDataManager.getStringData("waitFinishSession"));
        Assert.Equal("level1", PlayerDataManager.getStringData("sessionName"));

        // Succeeding in that detour clears waitFinishSession and returns to story session 0 rather
        // than advancing, so maxIndex stays 0.
        finishScene(lgameManager.instance().LGame, sceneBase.callType.success);
        Assert.NotNull(lgameManager.instance().LGameStory);
        Assert.Equal(0, lgameManager.instance().SessionIndex);
        Assert.Equal("", PlayerDataManager.getStringData("waitFinishSession"));
        Assert.Equal(0, PlayerDataManager.getIntData("maxIndex", -1));
    }

    [Theory]
    [InlineData(null, "no error")]
    [InlineData("{\n\"uiType\":\"normal\"\n\"title\":\"x\"\n}", "file:level1\nline:3 之前缺少结束符号")]
    [InlineData("{\"uiType\":\"normal\",\"data\":[{\"type\":\"stringItem\",\"id\":\"a\",\"touchResult\":\"success,level1\"}]}", "no error")]
    public void checkReportsThroughTheMessageBox(string level1, string message)
    {
        TestHost.prepare();
        // Debug mode is turned on by replacing windebugmodle:0 with windebugmodle:1 in the copied
        // config; the expected results show the title scene then reporting its data check in
        // messagePanel.
        write("gameConfig.txt", File.ReadAllText(Path.Combine(TestHost.dataDir, "Resources", "data", "gameConfig.txt")).Replace("windebugmodle:0", "windebugmodle:1"));
        // A null case leaves the copied level1 file unchanged, and the expected text is "no
        // error".
        if (level1 != null)
        {
            write("level1.json", level1);
        }
        TestHost.load("lgame_login");
        TestHost.run("wait 2");
        Assert.Equal(message, lgameManager.instance().messagePanel.m_note.text);
    }

    [Fact]
    public void titleMusicLoopsAndFadesOut()
    {
        TestHost.start("lgame_login");
        TestHost.run("wait 0.5");
        AudioSource bg = GameObject.Find("bgPlayer").GetComponent<AudioSource>();
        // Played on past its 0.1 s length.
        Assert.True(bg.isPlaying);
        Assert.Equal("title", bg.clip.name);

        // A 0.4 s fade-out: 0.2 s in, the volume is about halfway, and after 0.5 s in all the
        // player has stopped.
        soundManager.setBgPlayerFadeEffect(0, 0.4f);
        soundManager.stopBgMusic();
        TestHost.run("wait 0.2");
        Assert.InRange(bg.volume, 0.3f, 0.7f);
        TestHost.run("wait 0.3");
        Assert.False(bg.isPlaying);

        // Played again without a fade-in: full volume. Two passes of 0.1 s in frames of 0.04 s, the
        // last fading out from 0.05 s; a tune asked for in that fade follows it.
        GameTime.timeScale = 1.2f;
        soundManager.setBgPlayerFadeEffect(0, 0.05f);
        soundManager.StartBgMusic("title", 2);
        // Without a fade-in the volume is 1 at once.
        Assert.Equal(1, bg.volume);
        TestHost.run("wait 0.17");
        soundManager.StartBgMusic("story_music");
        TestHost.run("wait 0.1");
        // 0.1 s after the request, the player has changed clips and is playing again.
        Assert.Equal("story_music", bg.clip.name);
        Assert.True(bg.isPlaying);
    }

    [Theory]
    [InlineData(1, "第一章")]
    [InlineData(10, "第十章")]
    [InlineData(20, "第二十章")]
    [InlineData(105, "第一百零五章")]
    [InlineData(110, "第一百一十章")]
    [InlineData(1010, "第一千零一十章")]
    [InlineData(10005, "第一万零五章")]
    [InlineData(100000005, "第一亿零五章")]
    public void sessionBtnWritesChineseNumerals(int index, string text)
    {
        // Cases cover 10 and 20, zeros inside 105, 110 and 1010, and the larger units in 10005 and
        // 100000005; the button is built by hand with only a text and a lock object.
        TestHost.prepare();
        GameObject go = new GameObject("btn");
        sessionBtn b = go.AddComponent<sessionBtn>();
        b.m_text = go.AddComponent<Text>();
        b.m_lockImage = new GameObject("lock").AddComponent<RectTransform>();
        b.setIndex(index, 0, true);
        Assert.Equal(text, b.m_text.text);
    }

    [Theory]
    [InlineData("sessionIndex:1,11,21\nwindebugmodle:1", new[] { 0, 10, 20 }, true)]
    [InlineData("windebugmodle:yes", new[] { 1 }, false)]
    public void lgameDatasReadsItsConfig(string config, int[] starts, bool debug)
    {
        TestHost.prepare();
        // index.txt holds a blank line, padded names and a CR LF ending; a count of 2 and "level1"
        // at index 1 show that blank lines are dropped and names are trimmed.
        write("index.txt", "story1\n\n level1 \r\n");
        // Every case gets the same extra lines: a decimal delay, and a key that appears twice, the
        // first time with a second colon.
        write("gameConfig.txt", config + "\ninerJumpDelay:0.25\nkey:a:b\nkey:c");
        // Loading under a comma-decimal culture checks that "0.25" is still read as 0.25.
        TestHost.withCommaDecimals(() => TestHost.load("lgame_login"));
        lgameDatas d = lgameDatas.Instance;

        Assert.Equal(2, d.SessionCount);
        Assert.Equal("level1", d.getSessionName(1));
        // The config's sessionIndex numbers become starts one lower (1,11,21 gives 0,10,20); with
        // no sessionIndex the single start is 1, and an index past the last start gives -1.
        Assert.Equal(starts.Length, d.sessionBigCount);
        for (int i = 0; i < starts.Length; ++i)
        {
            Assert.Equal(starts[i], d.sessionBigIndex(i));
        }
        Assert.Equal(-1, d.sessionBigIndex(starts.Length));
        // "yes" for windebugmodle leaves debugFlag false.
        Assert.Equal(debug, d.debugFlag);
        Assert.Equal(0.25f, lGameObject.m_inerJumpDelay);
        // A value is cut at its next ':', and the first of a repeated key wins.
        Assert.Equal("a", d.getGameConfig("key"));
    }

    /// <summary>
    /// Nested objects, numbers, booleans, null and string arrays pass; a trailing comma and an
    /// object used as a value name the line of the fault; an unclosed object gets a separate error
    /// text; a missing file gives "read file failed".
    /// </summary>
    [Theory]
    [InlineData("{\"a\":\"b\",\n\"c\":[{\"d\":\"e\"},{}]}", "success")]
    [InlineData("{\"a\": 1,\n\"b\":true,\"c\":null}", "success")]
    [InlineData("{\"a\":[\"b\",\"c\"],\"d\":[\"e\"]}", "success")]
    [InlineData("{\n\"a\":\"b\",\n}", "line:3 之前多余的结束符号")]
    [InlineData("{\n\"a\":{\"b\":\"c\"}\n}", "line:2 错误的符号:{")]
    [InlineData("{\"a\":\"b\"", "未知错误{n")]
    [InlineData(null, "read file failed")]
    public void jsonCheckerFindsErrors(string json, string result)
    {
        TestHost.prepare();
        // With null, check.json is never written, so the checker has nothing to read.
        if (json != null)
        {
            write("check.json", json);
        }
        TestHost.load("lgame_login");
        Assert.Equal(result, jsonChecker.checkJsonFile("check"));
    }
}
