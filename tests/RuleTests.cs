/*
 * Four tests each build a fresh World: a server process on its own port, a reset engine and a
 * PlayerPrefs file of its own. Each test drives Player with typed commands and director lines,
 * then runs frames until a scene, animator state, text or printed line appears. The static import
 * of World lets Scene, Plays, Text, Get and the colours be used bare. Disposing the World fails
 * the test if the engine printed exceptions, so each test holds it in a using declaration.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

// The rules and branches that the jobs rest on.
public class RuleTests
{
    [Fact]
    public void WrongPassword_ShowsErrorLogin_StaysOnLogin_SavesNothing()
    {
        using var w = new World();
        // The password differs from the 1111 that Login uses by default.
        w.Login("1", "1112");
        w.Until(() => w.Shown("Canvas/Login/ErrorLogin: enabled = True") == 1);
        // Frames keep running after the error so that a late scene change or save would still show
        // up in the asserts below.
        w.Run(0.7);
        Assert.Equal("login", Scene);
        Assert.False(w.Player.PlayerLogin);
        Assert.Equal("", PlayerPrefs.GetString("username"));
    }

    [Fact]
    public void TimeStateFalse_LogsOutToLogin()
    {
        using var w = new World();
        w.InMenu();
        PlayerPrefs.SetString("password", "changed");
        w.Type("SettingB 2");
        w.Until(() => w.Heard("<- TimePlayer {\"user\":\"1\",\"pass\":\"changed\"}") == 1);
        w.Until(() => Scene == "login" && Plays("Canvas/Login", "play login"));
        Assert.False(w.Player.PlayerLogin);
    }

    [Fact]
    public void TimeStates_StartPassedPlaysComing_PlayersAloneTest_AllEnabledEndsCountdown()
    {
        using var w = new World();
        w.InMenu();
        w.Direct(TimeLine("false", "false", -1));
        w.Until(() => Plays("Canvas/Menu/coming", "play coming"));
        Assert.Equal(1, w.Shown("coming soon game"));
        w.Direct(TimeLine("true", "false", -1));
        w.Until(() => Plays("Canvas/Menu/coming", "reverse coming"));
        Assert.Equal(1, w.Shown("you can test app"));
        // The start is 120 whole minutes past the current minute, so slightly under two hours
        // remain and the hour reads 1.
        w.Direct(TimeLine("false", "false", 120));
        w.Until(() => Plays("Canvas/Menu/Time Start", "play start time"));
        w.Until(() => Text("Canvas/Menu/Time Start/hour/hour/hour") == "1");
        Assert.Equal("0", Text("Canvas/Menu/Time Start/day/day/day"));
        w.Direct(TimeLine("true", "true", -1));
        w.Until(() => Plays("Canvas/Menu/Time Start", "reverse start time"));
        Assert.Equal(2, w.Shown("game start"));
    }

    [Fact]
    public void WrongAnswer_ShowsRedAndTheRightOne_OnlyTheRivalScores_LastScoreAfterQuestion5()
    {
        using var w = new World();
        w.InMenu();
        w.Direct("StartInGame {\"q\":\"q\",\"a1\":\"1\",\"a2\":\"2\",\"a3\":\"3\",\"a4\":\"4\",\"aq\":4,\"sc1\":100,\"sc2\":200,\"np1\":2,\"np2\":1}");
        w.Until(() => w.Player.CheckTimer);
        // Answer 2 is chosen while aq is 4, so it is wrong and should turn red while answer 4
        // turns green.
        w.Type("AnswersB 2");
        w.Until(() => w.Heard("<- setAnswer") == 1);
        w.Direct("CheckAnswer {\"ans1\":4,\"nqm\":7}");
        w.Until(() => Text("Canvas/in game/players/p2/score count") == "160");
        Assert.Equal(Red, Get<Image>("Canvas/in game/white back/a (2)").color);
        Assert.Equal(Green, Get<Image>("Canvas/in game/white back/a (4)").color);
        Assert.Equal(Red, Get<Image>("Canvas/in game/players/p1/answer/ans1").color);
        w.Run(0.3);
        Assert.Equal("200", Text("Canvas/in game/players/p1/score count"));
    }
}
