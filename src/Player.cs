/*
 * Runs the client of an eight-player, head-to-head question game over a Socket.IO connection, kept
 * alive across scene loads as a single persistent component. Start registers one handler per
 * server event. Each handler parses its JSON payload into fields and starts a coroutine that loads
 * a scene, waits half a second for it, then fills UI objects found by hierarchy path. The server
 * drives the usual order: login, time polling, vs start, loading, rounds of question, answer and
 * reveal, in-game end, vs end, end game; p1, p2, sc1, sc2 and the player arrays are shared between
 * these steps. UI buttons emit requests and switch panels, which are hidden by scaling them to
 * zero, while connection and version problems surface through one pop-up driven from Update.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SocketIO;

/// <summary>
/// Awake keeps just one instance alive, so these fields outlive every scene load and are shared by
/// the handlers that run in each scene.
/// </summary>
public class Player : MonoBehaviour {
    /// <summary>
    /// Socket.IO component used for all traffic: On binds the handlers in Start, and Emit sends
    /// requests named by string.
    /// </summary>
    public SocketIOComponent SIC;

    /// <summary>
    /// Set true half a second after a successful login and false on a failed login or logout. The
    /// loading, question, in-game end, vs end and end game handlers ignore their events while it is
    /// false.
    /// </summary>
    public bool PlayerLogin;
    /// <summary>
    /// Match count from the server field nm. RaceShow and RaceHide use the eight-player bracket
    /// while it is 4 or less and the four-player bracket above that.
    /// </summary>
    public int LastMatch;
    /// <summary>
    /// Current UTC time as whole minutes (Ticks / TicksPerMinute), written by CheckTimePlayer and
    /// by each pass of SetTimeStart. SetTimeStart's first loop test relies on CheckTimePlayer
    /// having set it just before the coroutine starts.
    /// </summary>
    double summindatanow;
    /// <summary>
    /// Start minute of the countdown already launched, or 0 when none is. CheckTimePlayer starts a
    /// new countdown only when the server time differs from it. MenuHide resets it so that a later
    /// poll can start the countdown again.
    /// </summary>
    int TimeToStartMatch;

    /// <summary>
    /// Inspector texts for the shared pop-up: this pair for lost reachability, the next pair for a
    /// socket error, and the pair after that for a newer version.
    /// </summary>
    public string InternetTitle;
    public string InternetDesc;

    public string ConnectToServerTitle;
    public string CheckConnectToServerDesc;

    public string UpdateTitle;
    public string UpdateDesc;

    /// <summary>
    /// Icon placed in the pop-up: the error sprite for connection problems, the update sprite when
    /// a newer version is offered.
    /// </summary>
    public Sprite SpriteError;
    public Sprite SpriteUpdate;

    /// <summary>
    /// Gate for panel navigation. It stays false until downloadImg has fetched all eight pictures.
    /// After that, Checkwaitclick clears it for 1.5 s after each switch, so overlapping show and
    /// hide coroutines are not started.
    /// </summary>
    bool waitclick;

    /// <summary>
    /// Cached toggles mirroring the PlayerPrefs keys of the same names, where a stored 0 means on.
    /// A key that was never written reads as 0, so all three start on.
    /// </summary>
    bool SoundEffect;
    bool Music;
    bool vibration;
    public AudioSource MusicSound;
    /// <summary>
    /// Numbers of the two players in the current match, parsed from np1 and np2. Each is used as
    /// index + 1 into the eight player arrays, so values outside 1–8 throw.
    /// </summary>
    int p1;
    int p2;
    /// <summary>
    /// Indexed by nqm - 1 in playLoadingStart, so it needs as many entries as the highest nqm the
    /// server sends.
    /// </summary>
    public string[] NumberQuestionTitle;
    /// <summary>
    /// Indexed by nqg - 1 together with QuestionTypeTitle, so the two arrays must share length and
    /// order.
    /// </summary>
    public Color[] colorType;
    public string[] QuestionTypeTitle;
    /// <summary>
    /// Question text and four answers from the last StartInGame event, with ^ already turned back
    /// into a double quote. * becomes a space only when the text is shown.
    /// </summary>
    string q;
    string a1;
    string a2;
    string a3;
    string a4;
    /// <summary>
    /// Displayed scores: sc1 belongs to the server's player 1 and sc2 to player 2. Counter raises
    /// them one point per step. sc1b and sc2b hold the server totals that reset them at each
    /// question.
    /// </summary>
    int sc1;
    int sc2;
    int sc1b;
    int sc2b;
    /// <summary>
    /// Number 1–4 of the correct answer for the current question. CheckAnswer compares answerp1 and
    /// answerp2 with it.
    /// </summary>
    int aq;
    /// <summary>
    /// Frame and score backgrounds for the vs end screen: green for the higher score, red for the
    /// lower, unchanged on a tie.
    /// </summary>
    public Sprite picred;
    public Sprite picgreen;
    public Sprite scorered;
    public Sprite scoregreen;
    /// <summary>
    /// True while the current question accepts an answer. playInGame sets it; an answer click,
    /// CheckAnswer or the end of StartTimer clears it, and clearing it also stops the countdown
    /// label.
    /// </summary>
    public bool CheckTimer;
    /// <summary>
    /// Answer numbers of the server's players 1 and 2. SndAnswer sets them first, then CheckAnswer
    /// overwrites them from the ans1 and ans2 fields.
    /// </summary>
    int answerp1;
    int answerp2;
    /// <summary>
    /// CheckAnswer paints markers with ColorAnswerGreen and then compares their colour with it to
    /// decide who scores. The green must therefore differ from the red and default colours.
    /// </summary>
    public Color ColorAnswerDefault;
    public Color ColorAnswerRed;
    public Color ColorAnswerGreen;
    public Color ColorAnswerSelect;

    /// <summary>
    /// Score-box backgrounds in the brackets: Win1Sprite when the first listed player won the
    /// match, Win2Sprite when the second did, WinSprite otherwise.
    /// </summary>
    public Sprite WinSprite;
    public Sprite Win1Sprite;
    public Sprite Win2Sprite;
    /// <summary>
    /// Eight slots per array, where index = player number - 1. CheckLoginPlayer fills names,
    /// countries and picture URLs; downloadImg fills the pictures.
    /// </summary>
    public string[] PlayersName = new string[8];
    public string[] PlayersCountry = new string[8];
    public Sprite[] PlayersCountryPic = new Sprite[8];
    public string[] PlayersScore = new string[8];
    public string[] PlayersPicAddress = new string[8];
    /// <summary>
    /// Base URL of the profile pictures. CheckLoginPlayer appends /PROFILE/&lt;n&gt;.jpg for n from
    /// 1 to 8.
    /// </summary>
    public string PicAddress = "http://203.0.113.10";
    public Sprite[] PlayersPic = new Sprite[8];
    /// <summary>
    /// Countdown parts that SetTimeStart computes from the minutes left. dd, hd, md and sd are
    /// shown on screen; yd and mod only take whole 365-day and 30-day spans out first.
    /// </summary>
    float yd = 1;
    float mod = 1;
    float dd = 1;
    float hd = 1;
    float md = 1;
    float sd = 1;
    /// <summary>
    /// At the end of CheckTimePlayer, decides whether another TimePlayer poll is scheduled 60
    /// seconds later. It is false once both players and viewers are enabled.
    /// </summary>
    public bool checktime = true;
    /// <summary>
    /// Pop-up arming flags. Update shows the reachability pop-up only while CheckInternet and
    /// CheckConnectToServer are both true, and clears CheckInternet when it does, so the pop-up
    /// appears once until activechecknet sets it back. TestError clears CheckConnectToServer2, and
    /// Update turns that into the server pop-up.
    /// </summary>
    public bool CheckInternet = true;
    public bool CheckConnectToServer = true;
    public bool CheckConnectToServer2 = true;

    /// <summary>
    /// Display names for the 64 country indices, in the same order as flagsprite. A server country
    /// index picks the entry at the same position in both arrays, so the two must stay aligned.
    /// </summary>
    string[] flag = new string[]
  {
	"أذربيجان",
	"إسبانيا",
	"أستراليا",
	"أفريقيا الوسطى",
	"أفغانستان",
	"الأرجنتين",
	"الأردن",
	"الإمارات",
	"البحرين",
	"البرازيل",
	"البرتغال",
	"الجزائر",
	"الدنمارك",
	"السعودية",
	"السودان",
	"السويد",
	"الصين",
	"العراق",
	"الكويت",
	"ألمانيا",
	"المغرب",
	"المملكة المتحدة",
	"النرويج",
	"النيجر",
	"الهند",
	"الولايات المتحدة",
	"اليابان",
	"اليمن",
	"اليونان",
	"أوزبكستان",
	"أوغندا",
	"أوكرانيا",
	"إيران",
	"إيطاليا",
	"باكستان",
	"بلجيكا",
	"تانزانيا",
	"تايلند",
	"تركمنستان",
	"تركيا",
	"تشيلي",
	"تونس",
	"جنوب أفريقيا",
	"روسيا",
	"سوريا",
	"طاجيكستان",
	"عمان",
	"غانا",
	"غينيا",
	"فرنسا",
	"فلسطين",
	"فليبين",
	"فنلندا",
	"قطر",
	"كندا",
	"كوبا",
	"كوريا الجنوبية",
	"لبنان",
	"ليبيا",
	"ماليزيا",
	"مصر",
	"نيجيريا",
	"نيوزيلندا",
	"هولندا"
  };

    /// <summary>
    /// Sized 64 to match flag; CheckLoginPlayer therefore accepts only server country values 0–63.
    /// </summary>
    public Sprite[] flagsprite = new Sprite[64];
    #region
    // 0 Azerbaijan أذربيجان
    // 1 Spain إسبانيا
    // 2 Australia أستراليا
    // 3 Central African Republic أفريقيا الوسطى
    // 4 Afghanistan أفغانستان
    // 5 Argentina الأرجنتين
    // 6 Jordan الأردن
    // 7 United Arab Emirates الإمارات
    // 8 Bahrain البحرين
    // 9 Brazil البرازيل
    // 10 Portugal البرتغال
    // 11 Algeria الجزائر
    // 12 Denmark الدنمارك
    // 13 Saudi Arabia السعودية
    // 14 Sudan السودان
    // 15 Sweden السويد
    // 16 China الصين
    // 17 Iraq العراق
    // 18 Kuwait الكويت
    // 19 Germany ألمانيا
    // 20 Morocco المغرب
    // 21 United Kingdom المملكة المتحدة
    // 22 Norway النرويج
    // 23 Niger النيجر
    // 24 India الهند
    // 25 United States الولايات المتحدة
    // 26 Japan اليابان
    // 27 Yemen اليمن
    // 28 Greece اليونان
    // 29 Uzbekistan أوزبكستان
    // 30 Uganda أوغندا
    // 31 Ukraine أوكرانيا
    // 32 Iran إيران
    // 33 Italy إيطاليا
    // 34 Pakistan باكستان
    // 35 Belgium بلجيكا
    // 36 Tanzania تانزانيا
    // 37 Thailand تايلند
    // 38 Turkmenistan تركمنستان
    // 39 Turkey تركيا
    // 40 Chile تشيلي
    // 41 Tunisia تونس
    // 42 South Africa جنوب أفريقيا
    // 43 Russia روسيا
    // 44 Syria سوريا
    // 45 Tajikistan طاجيكستان
    // 46 Oman عمان
    // 47 Ghana غانا
    // 48 Guinea غينيا
    // 49 France فرنسا
    // 50 Palestinian territory فلسطين
    // 51 Philippines فليبين
    // 52 Finland فنلندا
    // 53 Qatar قطر
    // 54 Canada كندا
    // 55 Cuba كوبا
    // 56 South Korea كوريا الجنوبية
    // 57 Lebanon لبنان
    // 58 Libya ليبيا
    // 59 Malaysia ماليزيا
    // 60 Egypt مصر
    // 61 Nigeria نيجيريا
    // 62 New Zealand نيوزيلندا
    // 63 Netherlands هولندا

    #endregion

    public int[] ScoreQues = new int[6];

    /// <summary>
    /// Score of the first listed player in each of seven matches, from fields SP1N1–SP1N7. Indices
    /// 0–3 feed the eight-player bracket and 4–5 the four-player bracket.
    /// </summary>
    public int[] SP1N = new int[7];

    /// <summary>
    /// Same layout as SP1N, for the second listed player of each match.
    /// </summary>
    public int[] SP2N = new int[7];

    /// <summary>
    /// Winning player number per match, from WIN1–WIN7. RaceShow uses entries 0–3 both as
    /// first-round results and as the players seated in matches 5 and 6, so those entries must be
    /// 1–8 once LastMatch exceeds 4.
    /// </summary>
    public int[] WIN = new int[7];

    /// <summary>
    /// DontDestroyOnLoad keeps this object through every SceneManager.LoadScene call below. When a
    /// scene brings a second copy, that copy's Awake finds two instances and destroys its own
    /// object, so only one set of socket handlers exists.
    /// </summary>
    void Awake()
    {
        DontDestroyOnLoad(this);

        if (FindObjectsOfType(GetType()).Length > 1)
        {
            Destroy(gameObject);
        }
    }
    void Start()
    {
        // Every handler method of this class is bound here once. Because the object persists, the
        // bindings stay valid across scene changes.
        SIC.On("open", Connected);
        SIC.On("CHeckUpdatePlayersA", CHeckUpdatePlayersA);
        SIC.On("CheckLoginPlayer", CheckLoginPlayer);
        SIC.On("CheckTimePlayer", CheckTimePlayer);
        SIC.On("StartVSStart", StartVSStart);
        SIC.On("StartLoadingStart", StartLoadingStart);
        SIC.On("StartInGame", StartInGame);
        SIC.On("StartInGameEnd", StartInGameEnd);
        SIC.On("StartVSEnd", StartVSEnd);
        SIC.On("StartEndGame", StartEndGame);
        SIC.On("SndAnswer", SndAnswer);
        SIC.On("CheckAnswer", CheckAnswer);
        SIC.On("error", TestError);
        SIC.On("CheckInfoRace", CheckInfoRace);
        SIC.On("LogoutPlayer", LogoutPlayer);
        // Shows the login panel and prefills it from saved credentials.
        StartCoroutine(PlayLoginAnim());

        LastMatch = 0;
        TimeToStartMatch = 0;
        // Pop-ups stay disarmed for the first 2 seconds; activechecknet re-arms them after asking
        // the server for the version.
        CheckInternet = false;
        CheckConnectToServer = true;
        CheckConnectToServer2 = true;
        StartCoroutine(activechecknet(2));
        CheckTimer = false;
        // A stored 0, or a missing key, means enabled. Music that is disabled is stopped right
        // away.
        if (PlayerPrefs.GetInt("SoundEffect") == 0)
        {
            SoundEffect = true;
        }
        else
        {
            SoundEffect = false;
        }
        if (PlayerPrefs.GetInt("Music") == 0)
        {
            Music = true;
        }
        else
        {
            Music = false;
            MusicSound.Stop();
        }
        if (PlayerPrefs.GetInt("vibration") == 0)
        {
            vibration = true;
        }
        else
        {
            vibration = false;
        }
        NewUpdate = false;
        // A value of -1 is SleepTimeout.NeverSleep, which keeps the device awake through the long
        // waits between server events.
        Screen.sleepTimeout = -1;
    }
    /// <summary>
    /// Only records the failure, and only while both server flags are armed. Update shows the
    /// server pop-up on its next frame if internet is armed and no update is pending.
    /// </summary>
    public void TestError(SocketIOEvent e)
    {
        Debug.Log("[SocketIO] Error received: " + e.name + " " + e.data);
        if (CheckConnectToServer && CheckConnectToServer2)
        {
            CheckConnectToServer2 = false;
        }
    }

    private void Connected(SocketIOEvent e)
    {

    }
    /// <summary>
    /// Compares the server version in VU with Application.version, parsing both as
    /// invariant-culture floats, so both must look like plain decimals. A server value greater than
    /// the app version offers the update; a version string containing two dots throws
    /// FormatException.
    /// </summary>
    void CHeckUpdatePlayersA(SocketIOEvent e)
    {
        if (float.Parse(e.data.GetField("VU").ToString().Trim(new char[] { '"' }), System.Globalization.CultureInfo.InvariantCulture) > float.Parse(Application.version, System.Globalization.CultureInfo.InvariantCulture))
        {
            // No update pop-up is shown while the match-start pop-up is playing or while the
            // pop-ups are disarmed.
            if (!GameObject.Find("Canvas/pop up").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play startmatch") && CheckInternet && CheckConnectToServer)
            {
                // NewUpdate silences both Update pop-ups and makes TryAgainB open URLUpdate
                // instead of retrying.
                NewUpdate = true;
                URLUpdate= e.data.GetField("VUAd").ToString().Trim(new char[] { '"' });
                GameObject.Find("Canvas/pop up").GetComponent<Animator>().Play("play internet & server");
                // The button gets a fixed update label here, in place of the retry label that
                // Update sets.
                GameObject.Find("Canvas/pop up/internet & srver/try again/Text").GetComponent<Text>().text = "التحديث";
                GameObject.Find("Canvas/pop up/internet & srver/sign").GetComponent<Image>().sprite = SpriteUpdate;
                GameObject.Find("Canvas/pop up/internet & srver/title").GetComponent<Text>().text = UpdateTitle;
                GameObject.Find("Canvas/pop up/internet & srver/desc").GetComponent<Text>().text = UpdateDesc;
            }
        }
    }
    bool NewUpdate;
    public string URLUpdate;
    /// <summary>
    /// Polls each frame for the two connection pop-ups, which share one pop-up object. Each branch
    /// clears or resets its flag, so the pop-up plays once per failure rather than every frame.
    /// </summary>
    private void Update()
    {
        // Fires when the device reports no network. Clearing CheckInternet keeps both this branch
        // and the server branch below quiet until activechecknet runs again.
        if (CheckInternet && CheckConnectToServer && Application.internetReachability == NetworkReachability.NotReachable && !NewUpdate)
        {
            CheckInternet = false;
            Debug.Log("Error. Check internet connection!");
            GameObject.Find("Canvas/pop up").GetComponent<Animator>().Play("play internet & server");
            GameObject.Find("Canvas/pop up/internet & srver/try again/Text").GetComponent<Text>().text = "إعادة المحاولة";
            GameObject.Find("Canvas/pop up/internet & srver/sign").GetComponent<Image>().sprite = SpriteError;
            GameObject.Find("Canvas/pop up/internet & srver/title").GetComponent<Text>().text = InternetTitle;
            GameObject.Find("Canvas/pop up/internet & srver/desc").GetComponent<Text>().text = InternetDesc;
        }
        // Raised by TestError. CheckConnectToServer2 is reset at once, so a later socket error can
        // raise the pop-up again.
        if (!CheckConnectToServer2 && CheckInternet && !NewUpdate)
        {
            print("wwww");
            CheckConnectToServer2 = true;
            GameObject.Find("Canvas/pop up").GetComponent<Animator>().Play("play internet & server");
            GameObject.Find("Canvas/pop up/internet & srver/try again/Text").GetComponent<Text>().text = "إعادة المحاولة";
            GameObject.Find("Canvas/pop up/internet & srver/sign").GetComponent<Image>().sprite = SpriteError;
            GameObject.Find("Canvas/pop up/internet & srver/title").GetComponent<Text>().text = ConnectToServerTitle;
            GameObject.Find("Canvas/pop up/internet & srver/desc").GetComponent<Text>().text = CheckConnectToServerDesc;
        }
    }

    /// <summary>
    /// Sends the typed username and password; the server's reply arrives as CheckLoginPlayer.
    /// </summary>
    public void LoginB()
    {
        playButtonSound();
        SIC.Emit("LoginPlayer", JsonLogin(GameObject.Find("Canvas/Login/Username").GetComponent<InputField>().text, GameObject.Find("Canvas/Login/Password").GetComponent<InputField>().text));
    }
    /// <summary>
    /// Builds {user, pass}. JsonCheckTimePlayer below builds the same shape for TimePlayer
    /// requests.
    /// </summary>
    public JSONObject JsonLogin(string user, string pass)
    {
        JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
        obj.AddField("user", user);
        obj.AddField("pass", pass);
        return obj;
    }
    public JSONObject JsonCheckTimePlayer(string user, string pass)
    {
        JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
        obj.AddField("user", user);
        obj.AddField("pass", pass);
        return obj;
    }
    /// <summary>
    /// Credentials are prefilled only when a username was saved, which CheckLoginPlayer does after
    /// a successful login.
    /// </summary>
    IEnumerator PlayLoginAnim()
    {
        GameObject.Find("Canvas/Login").GetComponent<Animator>().Play("play login");
        if (!string.IsNullOrEmpty(PlayerPrefs.GetString("username")))
        {
            GameObject.Find("Canvas/Login/Username").GetComponent<InputField>().text = PlayerPrefs.GetString("username");
            GameObject.Find("Canvas/Login/Password").GetComponent<InputField>().text = PlayerPrefs.GetString("password");
        }
        yield return new WaitForSeconds(0.1f);
    }

    /// <summary>
    /// On state true, saves the credentials, starts the menu transition and copies the eight player
    /// records and race results. On state false, shows the error text. Any other state does
    /// nothing.
    /// </summary>
    void CheckLoginPlayer(SocketIOEvent e)
    {
        if (e.data.GetField("state").ToString().Trim(new char[] { '"' }) == "true") {
            GameObject.Find("Canvas/Login/ErrorLogin").GetComponent<Text>().enabled = false;
            PlayerPrefs.SetString("username", GameObject.Find("Canvas/Login/Username").GetComponent<InputField>().text);
            PlayerPrefs.SetString("password", GameObject.Find("Canvas/Login/Password").GetComponent<InputField>().text);
            // PlayAnimMenu runs up to its first wait here, then the loops below fill the arrays.
            // The menu labels read those arrays 0.5 s later, after the scene load.
            StartCoroutine(PlayAnimMenu());
            // Loop i from 1 to 8 maps fields fn<i> and c<i> to slot i - 1. c<i> indexes flag and
            // flagsprite; for example c3 = 13 puts flag[13] and flagsprite[13] into slot 2.
            for (int i = 1; i < 9; i++)
            {
                PlayersName[i-1] = e.data.GetField("fn"+i).ToString().Trim(new char[] { '"' });
                PlayersCountry[i - 1] = flag[int.Parse(e.data.GetField("c" + i).ToString().Trim(new char[] { '"' }))];
                PlayersCountryPic[i - 1] = flagsprite[int.Parse(e.data.GetField("c" + i).ToString().Trim(new char[] { '"' }))];
                // Only the picture URLs are stored here; downloadImg fetches the sprites later.
                PlayersPicAddress[i - 1] = PicAddress + "/PROFILE/" + i + ".jpg";
            }
            LastMatch= int.Parse(e.data.GetField("nm").ToString().Trim(new char[] { '"' }));
            // Same parsing as CheckInfoRace: fields SP1N1–7, SP2N1–7 and WIN1–7 go to indices 0–6.
            for (int i = 0; i < 7; i++)
            {
                SP1N[i] = int.Parse(e.data.GetField("SP1N" + (i+1)).ToString().Trim(new char[] { '"' }));
                SP2N[i] = int.Parse(e.data.GetField("SP2N" + (i + 1)).ToString().Trim(new char[] { '"' }));
                WIN[i] = int.Parse(e.data.GetField("WIN" + (i + 1)).ToString().Trim(new char[] { '"' }));
            }
        }
        else if (e.data.GetField("state").ToString().Trim(new char[] { '"' }) == "false")
        {
            GameObject.Find("Canvas/Login/ErrorLogin").GetComponent<Text>().enabled = true;
            PlayerLogin = false;
        }
    }

    /// <summary>
    /// Handles the reply to TimePlayer. With state true, it picks one of three modes from
    /// PlayersEnable and ViewersEnable, and while checktime ends true it polls again 60 seconds
    /// later via GetTime. State false logs the player out.
    /// </summary>
    void CheckTimePlayer(SocketIOEvent e)
    {
        if (e.data.GetField("state").ToString().Trim(new char[] { '"' }) == "true")
        {
            // Players are not enabled yet, and time is the start as a UTC minute count. A future
            // time that is not already counting down starts SetTimeStart; a time that is now or
            // past shows the coming panel instead.
            if (e.data.GetField("PlayersEnable").ToString().Trim(new char[] { '"' }) == "false")
            {
                // Whole minutes since DateTime's zero point, the same unit as the server's time
                // field. A start 90 minutes ahead leaves a difference of 90.
                summindatanow = 0;
                summindatanow += System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerMinute;
                // Comparing against TimeToStartMatch stops a repeat poll with the same time from
                // starting a second countdown. When the time matches and is still ahead, neither
                // branch runs and the running countdown is left alone.
                if (TimeToStartMatch != int.Parse(e.data.GetField("time").ToString().Trim(new char[] { '"' })) && summindatanow < int.Parse(e.data.GetField("time").ToString().Trim(new char[] { '"' })))
                {
                    TimeToStartMatch = int.Parse(e.data.GetField("time").ToString().Trim(new char[] { '"' }));
                    print("wait to time");
                    StartCoroutine(SetTimeStart(int.Parse(e.data.GetField("time").ToString().Trim(new char[] { '"' }))));
                    checktime = true;
                }
                else if (summindatanow >= int.Parse(e.data.GetField("time").ToString().Trim(new char[] { '"' })))
                {
                    checktime = true;
                    GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().Play("play coming");
                    print("coming soon game");
                    if (GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play start time"))
                    {
                        GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().Play("reverse start time");
                    }
                }
            }
            else if (e.data.GetField("PlayersEnable").ToString().Trim(new char[] { '"' }) == "true" && e.data.GetField("ViewersEnable").ToString().Trim(new char[] { '"' }) == "false")
            {
                // Players are enabled but viewers are not: both waiting panels are reversed and
                // polling continues.
                if (GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play coming"))
                {
                    GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().Play("reverse coming");
                }
                if (GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play start time"))
                {
                    GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().Play("reverse start time");
                }
                print("you can test app");
                checktime = true;
            }
            else if (e.data.GetField("PlayersEnable").ToString().Trim(new char[] { '"' }) == "true" && e.data.GetField("ViewersEnable").ToString().Trim(new char[] { '"' }) == "true")
            {
                // Both are enabled: the waiting panels are reversed and checktime is cleared, so
                // polling stops here.
                if (GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play coming"))
                {
                    GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().Play("reverse coming");
                }
                if (GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play start time"))
                {
                    GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().Play("reverse start time");
                }
                print("game start");
                checktime = false;
            }
            // checktime is set only inside the branches above, so a payload matching none of them
            // keeps the previous value.
            if (checktime)
            {
                StartCoroutine(GetTime());
            }
        }
        else if (e.data.GetField("state").ToString().Trim(new char[] { '"' }) == "false")
        {
            // A rejected time check sends the player back to the login scene.
            StartCoroutine(playLogout());
        }
    }

    /// <summary>
    /// The realtime wait makes the 60-second poll interval ignore Time.timeScale. The credentials
    /// come from PlayerPrefs, so they must have been saved at login.
    /// </summary>
    IEnumerator GetTime()
    {
        yield return new WaitForSecondsRealtime(60);
        SIC.Emit("TimePlayer", JsonCheckTimePlayer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
    }

    /// <summary>
    /// Loads the menu and waits 0.5 s, because LoadScene completes on a later frame. It then fills
    /// the info box using the saved username as a number 1–8 into the player arrays. The first
    /// TimePlayer request goes last, so its reply finds a loaded menu.
    /// </summary>
    IEnumerator PlayAnimMenu()
    {
        GameObject.Find("Canvas/Login").GetComponent<Animator>().Play("login");
        SceneManager.LoadScene("menu");
        yield return new WaitForSeconds(0.5f);
        // From here on, the match handlers accept events.
        PlayerLogin = true;
        GameObject.Find("Canvas/Menu").GetComponent<Animator>().Play("play menu");
        GameObject.Find("Canvas/Menu/info/name").GetComponent<Text>().text = PlayersName[int.Parse(PlayerPrefs.GetString("username")) -1];
        GameObject.Find("Canvas/Menu/info/pic/Image").GetComponent<Image>().sprite = PlayersPic[int.Parse(PlayerPrefs.GetString("username")) - 1];
        GameObject.Find("Canvas/Menu/info/country").GetComponent<Text>().text = PlayersCountry[int.Parse(PlayerPrefs.GetString("username")) - 1];
        GameObject.Find("Canvas/Menu/info/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[int.Parse(PlayerPrefs.GetString("username")) - 1];
        // Pictures download in the background. Until they finish, PlayersPic keeps its earlier
        // sprites and waitclick stays false.
        StartCoroutine(downloadImg());
        GameObject.Find("Canvas/Menu/withe up").GetComponent<Animator>().Play("play ItemMenu");
        SIC.Emit("TimePlayer", JsonCheckTimePlayer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
    }

    /// <summary>
    /// Menu navigation: 1 opens settings, 3 the player list, 4 the bracket; other values only play
    /// the click. Each switch needs waitclick, then blocks further switches for 1.5 s.
    /// </summary>
    public void MenuB(int n)
    {
        playButtonSound();
        if (n == 1 && waitclick)
        {
            StartCoroutine(SettingShow());
            StartCoroutine(MenuHide());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 3 && waitclick)
        {
            StartCoroutine(MenuHide());
            StartCoroutine(The8Show());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 4 && waitclick)
        {
            StartCoroutine(MenuHide());
            StartCoroutine(RaceShow());
            StartCoroutine(Checkwaitclick());
        }
    }
    /// <summary>
    /// Restores the menu's scale and disables the startgame target; StartVSStart turns the target
    /// back on when a match is ready.
    /// </summary>
    IEnumerator MenuShow()
    {
        GameObject.Find("Canvas/Menu").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GameObject.Find("Canvas/Menu/startgame").GetComponent<Image>().raycastTarget = false;
        GameObject.Find("Canvas/Menu").GetComponent<Animator>().Play("play menu");
        yield return new WaitForSeconds(0.01f);
    }
    /// <summary>
    /// Besides hiding the menu, reverses the coming or countdown panel and clears TimeToStartMatch.
    /// This lets the TimePlayer reply on return to the menu start the countdown again. The scale
    /// goes to zero after the 0.5 s reverse animation.
    /// </summary>
    IEnumerator MenuHide()
    {
        checktime = false;
        if (GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play coming"))
        {
            GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().Play("reverse speed coming");
        }
        if (GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play start time"))
        {
            GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().Play("reverse speed start time");
        }
        TimeToStartMatch = 0;
        GameObject.Find("Canvas/Menu").GetComponent<Animator>().Play("reverse speed menu");
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Canvas/Menu").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Navigation from the settings panel: 2 returns to the menu with a fresh TimePlayer poll, 3
    /// opens the player list, 4 the bracket.
    /// </summary>
    public void SettingB(int n)
    {
        playButtonSound();
        if (n == 2 && waitclick)
        {
            StartCoroutine(SettingHide());
            SIC.Emit("TimePlayer", JsonCheckTimePlayer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
            StartCoroutine(MenuShow());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 3 && waitclick)
        {
            StartCoroutine(SettingHide());
            StartCoroutine(The8Show());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 4 && waitclick)
        {
            StartCoroutine(SettingHide());
            StartCoroutine(RaceShow());
            StartCoroutine(Checkwaitclick());
        }
    }
    /// <summary>
    /// Toggles one setting per call: 1 sound effects, 2 music, 3 vibration. Each flips the field,
    /// the PlayerPrefs key (1 off, 0 on) and the switch animation, and music also starts or stops
    /// MusicSound at once. 4 opens the about panel and 5 logs out.
    /// </summary>
    public void ItemSettingB(int n)
    {
        playButtonSound();
        if (n == 1)
        {
            if (SoundEffect)
            {
                GameObject.Find("Canvas/setting/option/sound effect/B").GetComponent<Animator>().Play("reverse Button");
                PlayerPrefs.SetInt("SoundEffect", 1);
                SoundEffect = false;
            }
            else
            {
                GameObject.Find("Canvas/setting/option/sound effect/B").GetComponent<Animator>().Play("play Button");
                PlayerPrefs.SetInt("SoundEffect", 0);
                SoundEffect = true;
            }
        }
        else if (n == 2)
        {
            if (Music)
            {
                GameObject.Find("Canvas/setting/option/muzic/B").GetComponent<Animator>().Play("reverse Button");
                PlayerPrefs.SetInt("Music", 1);
                Music = false;
                MusicSound.Stop();
            }
            else
            {
                GameObject.Find("Canvas/setting/option/muzic/B").GetComponent<Animator>().Play("play Button");
                PlayerPrefs.SetInt("Music", 0);
                Music = true;
                MusicSound.Play();
            }
        }
        else if (n == 3)
        {
            if (vibration)
            {
                GameObject.Find("Canvas/setting/option/vibration/B").GetComponent<Animator>().Play("reverse Button");
                PlayerPrefs.SetInt("vibration", 1);
                vibration = false;
            }
            else
            {
                GameObject.Find("Canvas/setting/option/vibration/B").GetComponent<Animator>().Play("play Button");
                PlayerPrefs.SetInt("vibration", 0);
                vibration = true;
            }
        }
        else if (n == 4)
        {
            GameObject.Find("Canvas/about").GetComponent<Animator>().Play("play about");
        }
        else if (n == 5)
        {
            logout();
        }
    }

    /// <summary>
    /// Asks the server to log out; the scene changes only when the server answers with
    /// LogoutPlayer.
    /// </summary>
    void logout()
    {
        playButtonSound();
        SIC.Emit("setLogoutPlayer", JsonsetLogoutPlayer(PlayerPrefs.GetString("username")));
    }
    public JSONObject JsonsetLogoutPlayer(string user)
    {
        JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
        obj.AddField("user", user);
        return obj;
    }
    void LogoutPlayer(SocketIOEvent e)
    {
        StartCoroutine(playLogout());
    }
    /// <summary>
    /// Clears PlayerLogin before the scene change so in-flight match events are ignored. It replays
    /// the login panel once the login scene has loaded.
    /// </summary>
    IEnumerator playLogout()
    {
        PlayerLogin = false;
        SceneManager.LoadScene("login");
        yield return new WaitForSeconds(0.5f);
        StartCoroutine(PlayLoginAnim());
    }
    public void OkB()
    {
        playButtonSound();
        GameObject.Find("Canvas/about").GetComponent<Animator>().Play("reverse about");
    }

    /// <summary>
    /// Switches start in the on pose. After a 0.1 s wait, the ones whose setting is off animate to
    /// off, so the panel matches the saved preferences.
    /// </summary>
    IEnumerator SettingShow()
    {
        GameObject.Find("Canvas/setting").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GameObject.Find("Canvas/setting").GetComponent<Animator>().Play("play setting");
        yield return new WaitForSeconds(0.1f);
        if (!SoundEffect)
        {
            GameObject.Find("Canvas/setting/option/sound effect/B").GetComponent<Animator>().Play("reverse Button");
        }
        if (!Music)
        {
            GameObject.Find("Canvas/setting/option/muzic/B").GetComponent<Animator>().Play("reverse Button");
        }
        if (!vibration)
        {
            GameObject.Find("Canvas/setting/option/vibration/B").GetComponent<Animator>().Play("reverse Button");
        }
    }
    /// <summary>
    /// Hides at once: the scale goes to zero in the same frame that the close animation starts.
    /// </summary>
    IEnumerator SettingHide()
    {
        GameObject.Find("Canvas/setting").GetComponent<Animator>().Play("setting");
        GameObject.Find("Canvas/setting").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        yield return new WaitForSeconds(0.01f);
    }

    /// <summary>
    /// Navigation from the player list: 2 returns to the menu with a TimePlayer poll, 1 opens
    /// settings, 4 the bracket.
    /// </summary>
    public void The8B(int n)
    {
        playButtonSound();
        if (n == 2 && waitclick)
        {
            StartCoroutine(The8Hide());
            SIC.Emit("TimePlayer", JsonCheckTimePlayer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
            StartCoroutine(MenuShow());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 1 && waitclick)
        {
            StartCoroutine(SettingShow());
            StartCoroutine(The8Hide());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 4 && waitclick)
        {
            StartCoroutine(The8Hide());
            StartCoroutine(RaceShow());
            StartCoroutine(Checkwaitclick());
        }
    }
    /// <summary>
    /// Fills the eight player cards from the arrays, where card i shows slot i - 1. Each card's
    /// animation starts 0.1 s after the previous one, about 1.1 s in all with the first 0.3 s wait.
    /// </summary>
    IEnumerator The8Show()
    {
        GameObject.Find("Canvas/the8").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.3f);
        for (int i = 1; i <= 8; i++)
        {
            GameObject.Find("Canvas/the8/players/info (" + i + ")/name").GetComponent<Text>().text = PlayersName[i-1];
            GameObject.Find("Canvas/the8/players/info (" + i + ")/country").GetComponent<Text>().text = PlayersCountry[i - 1];
            GameObject.Find("Canvas/the8/players/info (" + i + ")/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[i - 1];
            GameObject.Find("Canvas/the8/players/info (" + i + ")").GetComponent<Animator>().Play("play the8");
            GameObject.Find("Canvas/the8/players/info (" + i + ")/pic/pic").GetComponent<Image>().sprite = PlayersPic[i - 1];
            yield return new WaitForSeconds(0.1f);
        }
    }
    /// <summary>
    /// All eight cards reverse together, and the panel is scaled to zero after 0.4 s.
    /// </summary>
    IEnumerator The8Hide()
    {
        for (int i = 1; i <= 8; i++)
        {
            GameObject.Find("Canvas/the8/players/info (" + i + ")").GetComponent<Animator>().Play("the8");
        }
        yield return new WaitForSeconds(0.4f);
        GameObject.Find("Canvas/the8").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Navigation from the bracket: 2 returns to the menu with a TimePlayer poll, 1 opens settings,
    /// 3 the player list.
    /// </summary>
    public void RaceB(int n)
    {
        playButtonSound();
        if (n == 2 && waitclick)
        {
            StartCoroutine(RaceHide());
            SIC.Emit("TimePlayer", JsonCheckTimePlayer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
            StartCoroutine(MenuShow());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 1 && waitclick)
        {
            StartCoroutine(SettingShow());
            StartCoroutine(RaceHide());
            StartCoroutine(Checkwaitclick());
        }
        else if (n == 3 && waitclick)
        {
            StartCoroutine(RaceHide());
            StartCoroutine(The8Show());
            StartCoroutine(Checkwaitclick());
        }
    }

    /// <summary>
    /// Refreshes LastMatch and the seven match results without touching any panel; the next
    /// RaceShow uses the new values.
    /// </summary>
    void CheckInfoRace(SocketIOEvent e)
    {
        LastMatch = int.Parse(e.data.GetField("nm").ToString().Trim(new char[] { '"' }));
        for (int i = 0; i < 7; i++)
        {
            SP1N[i] = int.Parse(e.data.GetField("SP1N" + (i + 1)).ToString().Trim(new char[] { '"' }));
            SP2N[i] = int.Parse(e.data.GetField("SP2N" + (i + 1)).ToString().Trim(new char[] { '"' }));
            WIN[i] = int.Parse(e.data.GetField("WIN" + (i + 1)).ToString().Trim(new char[] { '"' }));
        }
    }

    /// <summary>
    /// Draws the first round while LastMatch is 4 or less, otherwise the second. In the first
    /// round, match k seats players 2k - 1 and 2k with scores SP1N[k-1] and SP2N[k-1]. Its score
    /// box is coloured by which of those two players WIN[k-1] names.
    /// </summary>
    IEnumerator RaceShow()
    {
        if (LastMatch <= 4)
        {
            GameObject.Find("Canvas/race 8").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 1/name").GetComponent<Text>().text = PlayersName[0];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 1/country").GetComponent<Text>().text = PlayersCountry[0];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 1/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[0];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 1/pic/pic").GetComponent<Image>().sprite = PlayersPic[0];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/score/score1").GetComponent<Text>().text = SP1N[0] + "";

            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 2/name").GetComponent<Text>().text = PlayersName[1];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 2/country").GetComponent<Text>().text = PlayersCountry[1];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 2/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[1];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/player 2/pic/pic").GetComponent<Image>().sprite = PlayersPic[1];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/score/score2").GetComponent<Text>().text = SP2N[0] + "";
            // Match 1 compares WIN[0] with player numbers 1 and 2; the next three matches use 3/4,
            // 5/6 and 7/8.
            if (WIN[0] == 1)
            {
                GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/score").GetComponent<Image>().sprite = Win1Sprite;
            }
            else if (WIN[0] == 2)
            {
                GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/score").GetComponent<Image>().sprite = Win2Sprite;
            }
            else
            {
                GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)/score").GetComponent<Image>().sprite = WinSprite;
            }

            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 1/name").GetComponent<Text>().text = PlayersName[2];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 1/country").GetComponent<Text>().text = PlayersCountry[2];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 1/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[2];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 1/pic/pic").GetComponent<Image>().sprite = PlayersPic[2];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/score/score1").GetComponent<Text>().text = SP1N[1] + "";

            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 2/name").GetComponent<Text>().text = PlayersName[3];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 2/country").GetComponent<Text>().text = PlayersCountry[3];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 2/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[3];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/player 2/pic/pic").GetComponent<Image>().sprite = PlayersPic[3];
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/score/score2").GetComponent<Text>().text = SP2N[1] + "";
            if (WIN[1] == 3)
            {
                GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/score").GetComponent<Image>().sprite = Win1Sprite;
            }
            else if (WIN[1] == 4)
            {
                GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/score").GetComponent<Image>().sprite = Win2Sprite;
            }
            else
            {
                GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/score").GetComponent<Image>().sprite = WinSprite;
            }
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 1/name").GetComponent<Text>().text = PlayersName[4];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 1/country").GetComponent<Text>().text = PlayersCountry[4];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 1/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[4];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 1/pic/pic").GetComponent<Image>().sprite = PlayersPic[4];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/score/score1").GetComponent<Text>().text = SP1N[2] + "";

            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 2/name").GetComponent<Text>().text = PlayersName[5];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 2/country").GetComponent<Text>().text = PlayersCountry[5];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 2/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[5];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/player 2/pic/pic").GetComponent<Image>().sprite = PlayersPic[5];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/score/score2").GetComponent<Text>().text = SP2N[2] + "";
            if (WIN[2] == 5)
            {
                GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/score").GetComponent<Image>().sprite = Win1Sprite;
            }
            else if (WIN[2] == 6)
            {
                GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/score").GetComponent<Image>().sprite = Win2Sprite;
            }
            else
            {
                GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)/score").GetComponent<Image>().sprite = WinSprite;
            }

            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 1/name").GetComponent<Text>().text = PlayersName[6];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 1/country").GetComponent<Text>().text = PlayersCountry[6];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 1/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[6];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 1/pic/pic").GetComponent<Image>().sprite = PlayersPic[6];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/score/score1").GetComponent<Text>().text = SP1N[3] + "";

            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 2/name").GetComponent<Text>().text = PlayersName[7];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 2/country").GetComponent<Text>().text = PlayersCountry[7];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 2/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[7];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/player 2/pic/pic").GetComponent<Image>().sprite = PlayersPic[7];
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/score/score2").GetComponent<Text>().text = SP2N[3] + "";
            if (WIN[3] == 7)
            {
                GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/score").GetComponent<Image>().sprite = Win1Sprite;
            }
            else if (WIN[3] == 8)
            {
                GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/score").GetComponent<Image>().sprite = Win2Sprite;
            }
            else
            {
                GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)/score").GetComponent<Image>().sprite = WinSprite;
            }


            // The m marker animates first, then all four match rows after 0.5 s.
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/m").GetComponent<Animator>().Play("play m");
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)").GetComponent<Animator>().Play("play race");
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)").GetComponent<Animator>().Play("play race");
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)").GetComponent<Animator>().Play("play race");
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)").GetComponent<Animator>().Play("play race");
        }
        else
        {
            // Second round: match 5 seats players WIN[0] and WIN[1], match 6 seats WIN[2] and
            // WIN[3]. For example, WIN = {2, 3, 5, 8, 3, …} puts players 2 and 3 in match 5 and
            // gives it Win2Sprite, since WIN[4] equals WIN[1].
            GameObject.Find("Canvas/race 4").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
         

            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 1/name").GetComponent<Text>().text = PlayersName[WIN[0]-1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 1/country").GetComponent<Text>().text = PlayersCountry[WIN[0]-1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 1/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[WIN[0]-1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 1/pic/pic").GetComponent<Image>().sprite = PlayersPic[WIN[0] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/score/score1").GetComponent<Text>().text = SP1N[4] + "";

            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 2/name").GetComponent<Text>().text = PlayersName[WIN[1] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 2/country").GetComponent<Text>().text = PlayersCountry[WIN[1] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 2/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[WIN[1] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/player 2/pic/pic").GetComponent<Image>().sprite = PlayersPic[WIN[1] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/score/score2").GetComponent<Text>().text = SP2N[4] + "";
            // Match 5's winner is read from WIN[4], and match 6's from WIN[5] below.
            if (WIN[4] == WIN[0])
            {
                GameObject.Find("Canvas/race 4/matchs/match 5/match 5/score").GetComponent<Image>().sprite = Win1Sprite;
            }
            else if (WIN[4] == WIN[1])
            {
                GameObject.Find("Canvas/race 4/matchs/match 5/match 5/score").GetComponent<Image>().sprite = Win2Sprite;
            }
            else
            {
                GameObject.Find("Canvas/race 4/matchs/match 5/match 5/score").GetComponent<Image>().sprite = WinSprite;
            }

            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 1/name").GetComponent<Text>().text = PlayersName[WIN[2] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 1/country").GetComponent<Text>().text = PlayersCountry[WIN[2] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 1/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[WIN[2] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 1/pic/pic").GetComponent<Image>().sprite = PlayersPic[WIN[2] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/score/score1").GetComponent<Text>().text = SP1N[5] + "";

            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 2/name").GetComponent<Text>().text = PlayersName[WIN[3] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 2/country").GetComponent<Text>().text = PlayersCountry[WIN[3] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 2/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[WIN[3] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/player 2/pic/pic").GetComponent<Image>().sprite = PlayersPic[WIN[3] - 1];
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6/score/score2").GetComponent<Text>().text = SP2N[5] + "";
            if (WIN[5] == WIN[2])
            {
                GameObject.Find("Canvas/race 4/matchs/match 6/match 6/score").GetComponent<Image>().sprite = Win1Sprite;
            }
            else if (WIN[5] == WIN[3])
            {
                GameObject.Find("Canvas/race 4/matchs/match 6/match 6/score").GetComponent<Image>().sprite = Win2Sprite;
            }
            else
            {
                GameObject.Find("Canvas/race 4/matchs/match 6/match 6/score").GetComponent<Image>().sprite = WinSprite;
            }

            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/m").GetComponent<Animator>().Play("play m");
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5").GetComponent<Animator>().Play("play race");
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6").GetComponent<Animator>().Play("play race");
        }
    }

    /// <summary>
    /// Chooses the panel with the same LastMatch test as RaceShow, reverses its animations in two
    /// 0.2 s steps, then scales it to zero.
    /// </summary>
    IEnumerator RaceHide()
    {
        if (LastMatch <= 4)
        {


            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)/m").GetComponent<Animator>().Play("reverse speed m");
            yield return new WaitForSeconds(0.2f);
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (1)").GetComponent<Animator>().Play("reverse speed race");
            GameObject.Find("Canvas/race 8/matchs/match 1-2/match (2)").GetComponent<Animator>().Play("reverse speed race");
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (3)").GetComponent<Animator>().Play("reverse speed race");
            GameObject.Find("Canvas/race 8/matchs/match 3-4/match (4)").GetComponent<Animator>().Play("reverse speed race");
            yield return new WaitForSeconds(0.2f);
            GameObject.Find("Canvas/race 8").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        }
        else
        {
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5/m").GetComponent<Animator>().Play("reverse speed m");
            yield return new WaitForSeconds(0.2f);
            GameObject.Find("Canvas/race 4/matchs/match 5/match 5").GetComponent<Animator>().Play("reverse speed race");
            GameObject.Find("Canvas/race 4/matchs/match 6/match 6").GetComponent<Animator>().Play("reverse speed race");
            yield return new WaitForSeconds(0.2f);
            GameObject.Find("Canvas/race 4").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        }
    }
    /// <summary>
    /// Shows a countdown to the minute count summindate, recomputed every second from the UTC
    /// clock. One minute is taken off the remainder because the seconds field counts down
    /// separately. Example: 1500 minutes left gives 1499, which splits into dd = 1, hd = 0, md =
    /// 59, with sd = 59 minus the current second.
    /// </summary>
    IEnumerator SetTimeStart(double summindate)
    {
        // A visible coming panel is reversed first so the two panels do not overlap.
        if (GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play coming"))
        {
            GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().Play("reverse coming");
            yield return new WaitForSeconds(0.3f);
        }
        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().Play("play start time");
        // On the first pass, summindatanow is still the value CheckTimePlayer set just before
        // starting this coroutine.
        while (summindate - summindatanow > 0)
        {
            summindatanow = 0;
            summindatanow = System.DateTime.UtcNow.Ticks / System.TimeSpan.TicksPerMinute;
            float mindates = (float)(summindate - summindatanow);
            mindates = mindates - 1;
            // Whole 365-day and 30-day spans are removed before days and are not displayed. A
            // 40-day wait therefore shows dd = 10.
            yd = Mathf.Floor(mindates / 365f/24f/60f);
            mindates = mindates - (yd * 365 * 24 * 60);
            mod = Mathf.Floor(mindates / 30f/24f/60f);
            mindates = mindates - (mod * 30 * 24 * 60);
            dd = Mathf.Floor(mindates / 24/60);
            mindates = mindates - (dd * 24* 60);
            hd = Mathf.Floor(mindates / 60);
            mindates = mindates - (hd * 60);
            md = mindates;
            if (md < 0)
            {
                md = 0;
            }
            // sd follows the wall clock's seconds from 59 down to 0, independent of the minute
            // arithmetic.
            sd = 59 - System.DateTime.Now.Second;

            GameObject.Find("Canvas/Menu/Time Start/day/day/day").GetComponent<Text>().text = dd + "";
            GameObject.Find("Canvas/Menu/Time Start/hour/hour/hour").GetComponent<Text>().text = hd + "";
            GameObject.Find("Canvas/Menu/Time Start/minute/minute/minute").GetComponent<Text>().text = md + "";
            GameObject.Find("Canvas/Menu/Time Start/second/second/second").GetComponent<Text>().text = sd + "";
            // In the last minute, the loop ends as soon as the second reaches zero instead of
            // waiting for the minute count to roll over.
            if (summindate - summindatanow == 1)
            {
                if (sd == 0)
                {
                    break;
                }
            }
            yield return new WaitForSeconds(1);
        }
        // Switches to the coming panel and resumes polling only if the countdown panel is still
        // up; MenuHide may already have reversed it.
        if (GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play start time"))
        {
            GameObject.Find("Canvas/Menu/Time Start").GetComponent<Animator>().Play("reverse start time");
            yield return new WaitForSeconds(0.5f);
            GameObject.Find("Canvas/Menu/coming").GetComponent<Animator>().Play("play coming");
            checktime = true;
            StartCoroutine(GetTime());
        }
    }

    /// <summary>
    /// Ignored while the vs start scene is active, so a repeated event does not restart the match
    /// intro. np1 and np2 become p1 and p2.
    /// </summary>
    void StartVSStart(SocketIOEvent e)
    {
        if (SceneManager.GetActiveScene().name != "vs start")
        {
            p1 = int.Parse(e.data.GetField("np1").ToString().Trim(new char[] { '"' }));
            p2 = int.Parse(e.data.GetField("np2").ToString().Trim(new char[] { '"' }));
            StartCoroutine(StartVSStart());
        }
    }
    /// <summary>
    /// Announces a ready match. On the menu, it checks every 0.5 s until the menu state's
    /// normalizedTime exceeds its length, then enables the start target and ring button. On another
    /// panel, it shows the start-match pop-up. Vibration follows, and after 10 s the vs start
    /// screen opens by itself unless the menu or vs start scene is active.
    /// </summary>
    IEnumerator StartVSStart()
    {
        if (GameObject.Find("Canvas/Menu") != null && GameObject.Find("Canvas/Menu").activeInHierarchy)
        {
            while (true)
            {
                if (GameObject.Find("Canvas/Menu").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("play menu"))
                {
                    if (GameObject.Find("Canvas/Menu").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).length < GameObject.Find("Canvas/Menu").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).normalizedTime)
                    {
                        GameObject.Find("Canvas/Menu/startgame").GetComponent<Image>().raycastTarget = true;
                        GameObject.Find("Canvas/Menu/withe middle/ring").GetComponent<Button>().enabled = true;
                        GameObject.Find("Canvas/Menu").GetComponent<Animator>().Play("play ring");
                        break;
                    }
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
        else if ((GameObject.Find("Canvas/setting") != null && GameObject.Find("Canvas/setting").activeInHierarchy) || (GameObject.Find("Canvas/the8") != null && GameObject.Find("Canvas/the8").activeInHierarchy) || (GameObject.Find("Canvas/race 8") != null && GameObject.Find("Canvas/race 8").activeInHierarchy) || (GameObject.Find("Canvas/race 4") != null && GameObject.Find("Canvas/race 4").activeInHierarchy))
        {
            GameObject.Find("Canvas/pop up").GetComponent<Animator>().Play("play startmatch");
        }
        StartCoroutine(PlayVibrate());
        yield return new WaitForSeconds(10);
        // From the menu the player opens the match through startgame; only other scenes are
        // switched automatically.
        if (SceneManager.GetActiveScene().name != "menu")
        {
            if (SceneManager.GetActiveScene().name != "vs start")
            {
                StartCoroutine(playstartgame());
            }
        }


    }
    /// <summary>
    /// Vibrates once a second for up to 10 seconds. It stops as soon as vs start is active or the
    /// vibration key is off, reading PlayerPrefs directly; ItemSettingB keeps that key in step with
    /// the vibration field.
    /// </summary>
    IEnumerator PlayVibrate()
    {
        for (int i = 0; i < 10; i++)
        {
            if (SceneManager.GetActiveScene().name != "vs start" && PlayerPrefs.GetInt("vibration") == 0)
            {
                Handheld.Vibrate();
            }
            else
            {
                break;
            }
            yield return new WaitForSeconds(1);
        }
    }
    /// <summary>
    /// UI entry point for the start target that StartVSStart enables.
    /// </summary>
    public void startgame()
    {
        StartCoroutine(playstartgame());
    }
    /// <summary>
    /// Loads vs start unless the ingame scene is active, waits for the load, then fills both sides
    /// from p1 and p2. The second ingame check skips the intro animation if the scene changed
    /// during the wait.
    /// </summary>
    IEnumerator playstartgame()
    {
        if (SceneManager.GetActiveScene().name != "ingame")
        {
            SceneManager.LoadScene("vs start");

            yield return new WaitForSeconds(0.5f);
            GameObject.Find("Canvas/vs start").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
            GameObject.Find("Canvas/vs start/matchs/1/1/pic/pic1").GetComponent<Image>().sprite = PlayersPic[p1 - 1];
            GameObject.Find("Canvas/vs start/matchs/1/1/country pic/country1").GetComponent<Image>().sprite = PlayersCountryPic[p1 - 1];
            GameObject.Find("Canvas/vs start/matchs/1/1/name").GetComponent<Text>().text = PlayersName[p1 - 1];
            GameObject.Find("Canvas/vs start/matchs/1/1/country").GetComponent<Text>().text = PlayersCountry[p1 - 1];
            GameObject.Find("Canvas/vs start/matchs/1/1/pic/pic1").GetComponent<Image>().sprite = PlayersPic[p1 - 1];
            GameObject.Find("Canvas/vs start/matchs/2/2/pic/pic2").GetComponent<Image>().sprite = PlayersPic[p2 - 1];
            GameObject.Find("Canvas/vs start/matchs/2/2/country pic/country2").GetComponent<Image>().sprite = PlayersCountryPic[p2 - 1];
            GameObject.Find("Canvas/vs start/matchs/2/2/name").GetComponent<Text>().text = PlayersName[p2 - 1];
            GameObject.Find("Canvas/vs start/matchs/2/2/country").GetComponent<Text>().text = PlayersCountry[p2 - 1];
            GameObject.Find("Canvas/vs start/matchs/2/2/pic/pic2").GetComponent<Image>().sprite = PlayersPic[p2 - 1];
            if (SceneManager.GetActiveScene().name != "ingame")
            {
                GameObject.Find("Canvas/vs start/matchs").GetComponent<Animator>().Play("play vs start");
                GameObject.Find("Canvas/vs start/m").GetComponent<Animator>().Play("play m");
            }
        }
    }

    /// <summary>
    /// nqm and nqg are 1-based: nqm indexes NumberQuestionTitle, and nqg indexes QuestionTypeTitle
    /// and colorType.
    /// </summary>
    void StartLoadingStart(SocketIOEvent e)
    {
        if (PlayerLogin)
        {
            int nqm = int.Parse(e.data.GetField("nqm").ToString().Trim(new char[] { '"' }));
            int nqg = int.Parse(e.data.GetField("nqg").ToString().Trim(new char[] { '"' }));
            StartCoroutine(playLoadingStart(nqm, nqg));
        }
    }
    /// <summary>
    /// Closes whatever is on screen, either the vs start intro or the previous round's end panel,
    /// and loads ingame if needed. It then shows the loading card for 1.4 s, after which the end
    /// and question panels are scaled to zero so the next question starts clean.
    /// </summary>
    IEnumerator playLoadingStart(int nqm, int nqg)
    {
        if (SceneManager.GetActiveScene().name == "vs start" && GameObject.Find("Canvas/vs start").GetComponent<RectTransform>().localScale == new Vector3(1, 1, 1))
        {
            GameObject.Find("Canvas/vs start/matchs").GetComponent<Animator>().Play("reverse speed vs start");
            GameObject.Find("Canvas/vs start/m").GetComponent<Animator>().Play("reverse speed m");
            yield return new WaitForSeconds(0.3f);
        }
        else if (SceneManager.GetActiveScene().name == "ingame" && GameObject.Find("Canvas/in game end").GetComponent<RectTransform>().localScale != new Vector3(0, 0, 0))
        {
            GameObject.Find("Canvas/in game end").GetComponent<Animator>().Play("reverse play in game end");
        }
        if (SceneManager.GetActiveScene().name != "ingame")
        {
            SceneManager.LoadScene("ingame");
            yield return new WaitForSeconds(0.5f);
        }
        GameObject.Find("Canvas/loading in game/loading/ques count").GetComponent<Text>().text = NumberQuestionTitle[nqm - 1];
        GameObject.Find("Canvas/loading in game/loading/ques type").GetComponent<Text>().text = QuestionTypeTitle[nqg - 1];
        GameObject.Find("Canvas/loading in game/loading/back").GetComponent<Image>().color = colorType[nqg - 1];
        print(nqm-1);
        GameObject.Find("Canvas/loading in game").GetComponent<Animator>().Play("play loading in game");
        GameObject.Find("Canvas/loading in game").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(1.4f);
        GameObject.Find("Canvas/in game end").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Stores one question: the text, four answers, the server scores sc1 and sc2 as new baselines,
    /// the correct answer aq and the two player numbers. The server text uses ^ for a double quote,
    /// which is put back here.
    /// </summary>
    void StartInGame(SocketIOEvent e)
    {
        if (PlayerLogin)
        {
            q = e.data.GetField("q").ToString().Trim(new char[] { '"' });
            a1 = e.data.GetField("a1").ToString().Trim(new char[] { '"' });
            a2 = e.data.GetField("a2").ToString().Trim(new char[] { '"' });
            a3 = e.data.GetField("a3").ToString().Trim(new char[] { '"' });
            a4 = e.data.GetField("a4").ToString().Trim(new char[] { '"' });
            q = q.Replace('^', '"');
            a1 = a1.Replace('^', '"');
            a2 = a2.Replace('^', '"');
            a3 = a3.Replace('^', '"');
            a4 = a4.Replace('^', '"');

            sc1b = int.Parse(e.data.GetField("sc1").ToString().Trim(new char[] { '"' }));
            sc2b = int.Parse(e.data.GetField("sc2").ToString().Trim(new char[] { '"' }));

            aq = int.Parse(e.data.GetField("aq").ToString().Trim(new char[] { '"' }));

            p1 = int.Parse(e.data.GetField("np1").ToString().Trim(new char[] { '"' }));
            p2 = int.Parse(e.data.GetField("np2").ToString().Trim(new char[] { '"' }));

            StartCoroutine(playInGame());
        }
    }
    /// <summary>
    /// Resets the four answer buttons, fills in the question and both players, and arms the timer.
    /// The screen is mirrored: UI side p1 shows the server's player 2 (p2, sc2) and side p2 shows
    /// player 1 (p1, sc1). The in-game handlers below keep that crossing.
    /// </summary>
    IEnumerator playInGame()
    {
        if (SceneManager.GetActiveScene().name == "ingame" && GameObject.Find("Canvas/loading in game").GetComponent<RectTransform>().localScale == new Vector3(1, 1, 1))
        {
            GameObject.Find("Canvas/loading in game").GetComponent<Animator>().Play("reverse loading in game");
        }
        else if (SceneManager.GetActiveScene().name == "vs start")
        {
            GameObject.Find("Canvas/vs start/matchs").GetComponent<Animator>().Play("reverse speed vs start");
            GameObject.Find("Canvas/vs start/m").GetComponent<Animator>().Play("reverse speed m");
        }
        if (SceneManager.GetActiveScene().name != "ingame")
        {
            SceneManager.LoadScene("ingame");
            yield return new WaitForSeconds(0.5f);
        }


        GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        GameObject.Find("Canvas/in game/white back/a (1)").GetComponent<Button>().enabled = true;
        GameObject.Find("Canvas/in game/white back/a (1)").GetComponent<Image>().color = ColorAnswerDefault;
        GameObject.Find("Canvas/in game/white back/a (2)").GetComponent<Button>().enabled = true;
        GameObject.Find("Canvas/in game/white back/a (2)").GetComponent<Image>().color = ColorAnswerDefault;
        GameObject.Find("Canvas/in game/white back/a (3)").GetComponent<Button>().enabled = true;
        GameObject.Find("Canvas/in game/white back/a (3)").GetComponent<Image>().color = ColorAnswerDefault;
        GameObject.Find("Canvas/in game/white back/a (4)").GetComponent<Button>().enabled = true;
        GameObject.Find("Canvas/in game/white back/a (4)").GetComponent<Image>().color = ColorAnswerDefault;

        GameObject.Find("Canvas/in game/players/p1/avatar/pic1").GetComponent<Image>().sprite = PlayersPic[p2 - 1];
        GameObject.Find("Canvas/in game/players/p1/name").GetComponent<Text>().text = PlayersName[p2 - 1];
        GameObject.Find("Canvas/in game/players/p2/avatar/pic2").GetComponent<Image>().sprite = PlayersPic[p1 - 1];
        GameObject.Find("Canvas/in game/players/p2/name").GetComponent<Text>().text = PlayersName[p1 - 1];
        // Asterisks in the stored text become spaces on display.
        GameObject.Find("Canvas/in game/ques").GetComponent<Text>().text = q.ToString().Replace('*', ' ');
        GameObject.Find("Canvas/in game/white back/a (1)/answer").GetComponent<Text>().text = a1.ToString().Replace('*', ' ');
        GameObject.Find("Canvas/in game/white back/a (2)/answer").GetComponent<Text>().text = a2.ToString().Replace('*', ' ');
        GameObject.Find("Canvas/in game/white back/a (3)/answer").GetComponent<Text>().text = a3.ToString().Replace('*', ' ');
        GameObject.Find("Canvas/in game/white back/a (4)/answer").GetComponent<Text>().text = a4.ToString().Replace('*', ' ');
        
        // Answers are accepted from here on, before the timer animation starts 7 s later.
        CheckTimer = true;
        GameObject.Find("Canvas/in game/white back/timer/count").GetComponent<Text>().text = "20";

        sc1 = sc1b;
        GameObject.Find("Canvas/in game/players/p2/score count").GetComponent<Text>().text = sc1.ToString();

        sc2 = sc2b;
        GameObject.Find("Canvas/in game/players/p1/score count").GetComponent<Text>().text = sc2.ToString();

        GameObject.Find("Canvas/in game").GetComponent<Animator>().Play("play in game");
        GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);

        // The score ring fills 0.00015 per point, so 2000 points fill 0.3 and about 6667 fill the
        // whole ring.
        GameObject.Find("Canvas/in game/players/p2/score").GetComponent<Image>().fillAmount = sc1b * 0.00015f;
        GameObject.Find("Canvas/in game/players/p1/score").GetComponent<Image>().fillAmount = sc2b * 0.00015f;

        yield return new WaitForSeconds(2);
        GameObject.Find("Canvas/loading in game").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("Canvas/in game end").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        // After the 2 s intro and 5 more seconds, the countdown starts if the panel is still
        // shown, the ingame scene is active and no answer has been given.
        yield return new WaitForSeconds(5);
        if (GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale == new Vector3(1, 1, 1))
        {
            if (SceneManager.GetActiveScene().name == "ingame" && CheckTimer)
            {
                StartCoroutine(StartTimer());
                GameObject.Find("Canvas/in game").GetComponent<Animator>().Play("play timer");
            }
        }
    }

    /// <summary>
    /// Counts the label from 19 down to 0, once per second. It stops early, without updating, as
    /// soon as an answer or CheckAnswer clears CheckTimer. At the end it clears CheckTimer, so no
    /// answer is accepted after the 20 seconds.
    /// </summary>
    IEnumerator StartTimer()
    {
        for (int i = 1; i <= 20; i++)
        {
            if (CheckTimer)
            {
                yield return new WaitForSeconds(1);
                if (CheckTimer)
                {
                    GameObject.Find("Canvas/in game/white back/timer/count").GetComponent<Text>().text = (20 - i) + "";
                }
            }
            else
            {
                break;
            }
            
        }
        CheckTimer = false;
    }

    /// <summary>
    /// Adds s points to sc1 (p = 1) or sc2 (p = 2), one per step of at least 0.01 s, and shows the
    /// running total on the mirrored side. Any other p does nothing.
    /// </summary>
    IEnumerator Counter(int p, int s)
    {
        if (p == 1)
        {
            for (int y = 1; y <= s; y++)
            {
                yield return new WaitForSeconds(0.01f);
                sc1++;
                GameObject.Find("Canvas/in game/players/p2/score count").GetComponent<Text>().text = sc1.ToString();
            }
        }
        if (p == 2)
        {
            for (int y = 1; y <= s; y++)
            {
                yield return new WaitForSeconds(0.01f);
                sc2++;
                GameObject.Find("Canvas/in game/players/p1/score count").GetComponent<Text>().text = sc2.ToString();
            }
        }
    }

    /// <summary>
    /// Grows the matching score ring by 0.00015 per step, the same rate as playInGame's initial
    /// fill, so after s steps the ring matches the new total.
    /// </summary>
    IEnumerator CricleCounter(int p, int s)
    {
        if (p == 1)
        {
            for (int y = 1; y <= s; y++)
            {
                yield return new WaitForSeconds(0.01f);
                GameObject.Find("Canvas/in game/players/p2/score").GetComponent<Image>().fillAmount += 0.00015f;
                
            }
        }
        if (p == 2)
        {
            for (int y = 1; y <= s; y++)
            {
                yield return new WaitForSeconds(0.01f);
                GameObject.Find("Canvas/in game/players/p1/score").GetComponent<Image>().fillAmount += 0.00015f;
            }
        }
    }

    /// <summary>
    /// Accepts one answer per question, and only while CheckTimer is set. It marks the chosen
    /// button and sends setAnswer with its number 1–4, then clears CheckTimer and freezes the
    /// in-game animator. All four buttons stay disabled until playInGame re-enables them.
    /// </summary>
    public void AnswersB(int n)
    {
        if (CheckTimer)
        {
            playButtonSound();
            if (n == 1)
            {
                GameObject.Find("Canvas/in game/white back/a (" + n + ")").GetComponent<Image>().color = ColorAnswerSelect;
                SIC.Emit("setAnswer", JsonAnswer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password"), 1));
                CheckTimer = false;
                // Animator speed 0 freezes the timer animation where it is; playInGameEnd sets the
                // speed back to 1.
                GameObject.Find("Canvas/in game").GetComponent<Animator>().speed = 0;
                GameObject.Find("Canvas/in game/white back/a (1)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (2)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (3)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (4)").GetComponent<Button>().enabled = false;
            }
            else if (n == 2)
            {
                GameObject.Find("Canvas/in game/white back/a (" + n + ")").GetComponent<Image>().color = ColorAnswerSelect;
                SIC.Emit("setAnswer", JsonAnswer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password"), 2));
                CheckTimer = false;
                GameObject.Find("Canvas/in game").GetComponent<Animator>().speed = 0;
                GameObject.Find("Canvas/in game/white back/a (1)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (2)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (3)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (4)").GetComponent<Button>().enabled = false;
            }
            else if (n == 3)
            {
                GameObject.Find("Canvas/in game/white back/a (" + n + ")").GetComponent<Image>().color = ColorAnswerSelect;
                SIC.Emit("setAnswer", JsonAnswer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password"), 3));
                CheckTimer = false;
                GameObject.Find("Canvas/in game").GetComponent<Animator>().speed = 0;
                GameObject.Find("Canvas/in game/white back/a (1)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (2)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (3)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (4)").GetComponent<Button>().enabled = false;
            }
            else if (n == 4)
            {
                GameObject.Find("Canvas/in game/white back/a (" + n + ")").GetComponent<Image>().color = ColorAnswerSelect;
                SIC.Emit("setAnswer", JsonAnswer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password"), 4));
                CheckTimer = false;
                GameObject.Find("Canvas/in game").GetComponent<Animator>().speed = 0;
                GameObject.Find("Canvas/in game/white back/a (1)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (2)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (3)").GetComponent<Button>().enabled = false;
                GameObject.Find("Canvas/in game/white back/a (4)").GetComponent<Button>().enabled = false;
            }
        }
    }

    /// <summary>
    /// Builds {user, pass, a}, with a sent as a number.
    /// </summary>
    public JSONObject JsonAnswer(string user, string pass, int a)
    {
        JSONObject obj = new JSONObject(JSONObject.Type.OBJECT);
        obj.AddField("user", user);
        obj.AddField("pass", pass);
        obj.AddField("a", a);
        return obj;
    }

    /// <summary>
    /// Signals that a player answered without revealing whether the answer was right: that player's
    /// marker shows in the default colour. Because of the mirrored layout, p = 1 goes to UI side
    /// p2.
    /// </summary>
    void SndAnswer(SocketIOEvent e)
    {
        if (SceneManager.GetActiveScene().name == "ingame" && GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale == new Vector3(1, 1, 1))
        {
            if (int.Parse(e.data.GetField("p").ToString().Trim(new char[] { '"' })) == 1)
            {
                answerp1 = int.Parse(e.data.GetField("a").ToString().Trim(new char[] { '"' }));
                GameObject.Find("Canvas/in game/players/p2/answer").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject.Find("Canvas/in game/players/p2/answer/ans2").GetComponent<Image>().color = ColorAnswerDefault;
            }
            else if (int.Parse(e.data.GetField("p").ToString().Trim(new char[] { '"' })) == 2)
            {
                answerp2 = int.Parse(e.data.GetField("a").ToString().Trim(new char[] { '"' }));
                GameObject.Find("Canvas/in game/players/p1/answer").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject.Find("Canvas/in game/players/p1/answer/ans1").GetComponent<Image>().color = ColorAnswerDefault;
            }
        }
    }

    /// <summary>
    /// Reveals the round. Each marker turns green or red by comparing ans1 or ans2 with aq. The
    /// local player's choice is coloured, with the right answer shown green when the choice was
    /// wrong, and each side with a green marker gets its points counted up. The timer and animator
    /// stop before the scene check, so they stop even when nothing is drawn.
    /// </summary>
    void CheckAnswer(SocketIOEvent e)
    {
        CheckTimer = false;
        GameObject.Find("Canvas/in game").GetComponent<Animator>().speed = 0;
        if (SceneManager.GetActiveScene().name == "ingame" && GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale == new Vector3(1, 1, 1))
        {
            answerp1 = int.Parse(e.data.GetField("ans1").ToString().Trim(new char[] { '"' }));
            answerp2 = int.Parse(e.data.GetField("ans2").ToString().Trim(new char[] { '"' }));
            int nqm = int.Parse(e.data.GetField("nqm").ToString().Trim(new char[] { '"' }));
            if (answerp1 == aq)
            {
                GameObject.Find("Canvas/in game/players/p2/answer").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject.Find("Canvas/in game/players/p2/answer/ans2").GetComponent<Image>().color = ColorAnswerGreen;
            }
            else
            {
                GameObject.Find("Canvas/in game/players/p2/answer").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject.Find("Canvas/in game/players/p2/answer/ans2").GetComponent<Image>().color = ColorAnswerRed;
            }

            if (answerp2 == aq)
            {
                GameObject.Find("Canvas/in game/players/p1/answer").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject.Find("Canvas/in game/players/p1/answer/ans1").GetComponent<Image>().color = ColorAnswerGreen;
            }
            else
            {
                GameObject.Find("Canvas/in game/players/p1/answer").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
                GameObject.Find("Canvas/in game/players/p1/answer/ans1").GetComponent<Image>().color = ColorAnswerRed;
            }

            // The local side is found by comparing np1 and np2 with the saved username.
            if (e.data.GetField("np1").ToString().Trim(new char[] { '"' }) == PlayerPrefs.GetString("username"))
            {
                if (answerp1 == aq)
                {
                    GameObject.Find("Canvas/in game/white back/a (" + answerp1 + ")").GetComponent<Image>().color = ColorAnswerGreen;
                }
                else
                {
                    GameObject.Find("Canvas/in game/white back/a (" + answerp1 + ")").GetComponent<Image>().color = ColorAnswerRed;
                    GameObject.Find("Canvas/in game/white back/a (" + aq + ")").GetComponent<Image>().color = ColorAnswerGreen;
                }
            }
            else if (e.data.GetField("np2").ToString().Trim(new char[] { '"' }) == PlayerPrefs.GetString("username"))
            {
                if (answerp2 == aq)
                {
                    GameObject.Find("Canvas/in game/white back/a (" + answerp2 + ")").GetComponent<Image>().color = ColorAnswerGreen;
                }
                else
                {
                    GameObject.Find("Canvas/in game/white back/a (" + answerp2 + ")").GetComponent<Image>().color = ColorAnswerRed;
                    GameObject.Find("Canvas/in game/white back/a (" + aq + ")").GetComponent<Image>().color = ColorAnswerGreen;
                }
            }



            // Scoring reads the marker colour set just above, so it follows the same comparison
            // with aq.
            if (GameObject.Find("Canvas/in game/players/p2/answer/ans2").GetComponent<Image>().color == ColorAnswerGreen)
            {
                // Points come from ScoreQues by question number. Questions 1–5 use entries 0–4 and
                // every later question uses entry 5, so nqm 7 takes ScoreQues[5]. nqm must be at
                // least 1.
                if (nqm <= 5)
                {
                    StartCoroutine(Counter(1, ScoreQues[nqm - 1]));
                    StartCoroutine(CricleCounter(1, ScoreQues[nqm - 1]));
                }
                else
                {
                    StartCoroutine(Counter(1, ScoreQues[5]));
                    StartCoroutine(CricleCounter(1, ScoreQues[5]));
                }
            }

            if (GameObject.Find("Canvas/in game/players/p1/answer/ans1").GetComponent<Image>().color == ColorAnswerGreen)
            {
                if (nqm <= 5)
                {
                    StartCoroutine(Counter(2, ScoreQues[nqm - 1]));
                    StartCoroutine(CricleCounter(2, ScoreQues[nqm - 1]));
                }
                else
                {
                    StartCoroutine(Counter(2, ScoreQues[5]));
                    StartCoroutine(CricleCounter(2, ScoreQues[5]));
                }
            }
        }
    }

    /// <summary>
    /// Accepted only in the ingame scene while the end panel is hidden, so a repeated event does
    /// not replay it. The assignments after StartCoroutine still land before playInGameEnd reads
    /// sc1 and sc2, because it reads them only after its 1.5 s wait.
    /// </summary>
    void StartInGameEnd(SocketIOEvent e)
    {
        if (PlayerLogin)
        {
            if (SceneManager.GetActiveScene().name == "ingame" && GameObject.Find("Canvas/in game end").GetComponent<RectTransform>().localScale == new Vector3(0, 0, 0))
            {
                sc1b = int.Parse(e.data.GetField("sc1").ToString().Trim(new char[] { '"' }));
                sc2b = int.Parse(e.data.GetField("sc2").ToString().Trim(new char[] { '"' }));

                p1 = int.Parse(e.data.GetField("np1").ToString().Trim(new char[] { '"' }));
                p2 = int.Parse(e.data.GetField("np2").ToString().Trim(new char[] { '"' }));
                StartCoroutine(playInGameEnd());
                sc1 = sc1b;
                sc2 = sc2b;
            }
        }
    }
    /// <summary>
    /// Clears the markers and rings, restores the animator speed and reverses the question panel.
    /// After 1.5 s it fills the end panel with the same mirrored layout and shows it. The question
    /// and loading panels are scaled to zero 0.5 s later.
    /// </summary>
    IEnumerator playInGameEnd()
    {
        print("playInGameEnd");
        GameObject.Find("Canvas/in game/players/p1/answer").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("Canvas/in game/players/p2/answer").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("Canvas/in game/players/p1/score").GetComponent<Image>().fillAmount = 0;
        GameObject.Find("Canvas/in game/players/p2/score").GetComponent<Image>().fillAmount = 0;
        GameObject.Find("Canvas/in game").GetComponent<Animator>().speed = 1;
        GameObject.Find("Canvas/in game").GetComponent<Animator>().Play("reverse play in game");
        yield return new WaitForSeconds(1.5f);
        
        GameObject.Find("Canvas/in game end/loading/players/p1/avatar/pic1").GetComponent<Image>().sprite = PlayersPic[p2 - 1];
        GameObject.Find("Canvas/in game end/loading/players/p1/name").GetComponent<Text>().text = PlayersName[p2 - 1];
        GameObject.Find("Canvas/in game end/loading/players/p2/avatar/pic2").GetComponent<Image>().sprite = PlayersPic[p1 - 1];
        GameObject.Find("Canvas/in game end/loading/players/p2/name").GetComponent<Text>().text = PlayersName[p1 - 1];

        GameObject.Find("Canvas/in game end/loading/players/p2/score count").GetComponent<Text>().text = sc1.ToString();
        GameObject.Find("Canvas/in game end/loading/players/p2/score").GetComponent<Image>().fillAmount = sc1 * 0.00015f;
        
        GameObject.Find("Canvas/in game end/loading/players/p1/score count").GetComponent<Text>().text = sc2.ToString();
        GameObject.Find("Canvas/in game end/loading/players/p1/score").GetComponent<Image>().fillAmount = sc2 * 0.00015f;

        GameObject.Find("Canvas/in game end").GetComponent<Animator>().Play("play in game end");
        GameObject.Find("Canvas/in game end").GetComponent<RectTransform>().localScale = new Vector3(1, 1, 1);
        yield return new WaitForSeconds(0.5f);
         GameObject.Find("Canvas/in game").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
        GameObject.Find("Canvas/loading in game").GetComponent<RectTransform>().localScale = new Vector3(0, 0, 0);
    }

    /// <summary>
    /// Writes the final match scores straight into sc1 and sc2 before showing the result screen.
    /// </summary>
    void StartVSEnd(SocketIOEvent e)
    {
        if (PlayerLogin)
        {
            p1 = int.Parse(e.data.GetField("np1").ToString().Trim(new char[] { '"' }));
            p2 = int.Parse(e.data.GetField("np2").ToString().Trim(new char[] { '"' }));

            sc1 = int.Parse(e.data.GetField("sc1").ToString().Trim(new char[] { '"' }));
            sc2 = int.Parse(e.data.GetField("sc2").ToString().Trim(new char[] { '"' }));

            StartCoroutine(playVSEnd());
        }
    }
    /// <summary>
    /// Closes the end panel, loads vs end and fills it unmirrored: side 1 is p1 with sc1, side 2 is
    /// p2 with sc2. The higher score gets the green frame and box and the lower the red; equal
    /// scores keep the scene's defaults.
    /// </summary>
    IEnumerator playVSEnd()
    {
        GameObject.Find("Canvas/in game end").GetComponent<Animator>().Play("reverse play in game end");
        yield return new WaitForSeconds(0.5f);
        SceneManager.LoadScene("vs end");

        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Canvas/vs end/matchs/1/1/pic/pic1").GetComponent<Image>().sprite = PlayersPic[p1 - 1];
        GameObject.Find("Canvas/vs end/matchs/1/1/country pic/country1").GetComponent<Image>().sprite = PlayersCountryPic[p1 - 1];
        GameObject.Find("Canvas/vs end/matchs/1/1/name").GetComponent<Text>().text = PlayersName[p1 - 1];
        GameObject.Find("Canvas/vs end/matchs/1/1/country").GetComponent<Text>().text = PlayersCountry[p1 - 1];
        GameObject.Find("Canvas/vs end/matchs/1/1/score1/Text").GetComponent<Text>().text = sc1 + "";
        GameObject.Find("Canvas/vs end/matchs/1/1/pic/pic1").GetComponent<Image>().sprite = PlayersPic[p1 - 1];

        GameObject.Find("Canvas/vs end/matchs/2/2/pic/pic2").GetComponent<Image>().sprite = PlayersPic[p2 - 1];
        GameObject.Find("Canvas/vs end/matchs/2/2/country pic/country2").GetComponent<Image>().sprite = PlayersCountryPic[p2 - 1];
        GameObject.Find("Canvas/vs end/matchs/2/2/name").GetComponent<Text>().text = PlayersName[p2 - 1];
        GameObject.Find("Canvas/vs end/matchs/2/2/country").GetComponent<Text>().text = PlayersCountry[p2 - 1];
        GameObject.Find("Canvas/vs end/matchs/2/2/score2/Text").GetComponent<Text>().text = sc2 + "";
        GameObject.Find("Canvas/vs end/matchs/2/2/pic/pic2").GetComponent<Image>().sprite = PlayersPic[p2 - 1];

        if (sc1 > sc2)
        {
            GameObject.Find("Canvas/vs end/matchs/1/1/pic").GetComponent<Image>().sprite = picgreen;
            GameObject.Find("Canvas/vs end/matchs/1/1/score1").GetComponent<Image>().sprite = scoregreen;

            GameObject.Find("Canvas/vs end/matchs/2/2/pic").GetComponent<Image>().sprite = picred;
            GameObject.Find("Canvas/vs end/matchs/2/2/score2").GetComponent<Image>().sprite = scorered;
        }
        else if (sc1 < sc2)
        {
            GameObject.Find("Canvas/vs end/matchs/1/1/pic").GetComponent<Image>().sprite = picred;
            GameObject.Find("Canvas/vs end/matchs/1/1/score1").GetComponent<Image>().sprite = scorered;

            GameObject.Find("Canvas/vs end/matchs/2/2/pic").GetComponent<Image>().sprite = picgreen;
            GameObject.Find("Canvas/vs end/matchs/2/2/score2").GetComponent<Image>().sprite = scoregreen;
        }

        GameObject.Find("Canvas/vs end/m").GetComponent<Animator>().Play("play m");
        GameObject.Find("Canvas/vs end").GetComponent<Animator>().Play("play vs end");
    }

    /// <summary>
    /// Acted on only in the menu, vs start or vs end scenes, so an end signal during a question
    /// does not leave the game.
    /// </summary>
    void StartEndGame(SocketIOEvent e)
    {
        if (PlayerLogin)
        {
            if (SceneManager.GetActiveScene().name == "menu" || SceneManager.GetActiveScene().name == "vs start" || SceneManager.GetActiveScene().name == "vs end")
            {
                StartCoroutine(playEndGame());
            }
        }
    }

    /// <summary>
    /// Returns to the menu like PlayAnimMenu but reuses the pictures already downloaded, then
    /// restarts time polling with a TimePlayer request.
    /// </summary>
    IEnumerator playEndGame()
    {
        SceneManager.LoadScene("menu");

        yield return new WaitForSeconds(0.5f);
        GameObject.Find("Canvas/Menu").GetComponent<Animator>().Play("play menu");
        GameObject.Find("Canvas/Menu/withe up").GetComponent<Animator>().Play("play ItemMenu");
        GameObject.Find("Canvas/Menu/info/name").GetComponent<Text>().text = PlayersName[int.Parse(PlayerPrefs.GetString("username")) - 1];
        GameObject.Find("Canvas/Menu/info/pic/Image").GetComponent<Image>().sprite = PlayersPic[int.Parse(PlayerPrefs.GetString("username")) - 1];
        GameObject.Find("Canvas/Menu/info/country").GetComponent<Text>().text = PlayersCountry[int.Parse(PlayerPrefs.GetString("username")) - 1];
        GameObject.Find("Canvas/Menu/info/country pic/country").GetComponent<Image>().sprite = PlayersCountryPic[int.Parse(PlayerPrefs.GetString("username")) - 1];
        SIC.Emit("TimePlayer", JsonCheckTimePlayer(PlayerPrefs.GetString("username"), PlayerPrefs.GetString("password")));
        
    }
    /// <summary>
    /// After c seconds, asks the server for its version, which CHeckUpdatePlayersA answers, and
    /// re-arms the internet and server pop-up flags. Start calls it with 2 s and TryAgainB with 0.5
    /// s.
    /// </summary>
    IEnumerator activechecknet(float c)
    {
        yield return new WaitForSeconds(c);
        SIC.Emit("CHeckUpdatePlayersA");
        if (CheckConnectToServer)
        {
            SIC.Emit("CHeckUpdatePlayersA");
        }
        CheckInternet = true;
        CheckConnectToServer = true;
    }

    /// <summary>
    /// The pop-up button. Without a pending update it closes the pop-up and re-checks after 0.5 s;
    /// with one it opens URLUpdate. NewUpdate does not change between the two tests, so exactly one
    /// branch runs.
    /// </summary>
    public void TryAgainB()
    {
        if (!NewUpdate)
        {
            playButtonSound();
            GameObject.Find("Canvas/pop up").GetComponent<Animator>().Play("reverse internet & server");
            StartCoroutine(activechecknet(0.5f));
        }
        if (NewUpdate)
        {
            playButtonSound();
            Application.OpenURL(URLUpdate);
        }
    }

    public void Exit()
    {
        Application.Quit();
    }
    /// <summary>
    /// Plays the AudioSource on the current scene's Canvas when the SoundEffect key is 0, so the
    /// Canvas of every scene that calls it needs one.
    /// </summary>
    public void playButtonSound()
    {
        if(PlayerPrefs.GetInt("SoundEffect") == 0)
        {
            GameObject.Find("Canvas").GetComponent<AudioSource>().Play();
        }
    }
    /// <summary>
    /// Blocks navigation for 1.5 s, longer than the slowest show or hide above (The8Show takes
    /// about 1.1 s, RaceHide 0.4 s).
    /// </summary>
    IEnumerator Checkwaitclick()
    {
        waitclick = false;
        yield return new WaitForSeconds(1.5f);
        waitclick = true;
    }
    /// <summary>
    /// Fetches the eight profile pictures one after another. LoadImageIntoTexture resizes the 1×1
    /// texture to the image, and the sprite covers the whole texture with a centred pivot. The menu
    /// picture is refreshed only if the menu is still present. Enabling waitclick here is what
    /// first unlocks menu navigation.
    /// </summary>
    IEnumerator downloadImg()
    {
        for (int i = 1; i <= 8; i++)
        { 
        Texture2D texture = new Texture2D(1, 1);
        WWW www = new WWW(PlayersPicAddress[i-1]);
        yield return www;
        www.LoadImageIntoTexture(texture);
        PlayersPic[i - 1] = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        }
        if(GameObject.Find("Canvas/Menu") != null && GameObject.Find("Canvas/Menu").activeInHierarchy)
        GameObject.Find("Canvas/Menu/info/pic/Image").GetComponent<Image>().sprite = PlayersPic[int.Parse(PlayerPrefs.GetString("username")) - 1];
        waitclick = true;
    }

}
