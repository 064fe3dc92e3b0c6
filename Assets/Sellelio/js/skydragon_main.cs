/*
 * Runs a skydiving round in Unity. Start localizes the UI from three-language tables, resets saved
 * data when its version differs from dataver, and sizes the view. gameinit resets all per-jump
 * state before each jump. FixedUpdate drives the jump in two phases: while the background's x
 * scale is at most 8, it grows the background, radar and map camera by a per-step factor to show
 * the fall and drifts the ground with wind; after that it shrinks the ball until the landing is
 * scored. Scoring updates counters in main.data, may set a cooldown end in lastjumpT, awards
 * badges and saves. Start relies on main.data0, which Main assigns.
 */
using System;
using Boo.Lang.Runtime;
[Serializable]
public class skydragon_main : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject bg;
    public UnityEngine.GameObject gnd;
    public UnityEngine.GameObject time;
    public UnityEngine.GameObject speedup;
    public UnityEngine.GameObject hbar;
    public UnityEngine.GameObject landing;
    public UnityEngine.GameObject gate;
    public UnityEngine.GameObject Ttoj;
    public UnityEngine.GameObject ball;
    public UnityEngine.GameObject openpara;
    public UnityEngine.GameObject landinginfo;
    public UnityEngine.GameObject landinginfo2;
    public UnityEngine.GameObject Ttojt;
    public UnityEngine.GameObject rewardbtnt;
    public UnityEngine.GameObject target;
    public UnityEngine.GameObject playnowt;
    public UnityEngine.GameObject gatetxt;
    public UnityEngine.GameObject landingt1;
    public UnityEngine.GameObject landingt2;
    public UnityEngine.GameObject[] badge;
    /// <summary>
    /// Landing messages, indexed first by the landing result l from FixedUpdate (0 perfect, 1
    /// excellent, 2 safe but off target, 3 failed without parachute), then by language column: 0
    /// English, 1 Chinese, 2 Japanese.
    /// </summary>
    public string[][] landinginfotxt0 = new string[][]{
                                                          new string[]{"You made a perfect landing！\nShowing the highest respect to you.", "你完成了一個完美的著陸！\n向您致上崇高的敬意。", "あなたは完璧な着陸をした！\nあなたに最高の敬意を表します."}, 
                                                          new string[]{"You made a excellent landing！\nWish you continue to achieve the perfect landing.", "你完成了一個精準的著陸！\n預祝你繼續朝完美著陸邁進。", "精密な着陸をしました！\nあなたに完璧な着陸を望みます。"}, 
                                                          new string[]{"You made a safe landing！\nBut fail to land at expected spot.\nMission will be suspended.", "你安全著陸了！\n但並未降落在預定地點。\n將暫緩執行任務。", "安全な着陸をしましたが、\n期待される場所に着陸しない、\nミッションは一時的に中断されます。"}, 
                                                          new string[]{"Mission had failed！\nAnd parachute was not open and injured.\nMission will be suspended awhile.", "任務失敗了！\n而且未開傘受傷。\n將暫停執行任務。", "ミッションは失敗しました！\nそして、けがをしていた、\nミッションは一時的に中断されます。"}
                                                      };
    /// <summary>
    /// Holds the chosen language's column of landinginfotxt0; Start fills it and FixedUpdate reads
    /// entry l for the landing message.
    /// </summary>
    public UnityScript.Lang.Array landinginfotxt = new UnityScript.Lang.Array();
    /// <summary>
    /// UI strings, one row per label, with the same three language columns. Start copies the chosen
    /// column into mlanrt, so row order is the index other code uses: 0 is the countdown caption, 1
    /// the begin button, 17 to 19 the landing kinds, 23 and 24 the landing buttons.
    /// </summary>
    public string[][] mlanrtall = new string[][]{
                                                    new string[]{"Next mission will begin in", "距下次任務開始還有", "次のミッション開始の残り時間"}, 
                                                    new string[]{"Begin\nNow", "立即\n開始", "すぐに\n開始"}, 
                                                    new string[]{"Turn left", "往左轉", "左折"}, 
                                                    new string[]{"Turn right", "往右轉", "右折"}, 
                                                    new string[]{"Speed up", "加速", "加速"}, 
                                                    new string[]{"Speed down", "降速", "減速"}, 
                                                    new string[]{"Open parachute", "開傘", "パラシュート 開く"}, 
                                                    new string[]{"Achievement Badge", "成就徽章", "達成バッジ"}, 
                                                    new string[]{"First excellent landing", "首次精準著陸", "最初の精密な着陸"}, 
                                                    new string[]{"First perfect landing", "首次完美著陸", "最初の完璧な着陸"}, 
                                                    new string[]{"Ten excellent landings", "十次精準著陸", "10回の精密な着陸"}, 
                                                    new string[]{"Ten perfect landing", "十次完美著陸", "10回の完璧な着陸"}, 
                                                    new string[]{"100 excellent landings", "百次精準著陸", "100回の精密な着陸"}, 
                                                    new string[]{"100 perfect landings", "百次完美著陸", "100回の完璧な着陸"}, 
                                                    new string[]{"1000 missions completed", "千次任務完成", "1000回のミッションは完了"}, 
                                                    new string[]{"1000 perfect landings", "千次完美著陸", "1000回の完璧な着陸"}, 
                                                    new string[]{"Skydiving times", "跳傘次數", "スカイダイビング回数"}, 
                                                    new string[]{"Perfect Landing", "完美著陸", "完璧な着陸"}, 
                                                    new string[]{"Excellent Landing", "精準著陸", "精密な着陸"}, 
                                                    new string[]{"Safe Landing", "安全著陸", "安全な着陸"}, 
                                                    new string[]{"RECORDS", "跳傘紀錄", "レコード"}, 
                                                    new string[]{"Wind SP", "風 速", "風速"}, 
                                                    new string[]{"Falling SP", "落 速", "落ちるスピード"}, 
                                                    new string[]{"Leave", "離 開", "離れる"}, 
                                                    new string[]{"Continue", "繼 續", "続ける"}
                                                };
    public static UnityScript.Lang.Array mlanrt = new UnityScript.Lang.Array();
    /// <summary>
    /// Pairs of scene object name and text; Start replaces this single empty row before any use.
    /// </summary>
    public static object[][] mlan = new object[][]{new object[]{}};
    /// <summary>
    /// Per-step scale multiplier applied to the background during the fall. gameinit sets it to 1
    /// and FixedUpdate adds g each step, so (maps - 1) * 145000 is the speed shown on fspeed.
    /// </summary>
    public float maps;
    /// <summary>
    /// Ground start position, captured in Start and restored by gameinit; gndp0tmp follows the
    /// ground while it drifts.
    /// </summary>
    public static UnityEngine.Vector3 gndp0;
    public static UnityEngine.Vector3 gndp0tmp;
    public UnityEngine.Material map;
    /// <summary>
    /// Fixed time at which the wind next changes; each change pushes it 6 to 12 seconds further
    /// ahead.
    /// </summary>
    public float windT;
    /// <summary>
    /// Saved data whose ver differs from this value is wiped and replaced by the defaults in
    /// main.data0.
    /// </summary>
    public static int dataver = 20181015;
    /// <summary>
    /// Change to maps per fixed step: positive speeds the fall, zero holds a speed cap, negative
    /// slows it.
    /// </summary>
    public static float g;
    /// <summary>
    /// Parachute state read by FixedUpdate: 0 means not opened; 1 makes g negative in the default
    /// pose; 2 applies the opened speed caps. At landing, 0 becomes -1 to mark a failed jump.
    /// </summary>
    public static int opened;
    /// <summary>
    /// Start time of the fall. gameinit sets -1 to mean not started, and the first falling step
    /// stores Time.fixedTime here.
    /// </summary>
    public static float gtime;
    /// <summary>
    /// Distance fallen, summed from the displayed speed times the fixed step; the altitude shown is
    /// 4500 minus this.
    /// </summary>
    public static float fallH;
    /// <summary>
    /// While this is false, the ground drifts with wind and fmov on each falling step.
    /// </summary>
    public static bool bgout;
    /// <summary>
    /// Set at landing when the result is 2 or 3, meaning a cooldown applies; showcounter uses it to
    /// show the countdown panel.
    /// </summary>
    public static bool counter;
    /// <summary>
    /// This and the following scale fields are reset values captured in Start and restored by
    /// gameinit.
    /// </summary>
    public static float bgscale0;
    public static float radarscale0;
    public static float ballscale0;
    public static float ballr0;
    public static float ctarscale0;
    /// <summary>
    /// Wind components along the ground's x and z, each in the range [-0.01, 0.01).
    /// </summary>
    public static float[] wind = new float[2];
    /// <summary>
    /// Extra ground offset added per falling step; it decays by 2% per step unless the diver pose
    /// is 3.
    /// </summary>
    public static UnityEngine.Vector3 fmov = new UnityEngine.Vector3(0, 0, 0);
    /// <summary>
    /// Names matched by substring at landing: containing both target0 and targetout scores perfect,
    /// and targetout alone scores excellent.
    /// </summary>
    public static string tarhits;
    /// <summary>
    /// Landing images: result l uses tex[l] and tex[l + 4] for l in 0..3, so at least eight entries
    /// are needed.
    /// </summary>
    public UnityEngine.Texture2D[] tex;
    public UnityEngine.AudioSource snd1;
    public static bool snd1ing;
    public UnityEngine.Animator anitor;
    /// <summary>
    /// Ten candidate target positions, all at the same height; gameinit picks one at random for
    /// each jump.
    /// </summary>
    public UnityEngine.Vector3[] targetp = new UnityEngine.Vector3[]{
                                                                        new UnityEngine.Vector3(0.1767f, 0.5599993f, 0.01720002f), 
                                                                        new UnityEngine.Vector3(-0.146f, 0.5599993f, 0.2281f), 
                                                                        new UnityEngine.Vector3(-0.2483f, 0.5599993f, 0.1157f), 
                                                                        new UnityEngine.Vector3(-0.3117f, 0.5599993f, -0.093f), 
                                                                        new UnityEngine.Vector3(-0.0419f, 0.5599993f, -0.3631f), 
                                                                        new UnityEngine.Vector3(0.0062f, 0.5599993f, 0.1453f), 
                                                                        new UnityEngine.Vector3(0.1227f, 0.5599993f, 0.206f), 
                                                                        new UnityEngine.Vector3(0.3125f, 0.5599993f, 0.1487f), 
                                                                        new UnityEngine.Vector3(0.316f, 0.5599993f, -0.158f), 
                                                                        new UnityEngine.Vector3(0.24f, 0.5599993f, -0.3659f)
                                                                    };
    /// <summary>
    /// Localizes the UI, captures the reset sizes, checks the save version, lays out the view and
    /// hooks navigation, pause and reward callbacks into main.
    /// </summary>
    public virtual void Start()
    {
        snd1 = UnityEngine.GameObject.Find("main").GetComponent<UnityEngine.AudioSource>();
        speedup.SetActive(false);
        openpara.SetActive(false);
        ball.SetActive(false);
        // i is the language column: 1 for Chinese, 2 for Japanese, and 0 for any other value of
        // main.lan.
        int i = 0;
        int j = 0;
        if (main.lan == "Chinese")
            {
                i = 1;
            }
        else
            {
                if (main.lan == "Japanese")
                    {
                        i = 2;
                    }
                else
                    {
                        i = 0;
                    }
            }
        // Each table is copied at the same column, so all three tables must keep their languages
        // in the same order.
        j = 0;
        for (; j < mlanrtall.Length; j++)
            {
                mlanrt[j] = mlanrtall[j][i];
            }
        j = 0;
        for (; j < main.mlan0all.Length; j++)
            {
                main.mlan0[j] = main.mlan0all[j][i];
            }
        j = 0;
        for (; j < landinginfotxt0.Length; j++)
            {
                landinginfotxt[j] = landinginfotxt0[j][i];
            }
        // The chained assignment gives both labels the countdown caption from row 0.
        landinginfo2.GetComponent<UnityEngine.UI.Text>().text = Ttojt.GetComponent<UnityEngine.UI.Text>().text = (string)RuntimeServices.Coerce(mlanrt[0], typeof(string));
        rewardbtnt.GetComponent<UnityEngine.UI.Text>().text = playnowt.GetComponent<UnityEngine.UI.Text>().text = (string)RuntimeServices.Coerce(mlanrt[1], typeof(string));
        gatetxt.GetComponent<UnityEngine.UI.Text>().text = (string)RuntimeServices.Coerce(mlanrt[16], typeof(string));
        landingt1.GetComponent<UnityEngine.UI.Text>().text = (string)RuntimeServices.Coerce(mlanrt[23], typeof(string));
        landingt2.GetComponent<UnityEngine.UI.Text>().text = (string)RuntimeServices.Coerce(mlanrt[24], typeof(string));
        // Each row names a scene Text object and its localized string; p0btn3 and p2titile share
        // main.mlan0[5].
        mlan = new object[][]{
            new object[]{"p0btn1", main.mlan0[0]}, 
            new object[]{"p0btn2", main.mlan0[1]}, 
            new object[]{"p0btn3", main.mlan0[5]}, 
            new object[]{"p2titile", main.mlan0[5]}, 
            new object[]{"p2btnt0", mlanrt[2]}, 
            new object[]{"p2btnt1", mlanrt[3]}, 
            new object[]{"p2btnt2", mlanrt[4]}, 
            new object[]{"p2btnt3", mlanrt[5]}, 
            new object[]{"p2btnt4", mlanrt[6]}, 
            new object[]{"badgetitle", mlanrt[7]}, 
            new object[]{"badget", mlanrt[8]}, 
            new object[]{"p1btnttle", mlanrt[17]}, 
            new object[]{"p2btnttle", mlanrt[18]}, 
            new object[]{"p3btnttle", mlanrt[19]}, 
            new object[]{"p1titile", mlanrt[20]}, 
            new object[]{"wstitle", mlanrt[21]}, 
            new object[]{"fstitle", mlanrt[22]}
        };
        // GameObject.Find only returns active objects, so these labels are set before the loop
        // further down deactivates pages 1 and up.
        j = 0;
        for (; j < mlan.Length; j++)
            {
                UnityEngine.GameObject.Find((string)mlan[j][0]).GetComponent<UnityEngine.UI.Text>().text = (string)mlan[j][1];
            }
        // Widens the background: z grows by a factor of 1.42 and x takes the same value, making x
        // and z equal. bgscale0 keeps this as the per-jump reset size.
        float ss = bg.transform.localScale.z * 1.42f;
        UnityEngine.Vector3 s = bg.transform.localScale;
        s.z = ss;
        bg.transform.localScale = s;
        float sss = ss;
        UnityEngine.Vector3 ss_1 = bg.transform.localScale;
        ss_1.x = sss;
        bg.transform.localScale = ss_1;
        bgscale0 = bg.transform.localScale.x;
        ballscale0 = ball.transform.localScale.x;
        gndp0 = gnd.transform.localPosition;
        // The reset values for radar scale and map camera size are 3.5287 times their scene
        // values; gameinit restores these, not the scene values.
        float zf = 3.5287f;
        radarscale0 = UnityEngine.GameObject.Find("radar").transform.localScale.z * zf;
        ctarscale0 = UnityEngine.GameObject.Find("Cameratar").GetComponent<UnityEngine.Camera>().orthographicSize * zf;
        // Loads saved data. If its version differs from dataver, the data is cleared, the default
        // assignment string is written to PlayerPrefs under data, then reloaded and saved, so
        // counters, cooldown and badges restart from the defaults.
        main.getdata();
        if (!RuntimeServices.EqualityOperator(main.data["ver"], dataver))
            {
                main.data.Clear();
                UnityEngine.PlayerPrefs.SetString("data", main.data0);
                main.getdata();
                main.savedata();
            }
        // Shows the counters and earned badges from the loaded data.
        setdata();
        // Sets viewarea's x and z scale to the diagonal of a v by v*aspect rectangle, where aspect
        // is screen width over the height left above the main camera rect's y. Example: v 1 on a
        // 1920 by 1080 screen with rect.y 0 gives aspect 1.78 and a scale of about 2.04.
        float v = UnityEngine.GameObject.Find("viewarea").transform.localScale.x;
        float v_1 = UnityEngine.Mathf.Pow(UnityEngine.Mathf.Pow(v, 2) + UnityEngine.Mathf.Pow(v * UnityEngine.Screen.width / (UnityEngine.Screen.height * (1 - UnityEngine.Camera.main.rect.y)), 2), 0.5f);
        UnityEngine.Vector3 s_1 = UnityEngine.GameObject.Find("viewarea").transform.localScale;
        s_1.z = v_1;
        UnityEngine.GameObject.Find("viewarea").transform.localScale = s_1;
        float v_2 = v_1;
        UnityEngine.Vector3 s_2 = UnityEngine.GameObject.Find("viewarea").transform.localScale;
        s_2.x = v_2;
        UnityEngine.GameObject.Find("viewarea").transform.localScale = s_2;
        // Two cloud copies are created at the origin and parented to the main camera with
        // worldPositionStays false, so their local position stays zero.
        j = 0;
        for (; j < 2; j++)
            {
                UnityEngine.GameObject cloud = UnityEngine.Object.Instantiate(UnityEngine.GameObject.Find("cloud"), new UnityEngine.Vector3(0, 0, 0), UnityEngine.Quaternion.identity);
                cloud.transform.SetParent(UnityEngine.Camera.main.transform, false);
            }
        // The map camera viewport is a square with side 0.28 times main.screenw, in the top-right
        // corner and inset by 0.08 of its side. Example: screenw 1000 gives p 280, placed at x
        // 697.6 and at y equal to screen height minus 302.4.
        float p = 0.28f * main.screenw;
        UnityEngine.GameObject.Find("Cameratar").GetComponent<UnityEngine.Camera>().pixelRect = new UnityEngine.Rect(main.screenw - 1.08f * p, UnityEngine.Screen.height - 1.08f * p, p, p);
        // Hides every page except main.p[0].
        j = 1;
        for (; j < main.p.Length; j++)
            {
                main.p[j].SetActive(false);
            }
        // Navigation code -1 shows the intro; other codes do nothing here.
        main.navfun = (int n) => { if (n == -1) intro(); };
        // Pausing lowers both ambient sounds to 0.1 and shows the quit message; gameinit restores
        // the volume to 1.
        main.pausef = () => {
                          main.aAmb[0].volume = main.aAmb[1].volume = 0.1f;
                          main.msg("quit", (string)RuntimeServices.Coerce(main.mlan0[2], typeof(string)), null, new Boo.Lang.Hash());
                      };
        // A reward moves the cooldown end one second ahead, so showleftT clears the cooldown on a
        // fixed step about a second later.
        UnityEngine.GameObject.Find("main").GetComponent<main>().getreward = (string type, double amount) => { main.data["lastjumpT"] = System.DateTime.Now.AddSeconds(1).ToString(); };
    }
    /// <summary>
    /// Runs every fixed step. It keeps the compass and cooldown display current, then, while
    /// main.gamestart is true and a diver object exists, advances either the fall or the final
    /// approach and scores the landing.
    /// </summary>
    public virtual void FixedUpdate()
    {
        // The compass N turns with the background's y rotation.
        float i24 = bg.transform.localEulerAngles.y;
        UnityEngine.Vector3 s = UnityEngine.GameObject.Find("N").transform.localEulerAngles;
        s.z = i24;
        UnityEngine.GameObject.Find("N").transform.localEulerAngles = s;
        // A non-empty lastjumpT means a cooldown is pending.
        if (!RuntimeServices.EqualityOperator(main.data["lastjumpT"], ""))
            {
                showleftT();
            }
        else
            {
                if (Ttoj.activeSelf)
                    {
                        Ttoj.SetActive(false);
                    }
            }
        if (main.gamestart)
            {
                if (UnityEngine.GameObject.Find("diver"))
                    {
                        // Animator integer s is the diver pose. Poses 3 and 4 select other speed
                        // caps during the fall, and poses 1, 2, 3, 5 and 6 steer during the
                        // approach.
                        int s2 = UnityEngine.GameObject.Find("diver").GetComponent<UnityEngine.Animator>().GetInteger("s");
                        // Ambient sounds start once per jump; gameinit clears snd1ing.
                        if (!snd1ing)
                            {
                                main.aAmb[0].Play();
                                main.aAmb[1].Play();
                                snd1ing = true;
                            }
                        float bgsp = bg.transform.localScale.x;
                        // The fall lasts while the background's x scale is at most 8. Each step
                        // multiplies that scale by maps, so the phase ends once enough growth has
                        // built up.
                        if (!(bgsp > 8))
                            {
                                if (!(gtime >= 0))
                                    {
                                        gtime = UnityEngine.Time.fixedTime;
                                    }
                                time.GetComponent<UnityEngine.UI.Text>().text = (UnityEngine.Time.fixedTime - gtime).ToString("F2");
                                // Picks a new wind once the time passes windT. The speed text is
                                // the magnitude times 100000, rounded, over 10; for example, wind
                                // (0.006, 0.008) has magnitude 0.01, giving 1000 and the text
                                // 100(km/hr).
                                if (!(UnityEngine.Time.fixedTime <= windT))
                                    {
                                        wind[0] = (UnityEngine.Random.value - 0.5f) * 0.02f;
                                        wind[1] = (UnityEngine.Random.value - 0.5f) * 0.02f;
                                        windT = windT + 6 + UnityEngine.Random.value * 6;
                                        UnityEngine.GameObject.Find("wspeed").GetComponent<UnityEngine.UI.Text>().text = (UnityEngine.Mathf.Round(UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Pow(wind[0], 2) + UnityEngine.Mathf.Pow(wind[1], 2)) * 100000) / 10).ToString() + "(km/hr)";
                                    }
                                // The wind arrow angle is minus the compass angle minus
                                // atan2(wind[1], -wind[0]) in degrees. For example, wind (0.01, 0)
                                // gives atan2 of pi, or 180 degrees.
                                float wa = -UnityEngine.GameObject.Find("N").transform.localEulerAngles.z - 180 * UnityEngine.Mathf.Atan2(wind[1], -wind[0]) / UnityEngine.Mathf.PI;
                                UnityEngine.Vector3 s3 = UnityEngine.GameObject.Find("wdir").transform.localEulerAngles;
                                s3.z = wa;
                                UnityEngine.GameObject.Find("wdir").transform.localEulerAngles = s3;
                                float spf = (maps - 1) * 145000;
                                // maps grows by g each step, and the branches below set g and
                                // clamp maps. With fspeed showing (maps - 1) * 145000, the
                                // unopened caps read about 180 for 1.0012413, 100 for 1.0006896
                                // and 120 for 1.0008276.
                                maps = maps + g * UnityEngine.Time.fixedDeltaTime;
                                // Outside pose 3, fmov shrinks by 2% per step and snaps to zero at
                                // 0.001 or less; starting from 0.01 this takes about 114 steps.
                                if (s2 != 3)
                                    {
                                        if (!(fmov.magnitude <= 0.001f))
                                            {
                                                fmov = fmov * 0.98f;
                                            }
                                        else
                                            {
                                                fmov = new UnityEngine.Vector3(0, 0, 0);
                                            }
                                    }
                                // Pose 3 caps near 180 unopened, or near 18 with opened 2;
                                // otherwise it keeps accelerating at 0.0001 per step.
                                if (s2 == 3)
                                    {
                                        speedup.SetActive(true);
                                        if (opened == 0 && !(maps < 1.0012413f))
                                            {
                                                g = 0;
                                                maps = 1.0012413f;
                                            }
                                        else
                                            {
                                                if (opened == 2 && !(maps < 1.0001241f))
                                                    {
                                                        g = 0;
                                                        maps = 1.0001241f;
                                                    }
                                                else
                                                    {
                                                        g = 0.0001f;
                                                    }
                                            }
                                    }
                                else
                                    {
                                        // Pose 4 caps near 100 unopened, or near 10 with opened 2.
                                        if (s2 == 4)
                                            {
                                                speedup.SetActive(false);
                                                if (opened == 0 && !(maps < 1.0006896f))
                                                    {
                                                        g = 0;
                                                        maps = 1.0006896f;
                                                    }
                                                else
                                                    {
                                                        if (opened == 2 && !(maps < 1.000069f))
                                                            {
                                                                g = 0;
                                                                maps = 1.000069f;
                                                            }
                                                        else
                                                            {
                                                                g = 0.0001f;
                                                            }
                                                    }
                                            }
                                        else
                                            {
                                                // Other poses cap near 120 unopened. With opened 1,
                                                // g turns negative so maps falls to at most
                                                // 1.0000827 (about 12), then accelerates again, so
                                                // the speed hovers there. Opened 2 holds that value.
                                                speedup.SetActive(false);
                                                if (opened == 0 && !(maps < 1.0008276f))
                                                    {
                                                        g = 0;
                                                        maps = 1.0008276f;
                                                    }
                                                else
                                                    {
                                                        if (opened == 1 && !(maps <= 1.0000827f))
                                                            {
                                                                g = -0.0002f;
                                                            }
                                                        else
                                                            {
                                                                if (opened == 2 && !(maps < 1.0000827f))
                                                                    {
                                                                        g = 0;
                                                                        maps = 1.0000827f;
                                                                    }
                                                                else
                                                                    {
                                                                        g = 0.0001f;
                                                                    }
                                                            }
                                                    }
                                            }
                                    }
                                float vw = main.screenw, vh = main.screenh;
                                // Background, radar and map camera size all grow by maps each
                                // step, so the views zoom together.
                                bg.transform.localScale = UnityEngine.Vector3.Scale(bg.transform.localScale, new UnityEngine.Vector3(maps, 1, maps));
                                float wr = UnityEngine.GameObject.Find("radar").transform.localScale.z * maps;
                                UnityEngine.Vector3 s4 = UnityEngine.GameObject.Find("radar").transform.localScale;
                                s4.z = wr;
                                UnityEngine.GameObject.Find("radar").transform.localScale = s4;
                                float wrx = wr;
                                UnityEngine.Vector3 s5 = UnityEngine.GameObject.Find("radar").transform.localScale;
                                s5.x = wrx;
                                UnityEngine.GameObject.Find("radar").transform.localScale = s5;
                                UnityEngine.GameObject.Find("Cameratar").GetComponent<UnityEngine.Camera>().orthographicSize = UnityEngine.GameObject.Find("Cameratar").GetComponent<UnityEngine.Camera>().orthographicSize * maps;
                                // After 8.5 seconds, and while g is not negative, the speed text
                                // gets random jitter of up to plus or minus 1.
                                UnityEngine.GameObject.Find("fspeed").GetComponent<UnityEngine.UI.Text>().text = ((maps - 1) * 145000 + (!(UnityEngine.Time.fixedTime - gtime <= 8.5f) && g >= 0 ? ((UnityEngine.Random.value - 0.5f) * 2) : 0)).ToString("F2") + "mph";
                                // fallH grows by speed times step. The hbar top anchor maps 4500
                                // ft to 0.85 and 0 ft to 0.15; for example, 2250 ft gives 0.5.
                                fallH = fallH + (maps - 1) * 145000 * UnityEngine.Time.fixedDeltaTime;
                                i24 = UnityEngine.Mathf.Round(4500 - fallH);
                                float hm = 0.15f + 0.7f * (i24 / 4500);
                                UnityEngine.Vector2 s6 = hbar.GetComponent<UnityEngine.RectTransform>().anchorMax;
                                s6.y = hm;
                                hbar.GetComponent<UnityEngine.RectTransform>().anchorMax = s6;
                                UnityEngine.GameObject.Find("hbartxt").GetComponent<UnityEngine.UI.Text>().text = i24.ToString() + "ft";
                                // The bar turns red at 2000 ft or below and yellow at 3000 or
                                // below. Once red, the yellow branch no longer runs, and green
                                // returns only in gameinit.
                                if (!(i24 > 2000))
                                    {
                                        hbar.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color32(255, 0, 0, 160);
                                    }
                                else
                                    {
                                        if (!(i24 > 3000))
                                            {
                                                hbar.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color32(255, 255, 0, 160);
                                            }
                                    }
                                // Wind drift scales with the altitude fraction, so at 2250 ft the
                                // ground moves by half the wind per step, while fmov is added at
                                // full size.
                                if (!bgout)
                                    {
                                        gnd.transform.localPosition = gnd.transform.localPosition + new UnityEngine.Vector3(wind[0], 0, wind[1]) * (i24 / 4500) + fmov;
                                        gndp0tmp = gnd.transform.localPosition;
                                    }
                            }
                        else
                            {
                                // Final approach: altitude is read from the ball's x scale as (bs
                                // - 0.2) / 0.8 * 200, so 1.0 shows 200 ft and 0.6 shows 100 ft.
                                // The bar uses at least 20 ft and the text at least 0.
                                speedup.SetActive(false);
                                float bs = ball.transform.localScale.x;
                                i24 = UnityEngine.Mathf.Round((bs - 0.2f) / 0.8f * 200);
                                float hm_1 = 0.15f + 0.7f * ((i24 <= 20 ? 20 : i24) / 4500);
                                UnityEngine.Vector2 s7 = hbar.GetComponent<UnityEngine.RectTransform>().anchorMax;
                                s7.y = hm_1;
                                hbar.GetComponent<UnityEngine.RectTransform>().anchorMax = s7;
                                UnityEngine.GameObject.Find("hbartxt").GetComponent<UnityEngine.UI.Text>().text = (i24 < 0 ? 0 : i24).ToString() + "ft";
                                // Above 0.2, the ball shrinks by 0.96 per step when opened is 0 or
                                // less, or by 0.985 otherwise. Starting from 1.0 it reaches 0.2 in
                                // about 40 or 107 steps.
                                if (!(bs <= 0.2f))
                                    {
                                        float bss = ball.transform.localScale.x * (opened <= 0 ? 0.96f : 0.985f);
                                        UnityEngine.Vector3 s8 = ball.transform.localScale;
                                        s8.y = bss;
                                        ball.transform.localScale = s8;
                                        float bssx = bss;
                                        UnityEngine.Vector3 s9 = ball.transform.localScale;
                                        s9.x = bssx;
                                        ball.transform.localScale = s9;
                                        if (UnityEngine.GameObject.Find("diver").activeSelf)
                                            {
                                                // Poses 1 and 5 turn the ball 0.3 degrees one way,
                                                // poses 2 and 6 turn it the other way, and pose 3
                                                // moves it 0.03 along local z.
                                                int s10 = UnityEngine.GameObject.Find("diver").GetComponent<UnityEngine.Animator>().GetInteger("s");
                                                if (s10 == 1 || s10 == 5)
                                                    {
                                                        float ball2 = ball.transform.localEulerAngles.y - 0.3f;
                                                        UnityEngine.Vector3 s11 = ball.transform.localEulerAngles;
                                                        s11.y = ball2;
                                                        ball.transform.localEulerAngles = s11;
                                                    }
                                                else
                                                    {
                                                        if (s10 == 2 || s10 == 6)
                                                            {
                                                                float ball3 = ball.transform.localEulerAngles.y + 0.3f;
                                                                UnityEngine.Vector3 s12 = ball.transform.localEulerAngles;
                                                                s12.y = ball3;
                                                                ball.transform.localEulerAngles = s12;
                                                            }
                                                        else
                                                            {
                                                                if (s10 == 3)
                                                                    {
                                                                        float ball4 = ball.transform.localPosition.z + 0.03f;
                                                                        UnityEngine.Vector3 s13 = ball.transform.localPosition;
                                                                        s13.z = ball4;
                                                                        ball.transform.localPosition = s13;
                                                                    }
                                                            }
                                                    }
                                            }
                                    }
                                else
                                    {
                                        // The landing is scored once, because gend clears
                                        // main.gamestart and later steps skip this block.
                                        main.backbtn.SetActive(false);
                                        gend();
                                        int l = RuntimeServices.UnboxInt32(main.data["lall"]);
                                        main.data["lall"] = l + 1;
                                        landing.SetActive(true);
                                        // An unopened parachute becomes -1, which gives the failed
                                        // result 3.
                                        int es = opened;
                                        if (es == 0)
                                            {
                                                es = -1;
                                            }
                                        opened = es;
                                        if (opened == -1)
                                            {
                                                l = 3;
                                            }
                                        else
                                            {
                                                // Result l is 0 when tarhits has both target0 and
                                                // targetout, 1 for targetout alone, and 2 otherwise
                                                // when opened is above 0.
                                                if ((tarhits.Contains("target0")) && (tarhits.Contains("targetout")))
                                                    {
                                                        l = 0;
                                                    }
                                                else
                                                    {
                                                        if (tarhits.Contains("targetout"))
                                                            {
                                                                l = 1;
                                                            }
                                                        else
                                                            {
                                                                if (opened > 0)
                                                                    {
                                                                        l = 2;
                                                                    }
                                                            }
                                                    }
                                            }
                                        // The reward button stays hidden until showleftT shows it
                                        // for a pending cooldown.
                                        rewardbtnt.transform.parent.gameObject.SetActive(false);
                                        UnityEngine.GameObject.Find("landingtxt").GetComponent<UnityEngine.UI.RawImage>().texture =
                                            tex[l];
                                        UnityEngine.GameObject.Find("landingtxt2").GetComponent<UnityEngine.UI.RawImage>().texture =
                                            tex[l + 4];
                                        landinginfo.GetComponent<UnityEngine.UI.Text>().text = (string)RuntimeServices.Coerce(landinginfotxt[l], typeof(string));
                                        // Only results 0 and 1 enable the landingbtn2 button right
                                        // away; results 2 and 3 set counter so the countdown panel
                                        // can be shown.
                                        UnityEngine.GameObject.Find("landingbtn2").GetComponent<UnityEngine.UI.Button>().interactable = l < 2;
                                        counter = l >= 2;
                                        // Results 0 to 2 add to l1, l2 or l3 (perfect, excellent,
                                        // safe). Result 2 starts a 3 minute cooldown and result 3
                                        // a 5 minute one, stored as local time text that showleftT
                                        // parses back.
                                        if (l != 3)
                                            {
                                                int ll = RuntimeServices.UnboxInt32(main.data["l" + (l + 1)]);
                                                main.data["l" + (l + 1)] = ll + 1;
                                                if (l == 2)
                                                    {
                                                        main.data["lastjumpT"] = System.DateTime.Now.AddMinutes(3).ToString();
                                                    }
                                            }
                                        else
                                            {
                                                main.data["lastjumpT"] = System.DateTime.Now.AddMinutes(5).ToString();
                                            }
                                        // Badges are checked before saving so new ones are stored,
                                        // then setdata refreshes counters and badge colors.
                                        checkbadge();
                                        main.savedata();
                                        setdata();
                                    }
                            }
                    }
            }
    }
    public virtual void Update()
    {
    }
    /// <summary>
    /// Prepares a new jump: hides the landing UI, shows the gate numbered one more than lall, and
    /// restores every per-jump static and scale from the values captured in Start. FixedUpdate
    /// depends on the starting values set here: gtime -1, maps 1, g 0.0001 and opened 0.
    /// </summary>
    public virtual void gameinit()
    {
        landing.SetActive(false);
        openpara.SetActive(false);
        ball.SetActive(false);
        gate.SetActive(true);
        main.aAmb[0].volume = main.aAmb[1].volume = 1;
        int llo = RuntimeServices.UnboxInt32(main.data["lall"]);
        UnityEngine.GameObject.Find("gaten").GetComponent<UnityEngine.UI.Text>().text = (llo + 1).ToString();
        tarhits = "";
        opened = 0;
        gtime = -1;
        maps = 1;
        g = 0.0001f;
        fallH = 0;
        bgout = false;
        snd1ing = false;
        counter = false;
        // The background returns to bgscale0, the widened size set in Start.
        float bgsc = bgscale0;
        UnityEngine.Vector3 s = bg.transform.localScale;
        s.z = bgsc;
        bg.transform.localScale = s;
        float bgscx = bgsc;
        UnityEngine.Vector3 s_1 = bg.transform.localScale;
        s_1.x = bgscx;
        bg.transform.localScale = s_1;
        if (UnityEngine.GameObject.Find("openpara"))
            {
                UnityEngine.GameObject.Find("openpara").SetActive(false);
            }
        float bsc = ballscale0;
        UnityEngine.Vector3 s_2 = ball.transform.localScale;
        s_2.y = bsc;
        ball.transform.localScale = s_2;
        float bscx = bsc;
        UnityEngine.Vector3 s_3 = ball.transform.localScale;
        s_3.x = bscx;
        ball.transform.localScale = s_3;
        float z = 0;
        UnityEngine.Quaternion s_4 = ball.transform.localRotation;
        s_4.z = z;
        ball.transform.localRotation = s_4;
        float zx = z;
        UnityEngine.Quaternion s_5 = ball.transform.localRotation;
        s_5.y = zx;
        ball.transform.localRotation = s_5;
        ball.transform.localPosition = new UnityEngine.Vector3(0, 0, 0);
        // Random.Range with int bounds excludes the upper bound, so the index is 0 to 9.
        target.transform.localPosition = targetp[UnityEngine.Random.Range(0, targetp.Length)];
        float z_1 = 0;
        UnityEngine.Vector3 s_6 = bg.transform.localEulerAngles;
        s_6.y = z_1;
        bg.transform.localEulerAngles = s_6;
        ball.GetComponent<UnityEngine.Animator>().enabled = true;
        // The altitude bar starts green; FixedUpdate switches it to yellow and then red.
        hbar.GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color32(62, 255, 0, 160);
        gnd.transform.localPosition = gndp0;
        // The map camera size and the radar scale return to the reset values, which FixedUpdate
        // multiplied up during the fall.
        UnityEngine.GameObject.Find("Cameratar").GetComponent<UnityEngine.Camera>().orthographicSize = ctarscale0;
        float r = radarscale0;
        UnityEngine.Vector3 s_7 = UnityEngine.GameObject.Find("radar").transform.localScale;
        s_7.z = r;
        UnityEngine.GameObject.Find("radar").transform.localScale = s_7;
        float r_1 = r;
        UnityEngine.Vector3 s_8 = UnityEngine.GameObject.Find("radar").transform.localScale;
        s_8.z = r_1;
        UnityEngine.GameObject.Find("radar").transform.localScale = s_8;
        float r_2 = r_1;
        UnityEngine.Vector3 s_9 = UnityEngine.GameObject.Find("radar").transform.localScale;
        s_9.x = r_2;
        UnityEngine.GameObject.Find("radar").transform.localScale = s_9;
    }
    /// <summary>
    /// Shows the ball that the approach phase shrinks and steers.
    /// </summary>
    public virtual void diverin()
    {
        ball.SetActive(true);
    }
    /// <summary>
    /// Ends the jump: stops the sounds and clears main.gamestart, which stops FixedUpdate's jump
    /// logic.
    /// </summary>
    public virtual void gend()
    {
        gate.SetActive(false);
        snd1.Stop();
        main.aAmb[0].Stop();
        main.aAmb[1].Stop();
        main.gamestart = false;
    }
    /// <summary>
    /// Writes l1, l2 and l3 into p1btnt to p3btnt, activating main.p[1] around the loop because
    /// GameObject.Find skips inactive objects. Each digit of the badge string then indexes badge
    /// and makes that badge opaque white; checkbadge adds digits 0 to 7, so badge needs eight
    /// entries.
    /// </summary>
    public virtual void setdata()
    {
        main.p[1].SetActive(true);
        int ii;
        ii = 1;
        for (; ii <= 3; ii++)
            {
                UnityEngine.GameObject.Find("p" + ii + "btnt").GetComponent<UnityEngine.UI.Text>().text = main.data["l" + ii].ToString();
            }
        main.p[1].SetActive(false);
        ii = 0;
        for (; ii < (main.data["badge"] as string).Length; ii++)
            {
                int bad = (int)char.GetNumericValue((main.data["badge"] as string)[ii]);
                badge[bad].GetComponent<UnityEngine.UI.Image>().color = new UnityEngine.Color32(255, 255, 255, 255);
            }
    }
    /// <summary>
    /// Starts the gate animation, shows the back button and hides the countdown panel.
    /// </summary>
    public virtual void intro()
    {
        anitor.SetFloat("gatespd", 1);
        main.backbtn.SetActive(true);
        landinginfo2.SetActive(false);
    }
    public virtual void openstart()
    {
        // Shows the openpara object, which gameinit hides again.
        openpara.SetActive(true);
    }
    /// <summary>
    /// Compares the stored cooldown end with the current time on each fixed step while lastjumpT is
    /// set.
    /// </summary>
    public virtual void showleftT()
    {
        System.TimeSpan lefttime = System.DateTime.Parse((string)RuntimeServices.Coerce(main.data["lastjumpT"], typeof(string))).Subtract(System.DateTime.Now);
        // Once expired, the gate animation resumes, or on the landing screen the countdown hides
        // and landingbtn2 is enabled. Clearing lastjumpT then stops FixedUpdate from calling this.
        if (lefttime <= System.TimeSpan.Zero)
            {
                if (gate.activeSelf)
                    {
                        anitor.SetFloat("gatespd", 1);
                    }
                else
                    {
                        if (landinginfo2.activeSelf)
                            {
                                landinginfo2.SetActive(false);
                            }
                        if ((landing.activeSelf) && (UnityEngine.GameObject.Find("landingbtn2").activeSelf))
                            {
                                UnityEngine.GameObject.Find("landingbtn2").GetComponent<UnityEngine.UI.Button>().interactable = true;
                            }
                    }
                main.data["lastjumpT"] = "";
                main.savedata();
                Ttoj.SetActive(false);
            }
        else
            {
                // While pending, the gate pauses and shows mm:ss, for example 2 minutes 5 seconds
                // as 02:05. Minutes is only the minutes component, which covers cooldowns of at
                // most 5 minutes. The reward buttons appear only when main.radok is true.
                if (gate.activeSelf)
                    {
                        anitor.SetFloat("gatespd", 0);
                        Ttoj.GetComponent<UnityEngine.UI.Text>().text = System.String.Format("{0:D2}:{1:D2}", lefttime.Minutes, lefttime.Seconds);
                        if (!Ttoj.activeSelf)
                            {
                                Ttoj.SetActive(true);
                            }
                        playnowt.transform.parent.gameObject.SetActive(main.radok);
                    }
                else
                    {
                        if (landinginfo2.activeSelf)
                            {
                                UnityEngine.GameObject.Find("landinginfo3").GetComponent<UnityEngine.UI.Text>().text = System.String.Format("{0:D2}:{1:D2}", lefttime.Minutes, lefttime.Seconds);
                                rewardbtnt.transform.parent.gameObject.SetActive(main.radok);
                            }
                    }
            }
    }
    /// <summary>
    /// Shows the countdown panel only when the last landing set counter.
    /// </summary>
    public virtual void showcounter()
    {
        landinginfo2.SetActive(counter);
    }
    /// <summary>
    /// Appends each badge digit at most once: 0, 2 and 4 for 1, 10 and 100 excellent landings (l2);
    /// 1, 3, 5 and 7 for 1, 10, 100 and 1000 perfect landings (l1); and 6 for 1000 jumps in all.
    /// IndexOf prevents duplicates. db holds the string before the checks, so setdata runs only
    /// when it changed.
    /// </summary>
    public virtual void checkbadge()
    {
        int count = RuntimeServices.UnboxInt32(main.data["l2"]);
        object db = main.data["badge"];
        if ((main.data["badge"] as string).IndexOf("0") == -1 && (count >= 1))
            {
                main.data["badge"] = main.data["badge"] + "0";
            }
        if ((main.data["badge"] as string).IndexOf("2") == -1 && (count >= 10))
            {
                main.data["badge"] = main.data["badge"] + "2";
            }
        if ((main.data["badge"] as string).IndexOf("4") == -1 && (count >= 100))
            {
                main.data["badge"] = main.data["badge"] + "4";
            }
        count = RuntimeServices.UnboxInt32(main.data["l1"]);
        if ((main.data["badge"] as string).IndexOf("1") == -1 && (count >= 1))
            {
                main.data["badge"] = main.data["badge"] + "1";
            }
        if ((main.data["badge"] as string).IndexOf("3") == -1 && (count >= 10))
            {
                main.data["badge"] = main.data["badge"] + "3";
            }
        if ((main.data["badge"] as string).IndexOf("5") == -1 && (count >= 100))
            {
                main.data["badge"] = main.data["badge"] + "5";
            }
        if ((main.data["badge"] as string).IndexOf("7") == -1 && (count >= 1000))
            {
                main.data["badge"] = main.data["badge"] + "7";
            }
        count = RuntimeServices.UnboxInt32(main.data["lall"]);
        if ((main.data["badge"] as string).IndexOf("6") == -1 && (count >= 1000))
            {
                main.data["badge"] = main.data["badge"] + "6";
            }
        if (!RuntimeServices.EqualityOperator(db, main.data["badge"]))
            {
                setdata();
            }
    }
    /// <summary>
    /// Maps both Chinese variants to Chinese, which Start turns into column 1. Builds main.data0,
    /// the default save as assignment text carrying dataver, with all counters 0 and lastjumpT and
    /// badge empty; Start falls back to it when the stored version differs.
    /// </summary>
    public virtual void Main()
    {
        if ((main.lan == "ChineseSimplified") || (main.lan == "ChineseTraditional"))
            {
                main.lan = "Chinese";
            }
        UnityEngine.GameObject.Find("lifebar").SetActive(false);
        main.data0 = "main.data[\"ver\"]=" + dataver + ";main.data[\"date\"]=0;main.data[\"lall\"]=0;main.data[\"l1\"]=0;main.data[\"l2\"]=0;main.data[\"l3\"]=0;" + "main.data[\"lastjumpT\"]=\"\";" + "main.data[\"badge\"]=\"\";";
        // On each response, the UI camera copies the main camera's viewport rect so both cover the
        // same area.
        main.responsefun = delegate { UnityEngine.GameObject.Find("CameraUI").GetComponent<UnityEngine.Camera>().rect = UnityEngine.Camera.main.rect; };
        main.adh = 0;
        main.response();
    }
}
