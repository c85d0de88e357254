/*
 * Drives the lgame level player through TestHost: each test writes level JSON into the data
 * folder, loads the scene, advances time with script commands such as wait, down, drag and show,
 * and then checks titles, positions and recorded ids. play writes the level under test as t.json
 * with won and lost beside it and an index of t then won, so a plain success moves on to won and a
 * named result can jump to won or lost. title reads the top panel to tell which level is live. As
 * the expected values show, design units become game units at a tenth around the area's centre
 * (320, 568), so design y 300 is -26.8.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Normal levels (lgame): the rocker, touches, goals, item effects and the level data.
/// </summary>
public class LgameTests
{
    // A level without fades, the player starting at (320, 300), the default touch sound "touch".
    static string level(string title, string targets = "", string items = "")
    {
        // The $$ raw string keeps single braces as literal JSON, and only {{...}} are holes;
        // targets and items are pasted into the arrays as given, so callers pass comma-joined JSON
        // objects.
        return $$"""
            {"uiType":"normal","title":"{{title}}","playerImageName":"player","startX":"320","startY":"300",
            "areaRect":"0,0,640,1136","itemTouchDefaultAudio":"touch","sceneFadeIn":"0","sceneFadeInTime":"0",
            "sceneFadeOut":"0","sceneFadeOutTime":"0","target":[{{targets}}],"data":[{{items}}]}
            """;
    }

    static string item(string id, int x, int y, string more = "")
    {
        // more is pasted straight after the text field, so it has to start with a comma; the shown
        // text is the id itself, which is why touches look for text"n" and notes join ids.
        return $$"""{"type":"stringItem","id":"{{id}}","posX":"{{x}}","posY":"{{y}}","text":"{{id}}"{{more}}}""";
    }

    static string dataDir()
    {
        return Path.Combine(TestHost.dataDir, "Resources", "data");
    }

    // Plays level "t" as the first of the index "t", "won"; results may name "won" or "lost". The
    // inner effects start without delays.
    static lgame play(string t)
    {
        // All files are written after prepare and before load, the order every test here keeps.
        TestHost.prepare();
        File.WriteAllText(Path.Combine(dataDir(), "t.json"), t);
        File.WriteAllText(Path.Combine(dataDir(), "won.json"), level("won"));
        File.WriteAllText(Path.Combine(dataDir(), "lost.json"), level("lost"));
        File.WriteAllText(Path.Combine(dataDir(), "index.txt"), "t\nwon");
        // Zero delays for the inner jump, rotation, scale and alpha effects let the inner-effect
        // test measure exact changes after 0.1 s.
        File.WriteAllText(Path.Combine(dataDir(), "gameConfig.txt"), "inerJumpDelay:0\ninerRotationMaxDelay:0\ninerScaleMaxDelay:0\ninerAlphaMaxDelay:0");
        TestHost.load("lgame");
        TestHost.run("wait 0.1");
        // The returned game is the one this call built; the time-out test compares it with NotSame
        // to see that a failure replays t as a new game.
        return lgameManager.instance().LGame;
    }

    static string title()
    {
        lgame g = lgameManager.instance().LGame;
        // "none" marks that no game is running.
        return g == null ? "none" : g.m_topPanel.m_title.text;
    }

    // Puts the player on a design point for one frame.
    static string touch(float x, float y)
    {
        // The position goes through AreaHelp's design-to-game conversion, so touch(320, 300) puts
        // the player back on its start, (0, -26.8).
        lgameManager.instance().LGame.CurrentPlayer.PlayerTransform.localPosition = new Vector3(AreaHelp.Instance.gameAreaX(x), AreaHelp.Instance.gameAreaY(y), 0);
        // One 0.03 s frame lets the touch register; show returns the scene dump that callers
        // search for sounds and notes.
        return TestHost.run("wait 0.03\nshow");
    }

    static lGameObject part(int i)
    {
        // Child 0 of the game is skipped, so part(0) is the first entry of the level's data array,
        // and the others follow in JSON order.
        return lgameManager.instance().LGame.transform.GetChild(i + 1).GetComponent<lGameObject>();
    }

    [Fact]
    public void rockerMovesThePlayerThroughBothItemsAndTheIndexGoalStartsTheNextSession()
    {
        TestHost.prepare();
        File.AppendAllText(Path.Combine(dataDir(), "index.txt"), "\nlevel2");
        File.WriteAllText(Path.Combine(dataDir(), "level2.json"), level("第二关"));
        TestHost.load("lgame");

        // After 0.6 s the first level of the prepared data is shown: its title, the player at
        // design (320, 300) with scale 10, and the items 你 and 好.
        string shown = TestHost.run("wait 0.6\nshow");
        Assert.Contains("title pos(-60,538,0) scale(1,1,1) text\"第一关\"", shown);
        Assert.Contains("player(Clone) pos(0,-26.8,0) scale(10,10,1) sprite\"player\"", shown);
        Assert.Contains("text\"你\" color(0,0,0,", shown);
        Assert.Contains("text\"好\" color(0,0,0,", shown);
        Assert.Contains(",23.2,0.1) scale(", shown);
        Assert.Contains("sprite\"star\"", shown);

        // Dragging the rocker 300 screen pixels up moves the player; TriggerIdData then holds 1,
        // and the note shows the texts joined.
        shown = TestHost.run("down rocker 320 300\ndrag rocker 320 600\nwait 0.7\nshow");
        Assert.Equal("1", lgameManager.instance().LGame.TriggerIdData);
        Assert.Contains("note pos(0,493,0) scale(1,1,1) text\"你好\"", shown);

        // The goal fires, and after 2 s level2, appended to index.txt, runs as session 2.
        TestHost.run("wait 2");
        Assert.Equal("第二关", title());
        Assert.Equal(2, lgameManager.instance().SessionIndex);
    }

    [Fact]
    public void indexGoalChecksTheOrderTheSetAndTheAtList()
    {
        string a = item("a", 120, 600), b = item("b", 520, 600);
        // Ids a and b sit left and right at design y 600; check_index with data a,b wins when they
        // are touched in that order and falls to the default otherwise.
        string inOrder = """{"type":"check_index","data":"a,b","ret":"success,won","default":"failed,lost"}""";
        play(level("t", inOrder, a + "," + b));
        touch(120, 600);
        touch(520, 600);
        TestHost.run("wait 0.1");
        Assert.Equal("won", title());

        play(level("t", inOrder, a + "," + b));
        // Touching b first does not end the level at once; the default result comes only once a
        // has been touched too.
        touch(520, 600);
        Assert.Equal("t", title());
        touch(120, 600);
        TestHost.run("wait 0.1");
        Assert.Equal("lost", title());

        // asIndex 0 frees the order, so b then a still wins.
        play(level("t", """{"type":"check_index","data":"a,b","asIndex":"0","ret":"success,won"}""", a + "," + b));
        touch(520, 600);
        touch(120, 600);
        TestHost.run("wait 0.1");
        Assert.Equal("won", title());

        // Only a touch of an "at" item makes the check.
        play(level("t", """{"type":"check_index","data":"a","asIndex":"0","at":"b","ret":"success,won"}""", a + "," + b));
        touch(120, 600);
        TestHost.run("wait 0.1");
        Assert.Equal("t", title());
        touch(520, 600);
        TestHost.run("wait 0.1");
        Assert.Equal("won", title());
    }

    [Fact]
    public void timeOutAndOutAreaGoalsEndTheLevel()
    {
        // Success goes on to the next session of the index; failure plays the same one again. The
        // time is read with its dot under a culture that writes a comma.
        TestHost.withCommaDecimals(() => play(level("t", """{"type":"time_out","data":"0.3","ret":"success"}""")));
        // At 0.1 s the 0.3 s limit has not run out; by 0.4 s it has, and success moves on to won,
        // the next entry of the index.
        TestHost.run("wait 0.1");
        Assert.Equal("t", title());
        TestHost.run("wait 0.3");
        Assert.Equal("won", title());

        lgame first = play(level("t", """{"type":"time_out","data":"0.2","ret":"failed"}"""));
        TestHost.run("wait 0.3");
        Assert.Equal("t", title());
        Assert.NotSame(first, lgameManager.instance().LGame);

        // Item a moves from design x 600 to 700 in 0.5 s, past the right edge of the 640-wide
        // area; b stays inside at (600, 900).
        string leaving = ""","effects":[{"type":"move","pos0":"600,600","pos1":"700,600","time":"0.5"}]""";
        string outArea = """{"type":"out_area","data":"a","ret":"success,won","default":"failed,lost"}""";
        play(level("t", outArea, item("a", 600, 600, leaving) + "," + item("b", 600, 900)));
        // Before any movement no item is out, so checkOutArea gives an empty string.
        Assert.Equal("", lgameManager.instance().LGame.checkOutArea());
        TestHost.run("wait 0.4");
        Assert.Equal("won", title());

        // More items out than listed: the default result.
        play(level("t", outArea, item("a", 600, 600, leaving) + "," + item("b", 600, 900, leaving.Replace("600", "900"))));
        TestHost.run("wait 0.4");
        Assert.Equal("lost", title());
    }

    [Fact]
    public void touchesRecordIdsPlaySoundsAddNotesAndApplyTheirResults()
    {
        // n is plain, u is untouchable, and r resets the player and plays its own sound, title, in
        // place of the default touch.
        lgame game = play(level("t", "", item("n", 120, 600) + "," + item("u", 520, 600, ""","touchResult":"untouchable" """)
            + "," + item("r", 320, 800, ""","touchResult":"resetPlayer","touchAudio":"title" """)));
        string shown = touch(120, 600);
        Assert.Contains("playing\"touch\"", shown);
        Assert.Contains("text\"n\"", shown);
        // Going back to the start and onto n again does not record n a second time, and touching u
        // adds nothing.
        touch(320, 300);
        touch(120, 600);
        shown = touch(520, 600);
        Assert.Equal("n", game.TriggerIdData);
        Assert.Contains("note pos(0,493,0) scale(1,1,1) text\"n\"", shown);
        shown = touch(320, 800);
        Assert.Contains("playing\"title\"", shown);
        Assert.Equal("n,r", game.TriggerIdData);
        Assert.Contains("note pos(0,493,0) scale(1,1,1) text\"nr\"", shown);
        // resetPlayer puts the player back on its start, design (320, 300), which is (0, -26.8) in
        // game units.
        Assert.Equal(new Vector3(0, -26.8f, 0), game.CurrentPlayer.PlayerTransform.localPosition);

        // Each touchResult gives a result and then the level to go to; the session result also
        // reaches won here.
        foreach (string[] c in new[] { new[] { "success,won", "won" }, new[] { "failed,lost", "lost" }, new[] { "session,won", "won" } })
        {
            play(level("t", "", item("x", 120, 600, ",\"touchResult\":\"" + c[0] + "\"")));
            touch(120, 600);
            TestHost.run("wait 0.1");
            Assert.Equal(c[1], title());
        }
    }

    [Fact]
    public void itemEffectsMoveScaleTurnAndFadeTheirObjects()
    {
        play(level("t", "",
            item("m", 100, 900, ""","effects":[{"type":"move","pos0":"100,900","pos1":"200,900","time":"1"}]""") + "," +
            item("s", 100, 700, ""","effects":[{"type":"scale","duration":"1,2","speed":"1,1,0"}]""") + "," +
            item("r", 500, 900, ""","effects":[{"type":"rotation","speed":"0,0,90"}]""") + "," +
            item("f", 500, 700, ""","effects":[{"type":"alpha","duration":"0,255","speed":"255"}]""") + "," +
            item("d", 320, 350, ""","effects":[{"type":"minDistance","data":"100"}]""") + "," +
            item("p", 420, 300, ""","effects":[{"type":"alphaDistance","data":"200,255,0"}]""")));
        // Starting values are read before time runs, so each check below is a change over 0.2 s.
        Vector3 m = part(0).ObjectTransform.localPosition, s = part(1).ObjectTransform.localScale;
        float r = part(2).ObjectTransform.localEulerAngles.z, f = part(3).ObjectAlpha;
        TestHost.run("wait 0.2");
        // Move: 100 design units in 1 s is 10 game units a second, so 2 in 0.2 s. Scale speed 1
        // gives 0.2, 90 degrees a second gives 18, and 255 a second on a 0 to 255 range drops
        // alpha by 0.2 on the object and on its text.
        Assert.Equal(2, part(0).ObjectTransform.localPosition.x - m.x, 3);
        Assert.Equal(0.2f, part(1).ObjectTransform.localScale.x - s.x, 3);
        Assert.Equal(18, part(2).ObjectTransform.localEulerAngles.z - r, 2);
        Assert.Equal(-0.2f, part(3).ObjectAlpha - f, 3);
        Assert.Equal(-0.2f, part(3).transform.GetChild(0).GetComponent<TextMesh>().color.a - f, 3);

        // The move turns back at its end; the near item is pushed to 100 design units away; the
        // other one fades to half at half its distance.
        TestHost.run("wait 1");
        Assert.True(part(0).ObjectTransform.localPosition.x < AreaHelp.Instance.gameAreaX(200));
        Vector3 player = lgameManager.instance().LGame.CurrentPlayer.PlayerTransform.position;
        // minDistance 100 design units is 10 game units between the player and item d.
        Assert.Equal(10, Vector3.Distance(player, part(4).ObjectTransform.position), 3);
        // Item p starts 100 design units from the player, half of 200, so its alpha is 0.5.
        Assert.Equal(0.5f, part(5).ObjectAlpha, 3);
    }

    [Fact]
    public void innerEffectsJumpTurnScaleAndFadeEachCharacter()
    {
        string iner = ""","inerEffects":[{"type":"jump","duration":"1","speed":"2"},{"type":"rotation","speed":"0,0,90"},"""
            + """{"type":"scale","duration":"0.5,2","speed":"1,1,0"},{"type":"alpha","duration":"0,255","speed":"255"}]""";
        play(level("t", "", item("ab", 320, 700, iner) + "," + item("c", 320, 900)));
        Transform ch = part(0).transform.GetChild(1);
        Vector3 p = ch.localPosition, s = ch.localScale;
        float r = ch.localEulerAngles.z, a = ch.GetComponent<TextMesh>().color.a;
        TestHost.run("wait 0.1");
        // After 0.1 s with no start delays, jump speed 2 lifts y by 0.2, 90 degrees a second turns
        // the character 9 degrees, and alpha falls by 0.1, while x stays put.
        Assert.Equal(0.2f, ch.localPosition.y - p.y, 3);
        Assert.Equal(9, ch.localEulerAngles.z - r, 2);
        // The scale swings up from the base towards max (it turned back at once with max and min
        // swapped).
        Assert.Equal(0.1f, ch.localScale.x - s.x, 3);
        Assert.Equal(-0.1f, ch.GetComponent<TextMesh>().color.a - a, 3);
        Assert.Equal(p.x, ch.localPosition.x, 3);

        TestHost.run("wait 0.5");
        Assert.Equal(0.8f - p.y, ch.localPosition.y, 3);

        // c has no inner effects, so its child keeps identity values and full alpha.
        Transform rest = part(1).transform.GetChild(0);
        Assert.Equal(Vector3.zero, rest.localPosition);
        Assert.Equal(Vector3.one, rest.localScale);
        Assert.Equal(Vector3.zero, rest.localEulerAngles);
        Assert.Equal(1, rest.GetComponent<TextMesh>().color.a);
    }

    [Fact]
    public void normalDataTurnsDesignUnitsAndListsIntoTheSession()
    {
        TestHost.prepare();
        string json = """
            {"uiType":"normal","title":"T","areaRect":"0,0,640,1136","startX":"320","startY":"668","moveSpeed":"50",
            "sceneFadeIn":"0","sceneFadeOutTime":"2",
            "target":[{"type":"time_out","data":"5","ret":"failed"},{"type":"check_index","data":"1","ret":"success"},{"type":"bogus"}],
            "data":[
             {"type":"stringItem","id":"1","posX":"420","posY":"568","r":"0,0,30","alpha":"51","touchResult":"success,next",
              "fontColor":"255,0,0,51","fontSize":"40","text":"hi",
              "effects":[{"type":"move","pos0":"0,0","pos1":"640,1136","time":"2"},{"type":"bogus"}],
              "inerEffects":[{"type":"jump","duration":"1","speed":"3"}]},
             {"type":"imageItem","id":"2","image":"star","width":"50","s":"2,2,1"},
             {"type":"bogus","id":"3"}]}
            """;
        // The checks below show design units scaled by a tenth around the area centre (320, 568):
        // areaRect becomes (-32, -56.8, 64, 113.6), startY 668 becomes (668 - 568) / 10 = 10, and
        // posX 420 becomes 10.
        sesstionNormalData d = (sesstionNormalData)sessionDescription.instance().createSessionData(json, "n", false);
        Assert.Equal(new Rect(-32, -56.8f, 64, 113.6f), d.areaRect);
        Assert.Equal(0, d.startX);
        Assert.Equal(10, d.startY, 3);
        Assert.Equal(50, d.moveSpeed);
        Assert.False(d.sceneFadeIn);
        Assert.True(d.sceneFadeOut);
        Assert.Equal(2, d.sceneFadeOutTime);
        Assert.Equal(5, d.haveTargetFlag);
        // The bogus target is dropped, which leaves two.
        Assert.Equal(2, d.target.Length);
        Assert.Equal(5, d.target[0].argv0);

        // The bogus item and the bogus effect are dropped as well.
        Assert.Equal(2, d.data.Length);
        sessionStringItem s = (sessionStringItem)d.data[0];
        Assert.Equal(10, s.posX, 3);
        Assert.Equal(0, s.posY, 3);
        Assert.Equal(new Vector3(0, 0, 30), s.r);
        Assert.Equal(Vector3.one, s.s);
        // Alpha and colour channels run from 0 to 255, so 51 becomes 0.2.
        Assert.Equal(0.2f, s.alpha, 3);
        Assert.Equal(sessionTarget.Result.sucess, s.touchResult);
        Assert.Equal("next", s.touchResultArgv);
        Assert.Equal(new Color(1, 0, 0, 0.2f), s.fontColor);
        Assert.Equal(40, s.fontSize);
        Assert.Single(s.effects);
        Assert.Equal(-32, s.effects[0].MoveEffectPosX0, 3);
        Assert.Equal(56.8f, s.effects[0].MoveEffectPosY1, 3);
        // The move covers 640 design units, which is 64 game units, in 2 s, so its x speed is 32;
        // pos1's y of 1136 maps to 56.8.
        Assert.Equal(32, s.effects[0].MoveEffectSpeedX, 3);
        Assert.Equal(3, s.inerEffects[0].JumpEffectSpeed);

        sessionImageItem i = (sessionImageItem)d.data[1];
        Assert.Equal(50, i.width);
        Assert.Equal(new Vector3(2, 2, 1), i.s);
        // An image item without alpha or touchResult gets alpha 1 and Result.none; its s of 2,2,1
        // is kept as given.
        Assert.Equal(1, i.alpha);
        Assert.Equal(sessionTarget.Result.none, i.touchResult);

        // A rotation with only two parts makes parsing fail: null comes back, and the log names
        // the file bad.
        Assert.Null(sessionDescription.instance().createSessionData(json.Replace("\"0,0,30\"", "\"0,0\""), "bad", false));
        Assert.Contains("file:bad", TestHost.run(""));
    }
}
