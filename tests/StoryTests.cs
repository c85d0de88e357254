/*
 * Builds story levels as JSON strings, writes them into the test's data copy, plays them through
 * TestHost commands, and reads the printed scene tree to check texts, positions, colors, parents
 * and clips. play is the usual way in: it writes story1.json inside a fixed story header and loads
 * lgame_story directly, while the first and last tests reach their sessions through the title
 * scene and index.txt. A tap is a press and release on the cloned touch panel. A click item at the
 * end of a list keeps the story there, so the items before it can be inspected. line, vec and
 * parent parse the show output, and near allows a little slack for values reached in frame steps.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Xunit;

/// <summary>
/// Story levels (lgame_story): items played in order, labels revealed and tapped, effects on the
/// images, panels shaken, unreadable sessions.
/// </summary>
public class StoryTests
{
    /// <summary>
    /// Press and release at one point on the story's touch panel, which moves on a story that is
    /// waiting.
    /// </summary>
    const string tap = "down tackTouchPanel(Clone) 1 1\nup tackTouchPanel(Clone) 1 1";
    /// <summary>
    /// A click item placed after the items under test: the story waits on it until a tap.
    /// </summary>
    const string hold = "{'type':'click'}";

    static void write(string name, string text)
    {
        // Test JSON uses single quotes so it can sit inside C# strings; every one becomes a double
        // quote here, so no test text can contain an apostrophe.
        File.WriteAllText(Path.Combine(TestHost.dataDir, "Resources", "data", name), text.Replace('\'', '"'));
    }

    static string story(string items)
    {
        // Wraps the items in a story level with a 0.1 s fade-in and no fade-out, so the items
        // start soon after load.
        return "{'uiType':'story','sceneFadeInTime':'0.1','sceneFadeOut':'0','items':[" + items + "]}";
    }

    // Plays the items as the scene's sample story (the host's debug path), up to the story's first frames.
    static void play(string items, string storyConfig = null)
    {
        TestHost.prepare();
        if (storyConfig != null)
        {
            write("storyConfig.txt", storyConfig);
        }
        write("story1.json", story(items));
        TestHost.load("lgame_story");
        TestHost.run("wait 1.3");
    }

    // The last show line of the object name, null when it is not shown.
    static string line(string output, string name)
    {
        string found = null;
        foreach (string l in output.Split('\n'))
        {
            // Compares the trimmed line, so indentation doesn't matter, and the trailing space
            // keeps "a" from matching "ab"; a later match replaces an earlier one, so the last
            // wins.
            if (l.TrimStart().StartsWith(name + " "))
            {
                found = l;
            }
        }
        return found;
    }

    static float[] vec(string line, string key)
    {
        // Finds " key(" and moves past it: key.Length plus 2 covers the leading space and the "(".
        // For " pos(0,100,0)" the text up to ")" splits into 0, 100 and 0.
        int i = line.IndexOf(" " + key + "(") + key.Length + 2;
        string[] parts = line.Substring(i, line.IndexOf(')', i) - i).Split(',');
        float[] r = new float[parts.Length];
        for (int j = 0; j < parts.Length; j++)
        {
            // Parsed with the invariant culture, so the "." decimals in the output read the same
            // under any current culture.
            r[j] = float.Parse(parts[j], CultureInfo.InvariantCulture);
        }
        return r;
    }

    /// <summary>
    /// Allows 0.02 either way, for rotation and alpha that effects reach in frame steps.
    /// </summary>
    static void near(float expected, float actual)
    {
        Assert.InRange(actual, expected - 0.02f, expected + 0.02f);
    }

    /// <summary>
    /// Walks the show output and keeps the latest name seen at each indent. The first line naming
    /// the object above the top level returns the name kept two spaces to the left, so the tree is
    /// read as indenting two spaces per level. Top-level matches are skipped, and no match returns
    /// null.
    /// </summary>
    static string parent(string output, string name)
    {
        Dictionary<int, string> byIndent = new Dictionary<int, string>();
        foreach (string l in output.Split('\n'))
        {
            string t = l.TrimStart();
            int indent = l.Length - t.Length;
            if (t.StartsWith(name + " ") && indent > 0)
            {
                return byIndent[indent - 2];
            }
            byIndent[indent] = t.Split(' ')[0];
        }
        return null;
    }

    [Fact]
    public void storyPlaysItsItemsAndMovesOnToTheNextSession()
    {
        TestHost.prepare();
        // index.txt lists job, then next, so finishing job moves on to next as sessionIndex 1.
        write("index.txt", "job\nnext");
        write("job.json", story(
            "{'type':'show_image','name':'imgA','file':'story_hero','pos':'100,100'}," +
            "{'type':'show_string','name':'label1','text':'Hello there, my friend'}," +
            "{'type':'show_image','name':'imgB','file':'story_sky','pos':'540,100'}," +
            "{'type':'show_string','name':'label2','text':'Bye','show':'0'}"));
        write("next.json", story("{'type':'show_string','name':'labelN','text':'Next','show':'0'}"));
        TestHost.load("lgame_login");

        // After the title flow, imgA is up, label1 is still revealing its text, and imgB has not
        // been reached.
        string s = TestHost.run("wait 1.2\nclick startBtn\nwait 1.2\nclick newBtn\nwait 1.2\nshow");
        Assert.Contains("image\"story_hero\"", line(s, "imgA"));
        Assert.DoesNotContain("my friend", line(s, "label1"));
        Assert.Null(line(s, "imgB"));

        // A tap during the reveal completes label1's text but plays nothing more.
        s = TestHost.run(tap + "\nwait 0.1\nshow");
        Assert.Contains("text\"Hello there, my friend\"", line(s, "label1"));
        Assert.Null(line(s, "imgB"));

        // The next tap runs on through imgB and label2; label2, with show 0, appears whole at
        // once.
        s = TestHost.run(tap + "\nwait 0.1\nshow");
        Assert.Contains("image\"story_sky\"", line(s, "imgB"));
        Assert.Contains("text\"Bye\"", line(s, "label2"));

        // The last tap ends the story: the next session replaces it, imgA is gone, and
        // sessionIndex is 1.
        s = TestHost.run(tap + "\nwait 0.2\nshow");
        Assert.Contains("text\"Next\"", line(s, "labelN"));
        Assert.Null(line(s, "imgA"));
        Assert.Contains("sessionIndex=1", s);
    }

    [Fact]
    public void labelRevealsOverTimeThenWaitsForATap()
    {
        // The configured 0.05 s a character times the first text: 20 characters in 1 s, not the default 3 s.
        play("{'type':'show_string','name':'l1','text':'abcdefghijklmnopqrst'}," +
            "{'type':'show_string','name':'l2','text':'xyz','show':'0'}," +
            "{'type':'show_image','name':'after','file':'story_hero'}," + hold, "textOneByOneDelay:0.05");

        // After 0.2 s only part of the 20 letters has appeared: a prefix that ends before t.
        string s = TestHost.run("wait 0.2\nshow");
        Assert.Matches("text\"a[b-s]*\"", line(s, "l1"));

        // By 0.8 s the full text is out, yet l2 has not appeared: the story is waiting for a tap.
        s = TestHost.run("wait 0.6\nshow");
        Assert.Contains("text\"abcdefghijklmnopqrst\"", line(s, "l1"));
        Assert.Null(line(s, "l2"));

        // Shown whole at once, then waiting again.
        s = TestHost.run(tap + "\nwait 0.1\nshow");
        Assert.Contains("text\"xyz\"", line(s, "l2"));
        Assert.Null(line(s, "after"));

        // The second tap passes l2's wait and runs on to the image.
        s = TestHost.run(tap + "\nwait 0.1\nshow");
        Assert.NotNull(line(s, "after"));
    }

    [Fact]
    public void longTouchSpeedsTimeAndNeedsNoTap()
    {
        play("{'type':'show_string','name':'l1','text':'abcdefghij'}," +
            "{'type':'show_image','name':'after','file':'story_hero'}," + hold);

        // 0.5 s to count as long, then five times faster: the 1 s reveal is over and not waited on.
        string s = TestHost.run("down tackTouchPanel(Clone) 1 1\nwait 0.9\nshow");
        Assert.Contains("text\"abcdefghij\"", line(s, "l1"));
        Assert.NotNull(line(s, "after"));
        // The long touch is also written to the output.
        Assert.Contains("tack Panel long touched", s);
    }

    [Fact]
    public void setItemsChangeOnlyWhatTheyName()
    {
        play("{'type':'show_image','name':'img','file':'story_hero','pos':'100,200','scale':'2,2','alpha':'51','depth':'0'}," +
            "{'type':'show_string','name':'lab','text':'x','show':'0','color':'255,0,0,255'}," +
            "{'type':'set_image','name':'img','pos':'320,568'}," +
            "{'type':'set_string','name':'lab','text':'y'}," + hold + "," +
            "{'type':'set_image','name':'img','file':'story_hero2','depth':'2'}," + hold);
        // The tap passes lab's wait, then the set items run. img has moved to 320,568, which
        // prints as 0,0,0, while its scale stays 2,2, and alpha 51 shows as 0.2 (51/255). lab's
        // text has changed, but its color 255,0,0,255 stays as 1,0,0,1. Depth 0 puts img under
        // level_background.
        string s = TestHost.run(tap + "\nwait 0.1\nshow");
        string img = line(s, "img");
        Assert.Equal(new float[] { 0, 0, 0 }, vec(img, "pos"));
        Assert.Equal(new float[] { 2, 2, 1 }, vec(img, "scale"));
        Assert.Contains("image\"story_hero\" color(1,1,1,0.2)", img);
        Assert.Contains("text\"y\" color(1,0,0,1)", line(s, "lab"));
        Assert.Equal("level_background", parent(s, "img"));

        // After the next two taps, the second set_image has changed only the sprite and the depth:
        // alpha and position stay, and depth 2 moves img under level_ui.
        s = TestHost.run(tap + "\nwait 0.1\n" + tap + "\nwait 0.1\nshow");
        img = line(s, "img");
        Assert.Contains("image\"story_hero2\" color(1,1,1,0.2)", img);
        Assert.Equal(new float[] { 0, 0, 0 }, vec(img, "pos"));
        Assert.Equal("level_ui", parent(s, "img"));
    }

    [Fact]
    public void eachEffectChangesItsItem()
    {
        // Shared fields: every image except mt starts at 320,568, which the output prints as
        // 0,0,0.
        string c = "'file':'story_hero','pos':'320,568','effect':";
        play("{'type':'show_image','name':'mt','file':'story_hero','pos':'100,100','effect':[{'type':'moveTo','time':'1','pos':'320,568'}]}," +
            "{'type':'show_image','name':'mb'," + c + "[{'type':'moveBy','time':'1','pos':'10,20'}]}," +
            "{'type':'show_image','name':'rt'," + c + "[{'type':'rotateTo','time':'1','rotation':'0,0,30'}]}," +
            "{'type':'show_image','name':'rb'," + c + "[{'type':'rotateBy','time':'0.5','rotation':'0,0,30','repeat':'2'}]}," +
            "{'type':'show_image','name':'st'," + c + "[{'type':'scaleTo','time':'1','scale':'2,3,1'}]}," +
            "{'type':'show_image','name':'sb'," + c + "[{'type':'scaleBy','time':'1','scale':'1,1,0'}]}," +
            "{'type':'show_image','name':'ft'," + c + "[{'type':'fadeTo','time':'1','alpha':'0'}]}," +
            "{'type':'show_image','name':'fb'," + c + "[{'type':'fadeBy','time':'1','alpha':'-51'}]}," +
            "{'type':'show_image','name':'q'," + c + "[{'type':'queue','effect':[{'type':'delay','time':'1'},{'type':'moveBy','time':'0.5','pos':'0,100'}]}]}," +
            "{'type':'show_image','name':'lf'," + c + "[{'type':'moveBy','time':'0.01','pos':'10,0','repeat':'5'}]}," +
            "{'type':'show_image','name':'nq'," + c + "[{'type':'queue','repeat':'2','effect':[{'type':'queue','effect':[{'type':'moveBy','time':'0.1','pos':'0,10'}]}]}]}," +
            hold + ",{'type':'show_image','name':'au'," + c + "[{'type':'audio','name':'touch'}]}," + hold);

        // 0.4 s in, q is still inside its 1 s delay, so it has not moved.
        string s = TestHost.run("wait 0.4\nshow");
        Assert.Equal(new float[] { 0, 0, 0 }, vec(line(s, "q"), "pos"));

        // By 1.9 s every effect is done. mb moved 10,20 from 0; rb turned 30 twice in 0.5 s loops,
        // for 60; sb added 1,1,0 to 1,1,1, for 2,2,1; fb's -51 took alpha from 1 to 0.8; q's move
        // after the delay reached 0,100.
        s = TestHost.run("wait 1.5\nshow");
        Assert.Equal(new float[] { 0, 0, 0 }, vec(line(s, "mt"), "pos"));
        Assert.Equal(new float[] { 10, 20, 0 }, vec(line(s, "mb"), "pos"));
        near(30, vec(line(s, "rt"), "rot")[2]);
        near(60, vec(line(s, "rb"), "rot")[2]);
        Assert.Equal(new float[] { 2, 3, 1 }, vec(line(s, "st"), "scale"));
        Assert.Equal(new float[] { 2, 2, 1 }, vec(line(s, "sb"), "scale"));
        near(0, vec(line(s, "ft"), "color")[3]);
        near(0.8f, vec(line(s, "fb"), "color")[3]);
        Assert.Equal(new float[] { 0, 100, 0 }, vec(line(s, "q"), "pos"));
        // Loops shorter than a frame each move on; a queue inside a repeated queue runs once a loop.
        Assert.Equal(new float[] { 50, 0, 0 }, vec(line(s, "lf"), "pos"));
        // Two outer loops, each running one move of 0,10, give 0,20.
        Assert.Equal(new float[] { 0, 20, 0 }, vec(line(s, "nq"), "pos"));

        // The tap passes the hold; au's audio effect plays the touch clip within 0.04 s.
        s = TestHost.run(tap + "\nwait 0.04\nshow");
        Assert.NotNull(line(s, "au"));
        Assert.Contains("playing\"touch\"", s);
    }

    [Fact]
    public void targetItemsActOnNamedItems()
    {
        play("{'type':'show_image','name':'a','file':'story_hero','pos':'320,568'}," +
            "{'type':'show_image','name':'b','file':'story_hero','pos':'320,568'}," +
            "{'type':'show_image','name':'c','file':'story_hero','pos':'320,568'}," +
            "{'type':'add_effect','data':'a,b,c','effect':[{'type':'moveBy','time':'1','pos':'100,0'}]}," + hold + "," +
            "{'type':'remove_effect','data':'a'},{'type':'visible','data':'b','visible':'0'}," +
            "{'type':'effect_activity','data':'c','active':'0'}," + hold + "," +
            "{'type':'visible','data':'b','visible':'1'},{'type':'delete','data':'a'}," +
            "{'type':'effect_activity','data':'c','active':'1'}," + hold);
        // 0.4 s into a 1 s moveBy of 100, the tap passes the hold: a's effect is removed, b is
        // hidden and c's effect is paused, each near x = 40.
        TestHost.run("wait 0.4\n" + tap + "\nwait 0.1");

        // a stopped where it was, b hidden (and its effect with it), c's effect held.
        string s = TestHost.run("wait 1\nshow");
        float x = vec(line(s, "a"), "pos")[0];
        Assert.InRange(x, 30, 70);
        Assert.Contains("b (inactive)", s);
        float held = vec(line(s, "c"), "pos")[0];
        Assert.InRange(held, 30, 70);

        // The last tap deletes a, shows b again and resumes c, which moves at least 20 more in 0.3
        // s; at 100 a second it would move 30.
        s = TestHost.run(tap + "\nwait 0.3\nshow");
        Assert.Null(line(s, "a"));
        Assert.NotNull(line(s, "b"));
        Assert.InRange(vec(line(s, "c"), "pos")[0], held + 20, 100);
    }

    [Fact]
    public void shakeMovesTheNamedPanelsAndPutsThemBack()
    {
        // A level 1 shake for 0.5 s, 10 units wide.
        play("{'type':'shake','level':'1','timeOut':'0.5','distance':'10'}," + hold);

        // 0.2 s in, level_game is off its origin but within ±10, while level_background stays put:
        // level 1 moves level_game only.
        string s = TestHost.run("wait 0.2\nshow");
        float[] p = vec(line(s, "level_game"), "pos");
        Assert.NotEqual(new float[] { 0, 0, 0 }, p);
        Assert.InRange(p[0], -10, 10);
        Assert.InRange(p[1], -10, 10);
        Assert.Equal(new float[] { 0, 0, 0 }, vec(line(s, "level_background"), "pos"));

        // At 0.7 s the 0.5 s shake is over and level_game is back at its origin.
        s = TestHost.run("wait 0.5\nshow");
        Assert.Equal(new float[] { 0, 0, 0 }, vec(line(s, "level_game"), "pos"));
    }

    [Fact]
    public void unknownItemAndEffectTypesAreSkipped()
    {
        // An unknown item type and an unknown effect type are passed over: the moveTo after the
        // spin still brings a to 320,568, which prints as 0,0,0.
        play("{'type':'dance'}," +
            "{'type':'show_image','name':'a','file':'story_hero','pos':'100,100','effect':[{'type':'spin'},{'type':'moveTo','time':'0.5','pos':'320,568'}]}," + hold);

        string s = TestHost.run("wait 1\nshow");
        Assert.Equal(new float[] { 0, 0, 0 }, vec(line(s, "a"), "pos"));
    }

    [Fact]
    public void unreadableSessionIsReported()
    {
        // Played: logged with its name, then back to the title as the game's end.
        string s;
        // Two bad sessions: JSON cut off inside its items array, and a position given as words,
        // which the report quotes as 'left'.
        foreach (string[] bad in new string[][] {
            new string[] { "{'uiType':'story','items':[", "json parse failed" },
            new string[] { story("{'type':'show_image','name':'a','pos':'left,top'}"), "'left'" } })
        {
            TestHost.prepare();
            write("index.txt", "bad");
            write("bad.json", bad[0]);
            TestHost.load("lgame_login");
            s = TestHost.run("wait 1.2\nclick startBtn\nwait 1.2\nclick newBtn\nwait 1.5\nshow");
            Assert.Contains("file:bad\n", s);
            Assert.Contains(bad[1], s);
            // finished=1 in the output marks the game as ended after the bad session.
            Assert.Contains("finished=1", s);
        }

        // Checked by the title: the reason shows in the message box.
        TestHost.prepare();
        write("gameConfig.txt", "windebugmodle:1");
        write("index.txt", "odd");
        // movie is not a uiType the check accepts, so the message gives the file on one line and
        // the unknown type on the next.
        write("odd.json", "{'uiType':'movie'}");
        TestHost.load("lgame_login");
        s = TestHost.run("wait 1.5\nshow");
        Assert.Contains("text\"file:odd\nunknown uiType:movie\"", s);
    }
}
