using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static World;

// One test for each job of shared/JOBS.md, in its order.
public class JobTests
{
    /// <summary>
    /// A StartInGame event shared by two tests. Judged by the expected question "ما عاصمة
    /// \"مصر\"؟", each * in q is shown as a space and each ^ as a quote. aq 1 makes a1 the right
    /// answer. np1 1 and np2 2 are players 1 and 2, with scores sc1 30 and sc2 40.
    /// </summary>
    const string Question = "StartInGame {\"q\":\"ما*عاصمة*^مصر^؟\",\"a1\":\"القاهرة\",\"a2\":\"الرباط\",\"a3\":\"تونس\",\"a4\":\"عمّان\",\"aq\":1,\"sc1\":30,\"sc2\":40,\"np1\":1,\"np2\":2}";

    [Fact]
    public void StartUp_PlaysLogin_FillsSavedLogin_StopsMusicWhenOff_AsksForUpdate()
    {
        // The prefs must be set before the Player reads them, since the login fields and the music
        // state are checked right after the first frames.
        using var w = new World(prefs: () =>
        {
            PlayerPrefs.SetString("username", "3");
            PlayerPrefs.SetString("password", "3333");
            PlayerPrefs.SetInt("Music", 1);
        });
        w.Run(0.1);
        Assert.True(Plays("Canvas/Login", "play login"));
        Assert.Equal("3", Get<InputField>("Canvas/Login/Username").text);
        Assert.Equal("3333", Get<InputField>("Canvas/Login/Password").text);
        // Music 1 means the music is off: the settings test shows the same value stopping it.
        Assert.False(w.Player.MusicSound.isPlaying);
        // No update check is sent at 0.1 s, yet one must come within 4 s, so the check waits a
        // little after start.
        Assert.Equal(0, w.Heard("<- CHeckUpdatePlayersA"));
        w.Until(() => w.Heard("<- CHeckUpdatePlayersA") > 0, 4);
    }

    [Fact]
    public void NoInternet_OpensPopUp_TryAgainClosesIt()
    {
        using var w = new World();
        Application.internetReachability = NetworkReachability.NotReachable;
        w.Until(() => Plays("Canvas/pop up", "play internet & server"));
        Assert.Equal(w.Player.InternetTitle, Text("Canvas/pop up/internet & srver/title"));
        Assert.Equal(w.Player.InternetDesc, Text("Canvas/pop up/internet & srver/desc"));
        Assert.Equal("SpriteError", Sprite("Canvas/pop up/internet & srver/sign"));
        Assert.Equal("إعادة المحاولة", Text("Canvas/pop up/internet & srver/try again/Text"));
        // The network is back before the tap, so TryAgain closes the pop up and sends a fresh
        // update check.
        Application.internetReachability = NetworkReachability.ReachableViaCarrierDataNetwork;
        var asked = w.Heard("<- CHeckUpdatePlayersA");
        w.Type("TryAgainB");
        Assert.True(Plays("Canvas/pop up", "reverse internet & server"));
        w.Until(() => w.Heard("<- CHeckUpdatePlayersA") > asked);
        // After 0.3 s the pop up is still reversed: the new check has not reopened it.
        w.Run(0.3);
        Assert.True(Plays("Canvas/pop up", "reverse internet & server"));
    }

    [Fact]
    public void ServerDown_OpensPopUp_TryAgainChecksOnceItIsUp()
    {
        // The server is down, so the pop up may take up to 8 s while connecting is retried.
        using var w = new World(withServer: false);
        w.Until(() => Plays("Canvas/pop up", "play internet & server"), 8);
        Assert.Equal("تعذر الاتصال بالخادم", Text("Canvas/pop up/internet & srver/title"));
        Assert.Equal(w.Player.CheckConnectToServerDesc, Text("Canvas/pop up/internet & srver/desc"));
        Assert.Equal("SpriteError", Sprite("Canvas/pop up/internet & srver/sign"));
        // TryAgain is tapped only once the server is up, and the update check must then follow
        // within 3 s.
        w.StartServer();
        w.Until(() => w.Heard("connected") > 0);
        w.Run(1.6);
        w.Type("TryAgainB");
        Assert.True(Plays("Canvas/pop up", "reverse internet & server"));
        w.Until(() => w.Heard("<- CHeckUpdatePlayersA") > 0, 3);
    }

    [Fact]
    public void NewerVersion_OpensUpdatePopUp_TryAgainOpensItsAddress()
    {
        using var w = new World();
        w.Until(() => w.Heard("<- CHeckUpdatePlayersA") > 0);
        w.Run(0.5);
        Assert.Equal(0, w.Shown("Canvas/pop up: plays")); // the server's own version is the app's
        w.Direct("CHeckUpdatePlayersA {\"VU\":\"1.2\",\"VUAd\":\"https://example.com/new\"}");
        w.Until(() => Plays("Canvas/pop up", "play internet & server"));
        Assert.Equal("تحديث جديد", Text("Canvas/pop up/internet & srver/title"));
        Assert.Equal(w.Player.UpdateDesc, Text("Canvas/pop up/internet & srver/desc"));
        Assert.Equal("SpriteUpdate", Sprite("Canvas/pop up/internet & srver/sign"));
        Assert.Equal("التحديث", Text("Canvas/pop up/internet & srver/try again/Text"));
        w.Type("TryAgainB");
        Assert.Equal(1, w.Shown("open URL https://example.com/new"));
    }

    [Fact]
    public void Login_SavesIt_ShowsOwnInfoInMenu_KeepsThe8AndRace_AsksForTime()
    {
        using var w = new World();
        w.InMenu();
        Assert.Equal("menu", Scene);
        Assert.Equal("1", PlayerPrefs.GetString("username"));
        Assert.Equal("1111", PlayerPrefs.GetString("password"));
        // The login error is hidden exactly once on a good login.
        Assert.Equal(1, w.Shown("Canvas/Login/ErrorLogin: enabled = False"));
        Assert.True(Plays("Canvas/Menu", "play menu"));
        Assert.Equal("أحمد", Text("Canvas/Menu/info/name"));
        Assert.Equal("مصر", Text("Canvas/Menu/info/country"));
        Assert.Equal("Egypt", Sprite("Canvas/Menu/info/country pic/country"));
        Assert.Equal(Picture(1), Get<Image>("Canvas/Menu/info/pic/Image").sprite.texture.bytes);
        Assert.Equal(new[] { "أحمد", "سارة", "يوسف", "ليلى", "عمر", "مريم", "خالد", "نور" }, w.Player.PlayersName);
        Assert.Equal(2, w.Player.LastMatch);
        // WIN has seven entries, one per match of the eight-player bracket. The first is 1 and the
        // second is 4 (player 1 and player 4).
        Assert.Equal(new[] { 1, 4, 0, 0, 0, 0, 0 }, w.Player.WIN);
        // The time request carries the saved user and password and is sent exactly once at first.
        w.Until(() => w.Heard("<- TimePlayer {\"user\":\"1\",\"pass\":\"1111\"}") == 1);
        w.Until(() => w.Shown("game start") == 1);
    }

    [Fact]
    public void TimeAhead_CountsDown_ThenPlaysComing_AndAsksAgainEvery60s()
    {
        using var w = new World();
        w.InMenu();
        w.Until(() => w.Shown("game start") == 1);
        if (DateTime.UtcNow.Second >= 57)
            w.Run(4); // the start must stay a minute ahead until the answer arrives
        // TimeLine's third number is read as minutes ahead: 1 here, and 20*24*60+120 later, for
        // which day 20 is expected.
        w.Direct(TimeLine("false", "false", 1));
        w.Until(() => Plays("Canvas/Menu/Time Start", "play start time"));
        w.Until(() => Text("Canvas/Menu/Time Start/second/second/second") != "");
        Assert.Equal("0", Text("Canvas/Menu/Time Start/day/day/day"));
        Assert.Equal("0", Text("Canvas/Menu/Time Start/hour/hour/hour"));
        Assert.Equal("0", Text("Canvas/Menu/Time Start/minute/minute/minute"));
        // The start falls on a whole minute, so the seconds shown are 59 minus the current second,
        // give or take one for the frame and rounding.
        Assert.InRange(59 - DateTime.Now.Second - int.Parse(Text("Canvas/Menu/Time Start/second/second/second")), -1, 1);
        // After the count reaches zero, the coming panel plays within 62 s and the start-time
        // panel reverses exactly once.
        w.Until(() => Plays("Canvas/Menu/coming", "play coming"), 62);
        Assert.Equal(1, w.Shown("Canvas/Menu/Time Start: plays \"reverse start time\""));
        // A second time request within 62 s is the 60-second repeat.
        w.Until(() => w.Heard("<- TimePlayer") == 2, 62);
        w.Direct(TimeLine("false", "false", 20 * 24 * 60 + 120));
        w.Until(() => Text("Canvas/Menu/Time Start/day/day/day") == "20");
        // 20 days and 120 minutes ahead, less the part of the current minute already gone, shows
        // 20 days and 1 hour (1 h 59 m and some seconds), not 2 hours.
        Assert.Equal("1", Text("Canvas/Menu/Time Start/hour/hour/hour"));
    }

    [Fact]
    public void MenuButtons_SwapPanels_AtMostOnePressIn1_5s()
    {
        using var w = new World();
        w.InMenu();
        w.Type("MenuB 3");
        // Typed at once after MenuB 3, this press falls inside the 1.5 s lock and is ignored: the8
        // opens, and race 8 is never scaled.
        w.Type("MenuB 4");
        w.Until(() => Get<RectTransform>("Canvas/Menu").localScale == new Vector3(0, 0, 0));
        Assert.True(Plays("Canvas/Menu", "reverse speed menu"));
        Assert.Equal(new Vector3(1, 1, 1), Get<RectTransform>("Canvas/the8").localScale);
        Assert.Equal(0, w.Shown("Canvas/race 8: scale"));
        // 1.6 s clears the 1.5 s lock before the next tap. The same wait comes before each later
        // tap.
        w.Run(1.6);
        w.Type("The8B 4");
        w.Until(() => Get<RectTransform>("Canvas/the8").localScale == new Vector3(0, 0, 0));
        // Closing the8 with The8B 4 opens race 8, scaled to 1 exactly once.
        Assert.Equal(1, w.Shown("Canvas/race 8: scale = (1, 1, 1)"));
        w.Run(1.6);
        w.Type("RaceB 1");
        w.Until(() => Get<RectTransform>("Canvas/race 8").localScale == new Vector3(0, 0, 0));
        Assert.True(Plays("Canvas/setting", "play setting"));
        w.Run(1.6);
        var asked = w.Heard("<- TimePlayer");
        w.Type("SettingB 2");
        // SettingB 2 swaps the panels at once, in the same call, and a new time request follows.
        Assert.Equal(new Vector3(0, 0, 0), Get<RectTransform>("Canvas/setting").localScale);
        Assert.Equal(new Vector3(1, 1, 1), Get<RectTransform>("Canvas/Menu").localScale);
        Assert.True(Plays("Canvas/Menu", "play menu"));
        w.Until(() => w.Heard("<- TimePlayer") > asked);
    }

    [Fact]
    public void Settings_ToggleAndSave_About_LogoutToLogin()
    {
        using var w = new World();
        w.InMenu();
        // Value 1 means the option is off: the button reverses and the preference is saved at
        // once.
        w.Type("ItemSettingB 1");
        Assert.True(Plays("Canvas/setting/option/sound effect/B", "reverse Button"));
        Assert.Equal(1, PlayerPrefs.GetInt("SoundEffect"));
        w.Type("ItemSettingB 2");
        Assert.True(Plays("Canvas/setting/option/muzic/B", "reverse Button"));
        Assert.Equal(1, PlayerPrefs.GetInt("Music"));
        Assert.False(w.Player.MusicSound.isPlaying);
        w.Type("ItemSettingB 2");
        // A second tap on the music toggle sets the value back to 0 and restarts the music.
        Assert.True(Plays("Canvas/setting/option/muzic/B", "play Button"));
        Assert.Equal(0, PlayerPrefs.GetInt("Music"));
        Assert.True(w.Player.MusicSound.isPlaying);
        w.Type("ItemSettingB 3");
        Assert.True(Plays("Canvas/setting/option/vibration/B", "reverse Button"));
        Assert.Equal(1, PlayerPrefs.GetInt("vibration"));
        w.Type("ItemSettingB 4");
        Assert.True(Plays("Canvas/about", "play about"));
        w.Type("OkB");
        Assert.True(Plays("Canvas/about", "reverse about"));
        w.Type("ItemSettingB 5");
        w.Until(() => Scene == "login" && Plays("Canvas/Login", "play login"));
        Assert.Equal(1, w.Heard("<- setLogoutPlayer {\"user\":\"1\"}"));
        // Logging out sends setLogoutPlayer once and goes back to login with the saved username
        // still filled in.
        Assert.Equal("1", Get<InputField>("Canvas/Login/Username").text);
    }

    [Fact]
    public void The8_ShowsEachPlayer()
    {
        using var w = new World();
        w.InMenu();
        w.Type("MenuB 3");
        // info (8) is the last panel to play, so all eight are filled by then.
        w.Until(() => Plays("Canvas/the8/players/info (8)", "play the8"));
        var countries = new[] { ("مصر", "Egypt"), ("السعودية", "Saudi Arabia"), ("المغرب", "Morocco"), ("الأردن", "Jordan"), ("تونس", "Tunisia"), ("لبنان", "Lebanon"), ("قطر", "Qatar"), ("العراق", "Iraq") };
        for (int i = 1; i <= 8; i++)
        {
            var info = "Canvas/the8/players/info (" + i + ")";
            Assert.Equal(w.Player.PlayersName[i - 1], Text(info + "/name"));
            Assert.Equal(countries[i - 1].Item1, Text(info + "/country"));
            Assert.Equal(countries[i - 1].Item2, Sprite(info + "/country pic/country"));
            // Each panel i shows player i: the name from PlayersName, the Arabic country name with
            // its flag sprite, and picture i.
            Assert.Equal(Picture(i), Get<Image>(info + "/pic/pic").sprite.texture.bytes);
        }
    }

    [Fact]
    public void Race_ShowsFirstFourMatches_ThenSemiFinalsOfTheWinners()
    {
        using var w = new World();
        w.InMenu();
        w.Type("MenuB 4");
        w.Until(() => Plays("Canvas/race 8/matchs/match 3-4/match (4)", "play race"));
        const string match = "Canvas/race 8/matchs/match 1-2/match (";
        Assert.Equal("أحمد", Text(match + "1)/player 1/name"));
        Assert.Equal("سارة", Text(match + "1)/player 2/name"));
        Assert.Equal("120", Text(match + "1)/score/score1"));
        Assert.Equal("80", Text(match + "1)/score/score2"));
        // With WIN starting 1, 4, 0: match 1 was won by its first player (1), so Win1Sprite. Match
        // 2 (players 3 and 4) was won by its second player (4), so Win2Sprite. Match 3 has no
        // winner yet, so WinSprite.
        Assert.Equal("Win1Sprite", Sprite(match + "1)/score"));
        Assert.Equal("Win2Sprite", Sprite(match + "2)/score"));
        Assert.Equal("WinSprite", Sprite("Canvas/race 8/matchs/match 3-4/match (3)/score"));
        Assert.Equal("Jordan", Sprite(match + "2)/player 2/country pic/country"));
        // Match 2's second player is player 4, so the flag is Jordan and the picture is 4.
        Assert.Equal(Picture(4), Get<Image>(match + "2)/player 2/pic/pic").sprite.texture.bytes);

        var figures = new[] { ("SP1N", new[] { 120, 90, 70, 60, 0, 0, 0 }), ("SP2N", new[] { 80, 150, 40, 90, 0, 0, 0 }), ("WIN", new[] { 1, 4, 5, 8, 4, 0, 0 }) };
        // The JSON keys are prefix plus index, for example "SP1N1":120 up to "WIN7":0, next to nm
        // 5.
        w.Direct("CheckInfoRace {\"nm\":5," + string.Join(",", figures.SelectMany(f => f.Item2.Select((n, i) => $"\"{f.Item1}{i + 1}\":{n}"))) + "}");
        // LastMatch 5 is what makes MenuB 4 open race 4 instead of race 8.
        w.Until(() => w.Player.LastMatch == 5);
        w.Run(1.6);
        w.Type("RaceB 2");
        w.Run(1.6);
        w.Type("MenuB 4");
        w.Until(() => Plays("Canvas/race 4/matchs/match 6/match 6", "play race"));
        Assert.Equal("أحمد", Text("Canvas/race 4/matchs/match 5/match 5/player 1/name"));
        // Match 5 pairs the winners of matches 1 and 2, players 1 and 4. Its WIN5 of 4 is its
        // second player, so Win2Sprite.
        Assert.Equal("ليلى", Text("Canvas/race 4/matchs/match 5/match 5/player 2/name"));
        Assert.Equal("Win2Sprite", Sprite("Canvas/race 4/matchs/match 5/match 5/score"));
        Assert.Equal("عمر", Text("Canvas/race 4/matchs/match 6/match 6/player 1/name"));
        Assert.Equal("نور", Text("Canvas/race 4/matchs/match 6/match 6/player 2/name"));
        // Match 6 pairs players 5 and 8, the winners of matches 3 and 4. WIN6 is 0, so the match
        // has no winner yet.
        Assert.Equal("WinSprite", Sprite("Canvas/race 4/matchs/match 6/match 6/score"));
        // race 8 was scaled to 1 only by the first MenuB 4: the second tap opened race 4.
        Assert.Equal(1, w.Shown("Canvas/race 8: scale = (1, 1, 1)"));
    }

    [Fact]
    public void MatchCall_LightsRingAndVibrates_StartGameShowsBothPlayers()
    {
        using var w = new World();
        w.InMenu();
        w.Direct("StartVSStart {\"np1\":2,\"np2\":7}");
        w.Until(() => Plays("Canvas/Menu", "play ring"));
        Assert.True(Get<Button>("Canvas/Menu/withe middle/ring").enabled);
        Assert.True(Get<Image>("Canvas/Menu/startgame").raycastTarget);
        // The match call vibrates ten times in all, with vibration left at its default of on.
        w.Until(() => w.Shown("vibrate") == 10);
        w.Type("startgame");
        w.Until(() => Plays("Canvas/vs start/matchs", "play vs start"));
        Assert.Equal("vs start", Scene);
        Assert.Equal("سارة", Text("Canvas/vs start/matchs/1/1/name"));
        Assert.Equal("السعودية", Text("Canvas/vs start/matchs/1/1/country"));
        // np1 and np2 pick players 2 and 7 for the two sides, each with their name, flag and
        // picture.
        Assert.Equal("Saudi Arabia", Sprite("Canvas/vs start/matchs/1/1/country pic/country1"));
        Assert.Equal(Picture(2), Get<Image>("Canvas/vs start/matchs/1/1/pic/pic1").sprite.texture.bytes);
        Assert.Equal("خالد", Text("Canvas/vs start/matchs/2/2/name"));
        Assert.Equal("Qatar", Sprite("Canvas/vs start/matchs/2/2/country pic/country2"));
        Assert.Equal(Picture(7), Get<Image>("Canvas/vs start/matchs/2/2/pic/pic2").sprite.texture.bytes);
    }

    [Fact]
    public void QuestionLoading_ShowsNumberTypeAndColour()
    {
        using var w = new World();
        w.InMenu();
        w.Direct("StartLoadingStart {\"nqm\":2,\"nqg\":3}");
        w.Until(() => Plays("Canvas/loading in game", "play loading in game"));
        Assert.Equal("ingame", Scene);
        // nqm 2 gives the second-question label. nqg 3 gives the type text and colorType[2], one
        // below the type number.
        Assert.Equal("السؤال الثاني", Text("Canvas/loading in game/loading/ques count"));
        Assert.Equal("تاريخ", Text("Canvas/loading in game/loading/ques type"));
        Assert.Equal(w.Player.colorType[2], Get<Image>("Canvas/loading in game/loading/back").color);
        Assert.Equal(new Vector3(1, 1, 1), Get<RectTransform>("Canvas/loading in game").localScale);
    }

    [Fact]
    public void Question_ShowsTextAnswersPlayersScores_TimerCountsDown()
    {
        using var w = new World();
        w.InMenu();
        w.Direct(Question);
        w.Until(() => Text("Canvas/in game/ques") != "");
        Assert.Equal("ما عاصمة \"مصر\"؟", Text("Canvas/in game/ques"));
        Assert.Equal(new[] { "القاهرة", "الرباط", "تونس", "عمّان" }, Enumerable.Range(1, 4).Select(i => Text("Canvas/in game/white back/a (" + i + ")/answer")));
        Assert.Equal("أحمد", Text("Canvas/in game/players/p2/name"));
        // The own player (np1 1, score sc1 30) is shown in slot p2, and the rival in p1.
        Assert.Equal("30", Text("Canvas/in game/players/p2/score count"));
        Assert.Equal("سارة", Text("Canvas/in game/players/p1/name"));
        Assert.Equal("40", Text("Canvas/in game/players/p1/score count"));
        Assert.Equal(Picture(2), Get<Image>("Canvas/in game/players/p1/avatar/pic1").sprite.texture.bytes);
        Assert.Equal("20", Text("Canvas/in game/white back/timer/count"));
        Assert.True(Get<Button>("Canvas/in game/white back/a (4)").enabled);
        // The timer starts at 20 and must reach 18 within 10 s while its animation plays.
        w.Until(() => Text("Canvas/in game/white back/timer/count") == "18", 10);
        Assert.True(Plays("Canvas/in game", "play timer"));
    }

    [Fact]
    public void RightAnswer_IsSentAndLocked_ShownGreen_ScoresItsQuestion()
    {
        using var w = new World();
        w.InMenu();
        w.Direct(Question);
        // Answers are tapped only once the timer runs.
        w.Until(() => w.Player.CheckTimer);
        w.Type("AnswersB 1");
        Assert.Equal(Select, Get<Image>("Canvas/in game/white back/a (1)").color);
        // One tap locks all four answers, so a second answer cannot be sent.
        Assert.All(Enumerable.Range(1, 4), i => Assert.False(Get<Button>("Canvas/in game/white back/a (" + i + ")").enabled));
        w.Until(() => w.Heard("<- setAnswer {\"user\":\"1\",\"pass\":\"1111\",\"a\":1}") == 1);
        w.Until(() => w.Shown("Canvas/in game/players/p2/answer: scale = (1, 1, 1)") == 1); // SndAnswer: player 1 answered
        w.Direct("CheckAnswer {\"ans2\":3,\"nqm\":2}"); // time up: the rival answered 3 to the second question
        // The right answer raises the own score from 30 to 50. The rival's wrong answer 3 leaves
        // 40 and shows red.
        w.Until(() => Text("Canvas/in game/players/p2/score count") == "50");
        Assert.Equal(Green, Get<Image>("Canvas/in game/players/p2/answer/ans2").color);
        Assert.Equal(Red, Get<Image>("Canvas/in game/players/p1/answer/ans1").color);
        Assert.Equal(Green, Get<Image>("Canvas/in game/white back/a (1)").color);
        // After 0.3 s more the scores have not changed again, so the right answer is counted only
        // once.
        w.Run(0.3);
        Assert.Equal("50", Text("Canvas/in game/players/p2/score count"));
        Assert.Equal("40", Text("Canvas/in game/players/p1/score count"));
    }

    [Fact]
    public void RoundEnd_ShowsBothPlayersAndScores()
    {
        using var w = new World();
        w.InMenu();
        w.Direct("StartLoadingStart {\"nqm\":1,\"nqg\":1}");
        // The round-end panel must be hidden by the loading step before its event arrives.
        w.Until(() => Get<RectTransform>("Canvas/in game end").localScale == new Vector3(0, 0, 0));
        w.Direct("StartInGameEnd {\"sc1\":70,\"sc2\":20,\"np1\":1,\"np2\":2}");
        w.Until(() => Plays("Canvas/in game end", "play in game end"));
        Assert.Equal(new Vector3(1, 1, 1), Get<RectTransform>("Canvas/in game end").localScale);
        Assert.Equal("أحمد", Text("Canvas/in game end/loading/players/p2/name"));
        // As in a question, the own player (np1) appears in slot p2.
        Assert.Equal("70", Text("Canvas/in game end/loading/players/p2/score count"));
        Assert.Equal("سارة", Text("Canvas/in game end/loading/players/p1/name"));
        Assert.Equal("20", Text("Canvas/in game end/loading/players/p1/score count"));
    }

    [Fact]
    public void MatchEnd_ShowsScores_WinnerGreen_LoserRed()
    {
        using var w = new World();
        w.InMenu();
        w.Direct("StartVSEnd {\"sc1\":20,\"sc2\":70,\"np1\":1,\"np2\":2}");
        w.Until(() => Plays("Canvas/vs end", "play vs end"));
        Assert.Equal("vs end", Scene);
        Assert.Equal("أحمد", Text("Canvas/vs end/matchs/1/1/name"));
        Assert.Equal("20", Text("Canvas/vs end/matchs/1/1/score1/Text"));
        Assert.Equal("سارة", Text("Canvas/vs end/matchs/2/2/name"));
        Assert.Equal("70", Text("Canvas/vs end/matchs/2/2/score2/Text"));
        // The own player scored 20 against 70, so their side is red and the rival's green. Here
        // slot 1 is the own player.
        Assert.Equal("picred", Sprite("Canvas/vs end/matchs/1/1/pic"));
        Assert.Equal("scorered", Sprite("Canvas/vs end/matchs/1/1/score1"));
        Assert.Equal("picgreen", Sprite("Canvas/vs end/matchs/2/2/pic"));
        Assert.Equal("scoregreen", Sprite("Canvas/vs end/matchs/2/2/score2"));
    }

    [Fact]
    public void TournamentEnd_BringsBackTheMenu_AsksForTime()
    {
        using var w = new World();
        w.InMenu();
        w.Direct("StartVSStart {\"np1\":1,\"np2\":2}");
        w.Until(() => Plays("Canvas/Menu", "play ring"));
        w.Type("startgame");
        w.Until(() => Plays("Canvas/vs start/matchs", "play vs start"));
        // StartEndGame after the vs start scene returns to the menu scene, with the own info shown
        // again and a second time request.
        w.Direct("StartEndGame");
        w.Until(() => Scene == "menu" && Plays("Canvas/Menu", "play menu"));
        Assert.Equal("أحمد", Text("Canvas/Menu/info/name"));
        Assert.Equal("Egypt", Sprite("Canvas/Menu/info/country pic/country"));
        w.Until(() => w.Heard("<- TimePlayer") == 2);
    }

    [Fact]
    public void ButtonsClickOnlyWithSoundEffects_ExitQuits()
    {
        // SoundEffect 1 starts with clicks off, like the other settings where 1 means off.
        using var w = new World(prefs: () => PlayerPrefs.SetInt("SoundEffect", 1));
        var click = Get<AudioSource>("Canvas");
        w.Type("OkB");
        w.Type("ItemSettingB 1");
        // Neither the first OkB nor the toggle tap plays a click. The toggle turns clicks on only
        // for later taps.
        Assert.False(click.isPlaying);
        w.Type("OkB");
        Assert.True(click.isPlaying);
        w.Type("Exit");
        Assert.True(Engine.QuitRequested);
    }
}
