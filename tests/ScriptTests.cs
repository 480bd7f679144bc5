/*
 * Unit tests that build scene objects in code, step the frame loop with Application.Frame, and
 * check sprite animation, CSV parsing, the memory label and the video reward filter. Objects are
 * made inactive, their fields are filled, and then they are activated so the components start with
 * those values. Frame counts passed to Application.Frame add up within one test.
 */
using UnityEngine;
using Xunit;

public class ScriptTests
{
    /// <summary>
    /// Runs before every test, because xUnit creates a new instance of the class for each test.
    /// </summary>
    public ScriptTests() { Application.Quit(); }

    [Fact]
    public void AnimationSprite_NamesFollowTheFrameTimesAndLoop()
    {
        GameObject obj = new GameObject("Anime");
        // Kept inactive so the component does not start before its arrays are filled, since Unity
        // delays Awake until SetActive(true).
        obj.SetActive(false);
        AnimationSprite gcAnime = obj.AddComponent<AnimationSprite>();
        UISprite gcSprite = obj.AddComponent<UISprite>();
        gcAnime.uisObj = new[] { gcSprite };
        // There is one sprite target, so there is one row of names and one row of times, matched
        // by index.
        gcAnime.sSpriteName = new[] { new[] { "a", "b" } };
        gcAnime.fSpriteTime = new[] { new[] { 0.1f, 0.2f } };
        obj.SetActive(true);

        // The counts add up, so the checks fall 3, 9 and 21 frames after activation, and the last
        // one finds the animation back on its first name.
        Application.Frame(3);
        Assert.Equal("a", gcSprite.spriteName);
        Application.Frame(6);
        Assert.Equal("b", gcSprite.spriteName);
        Application.Frame(12);
        Assert.Equal("a", gcSprite.spriteName);
    }

    static (AnimationSpriteMini, UISprite) Mini(bool LoopFlg)
    {
        GameObject obj = new GameObject("Mini");
        obj.SetActive(false);
        AnimationSpriteMini gcAnime = obj.AddComponent<AnimationSpriteMini>();
        UISprite gcSprite = obj.AddComponent<UISprite>();
        // Here the fields are written by name through Scene.Serialize instead of being assigned as
        // in the test above.
        Scene.Serialize(gcAnime, "uisObj", gcSprite);
        Scene.Serialize(gcAnime, "sSpriteName", new[] { "0", "1", "2" });
        Scene.Serialize(gcAnime, "fSpriteTime", new[] { 10f, 10f, 10f });
        Scene.Serialize(gcAnime, "LoopFlg", LoopFlg);
        obj.SetActive(true);
        return (gcAnime, gcSprite);
    }

    [Fact]
    public void AnimationSpriteMini_AdvancesAtItsRate_StopsOnTheLastFrameOrWhenStopped()
    {
        // Both objects share one frame loop, and only the loop flag differs between them.
        var (gcLoop, gcLoopSprite) = Mini(true);
        var (_, gcOnceSprite) = Mini(false);
        // After 8, 14 and 20 frames in total, the looping sprite steps through 1, 2 and back to 0,
        // while the one-shot sprite stays on its last name, 2.
        Application.Frame(8);
        Assert.Equal("1", gcLoopSprite.spriteName);
        Application.Frame(6);
        Assert.Equal("2", gcLoopSprite.spriteName);
        Application.Frame(6);
        Assert.Equal("0", gcLoopSprite.spriteName);
        Assert.Equal("2", gcOnceSprite.spriteName);

        // After the stop, 12 more frames leave the looping sprite on 0.
        gcLoop.SpriteAnime_Stop();
        Application.Frame(12);
        Assert.Equal("0", gcLoopSprite.spriteName);
        Assert.Equal("2", gcOnceSprite.spriteName);
    }

    [Fact]
    public void LibCsvParser_QuotedFieldsWithCommasAndDoubledQuotes_AnyLineEnding()
    {
        // The second field quotes a comma and the third doubles its quotes, and the rows hold 3, 4
        // and 1 fields.
        string strCsv = "a,\"b,c\",\"say \"\"hi\"\"\"\n1,2,3,y\nlast";
        string[,] grid = LibCsvParser.CSVLoad(strCsv);
        // The grid is as wide as the longest row, and shorter rows are padded with null.
        Assert.Equal(new[,] { { "a", "b,c", "say \"hi\"", null }, { "1", "2", "3", "y" }, { "last", null, null, null } }, grid);
        // The same text with CRLF endings and a trailing line break must give the same grid, so
        // the final break adds no row.
        TextAsset csv = new TextAsset(strCsv.Replace("\n", "\r\n") + "\r\n");
        Assert.Equal(grid, LibCsvParser.CSVLoad(ref csv));
    }

    [Fact]
    public void DebugScript_WritesTheMemoryIntoItsLabel()
    {
        GameObject obj = new GameObject("Memory");
        obj.SetActive(false);
        obj.AddComponent<DebugScript>().setobj = obj;
        UILabel gcLabel = obj.AddComponent<UILabel>();
        obj.SetActive(true);
        Application.Frame();
        // Expects a whole number, a slash, a nonzero whole number and then MB.
        Assert.Matches(@"^\d+ / [1-9]\d* MB$", gcLabel.text);
    }

    [Theory]
    [InlineData("setVideoRewardUnity")]
    [InlineData("setVideoRewardAP")]
    public void VideoReward_SentinelIdsGiveNothing_OtherIdsGiveTheReward(string strMessage)
    {
        GameObject obj = new GameObject("Reward");
        VideoReward gcReward = obj.AddComponent<VideoReward>();
        // Ids 0000 and 9999 leave the flag false and 1234 sets it, for both message names.
        obj.SendMessage(strMessage, "0000");
        obj.SendMessage(strMessage, "9999");
        Assert.False(gcReward.VideoRewardFlg);
        obj.SendMessage(strMessage, "1234");
        Assert.True(gcReward.VideoRewardFlg);
    }
}
