/*
 * Calls the welvabex SDK classes directly in this process, covering preferences storage, the
 * EntryptInt value type, pay, share, ads, analytics logging and main-thread dispatch. Each test
 * gets its own temporary data folder, which is set in the native environment, together with a
 * freshly initialised engine and SdkLoader. Asynchronous answers wait in a queue until Frame steps
 * the engine, so each test checks that nothing arrived before Frame and checks the results after
 * it. Native log output on descriptor 2 is captured by pointing that descriptor at a file while an
 * action runs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using UnityEngine;
using welvabex;
using Xunit;

// The welvabex SDK's public calls, made as a caller makes them, against the native stand-in.
[Collection("Engine")]
public class SdkTests : IDisposable
{
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);
    /// <summary>
    /// dup, dup2, open and close let CaptureStderr swap descriptor 2 for a file and put it back
    /// afterwards.
    /// </summary>
    [DllImport("libc")] static extern int dup(int fd);
    [DllImport("libc")] static extern int dup2(int fd, int fd2);
    [DllImport("libc")] static extern int open(string path, int flags, int mode);
    [DllImport("libc")] static extern int close(int fd);
    // The stand-in's one test hook: what the next orders answer (PayResult as int).
    [DllImport("welvabex")] static extern void Welvabex_Stub_setPayResult(int payResult);

    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets a fresh folder, and Dispose
    /// deletes it.
    /// </summary>
    readonly string m_Dir = Directory.CreateTempSubdirectory("sdk").FullName;

    public SdkTests()
    {
        // .NET's SetEnvironmentVariable does not reach native code: set it with libc.
        setenv("WELVABEX_DATA_DIR", m_Dir, 1);
        // The engine is initialised on the folder that the native environment variable also points
        // to.
        Engine.Init(1, m_Dir);
        // Engine.Init destroyed the dispatcher's helper object; a game makes it once per process.
        typeof(LyThread).GetNestedType("MainThreadDispatcher", BindingFlags.NonPublic)
            .GetField("helperCreated", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        // Because the flag was cleared just before, init can create the dispatcher's helper again
        // for this test's engine.
        SdkLoader.init();
    }

    public void Dispose()
    {
        Directory.Delete(m_Dir, true);
    }

    static void Frame()
    {
        // One step at 30 frames per second, which is when queued SDK answers and main-thread
        // actions are delivered.
        Engine.Step(1 / 30f);
    }

    // Runs the action with file descriptor 2 (where the native library logs) sent to a file.
    string CaptureStderr(Action action)
    {
        string path = Path.Combine(m_Dir, "stderr.txt");
        // The duplicate of descriptor 2 keeps the real stderr so it can be restored; the file is
        // opened with the flags and mode passed here.
        int saved = dup(2), fd = open(path, 0x241, 0x1A4);
        dup2(fd, 2);
        try
        {
            action();
        }
        finally
        {
            // Restoring in finally puts stderr back even if the action throws, and both extra
            // descriptors are closed.
            dup2(saved, 2);
            close(fd);
            close(saved);
        }
        // The file is read only after stderr is restored, so everything the action wrote is in it.
        return File.ReadAllText(path);
    }

    [Fact]
    public void GamePreferencesKeepValuesInTheDataFolder()
    {
        GamePreferences.setInt("level", 3);
        GamePreferences.setFloat("volume", 0.25f);
        // A value holding a space, "=", "&" and non-ASCII text must come back unchanged after the
        // reload below.
        GamePreferences.setString("name", "洞 a=b&c", false);
        GamePreferences.flush();
        GamePreferences.setString("gone", "x");
        // The key is set and then deleted after the flush, and it must be absent both now and
        // after the reload.
        GamePreferences.deleteKey("gone");
        Assert.False(GamePreferences.hasKey("gone"));

        // Another folder has none of them; back in the first, they are read from its file.
        string other = Directory.CreateTempSubdirectory("sdk").FullName;
        // In an empty folder none of the keys exist, which shows that values are looked up in the
        // current folder.
        setenv("WELVABEX_DATA_DIR", other, 1);
        Assert.False(GamePreferences.hasKey("level"));
        Assert.Equal("none", GamePreferences.getString("name", "none"));
        setenv("WELVABEX_DATA_DIR", m_Dir, 1);
        Directory.Delete(other, true);
        // Back in the first folder, the flushed values are read again from that folder's file.
        Assert.Equal(3, GamePreferences.getInt("level"));
        Assert.Equal(0.25f, GamePreferences.getFloat("volume"));
        Assert.Equal("洞 a=b&c", GamePreferences.getString("name"));
        Assert.False(GamePreferences.hasKey("gone"));
    }

    [Fact]
    public void EntryptIntGivesPlainResultsAndVerifyCatchesATamperedValue()
    {
        EntryptInt score = 7;
        score++;
        // Tracing the values: 7 becomes 8 after the increment, and 8 × 3 + 1 gives 25; the float
        // product 8 × 1.5 gives 12.
        EntryptInt total = score * 3 + 1;
        Assert.Equal(25, (int)total);
        Assert.Equal(12, score * 1.5f);
        Assert.True(total > score && total >= 25 && score < 9);
        Assert.Equal("25", total.ToString());
        Assert.True(total.verify());

        // Boxing gives reflection one shared copy to change; calling SetValue on the unboxed
        // struct would only alter a temporary.
        object boxed = total;
        FieldInfo field = typeof(EntryptInt).GetField("mEncryptInt", BindingFlags.NonPublic | BindingFlags.Instance);
        // Adding one to the stored encrypted field without updating anything else makes verify
        // report the tampering.
        field.SetValue(boxed, (int)field.GetValue(boxed) + 1);
        Assert.False(((EntryptInt)boxed).verify());
    }

    [Fact]
    public void LyPayAnswersUnpaidOnTheMainThreadAtTheNextFrame()
    {
        // With no operator configured, an unknown gift name answers -1.
        Assert.Equal(PayOperator.None, LyPay.getPayOperator());
        Assert.Equal(-1, LyPay.getGiftId("gift_skin"));
        var answers = new List<PayResponse>();
        LyPay.orderPay(5, "who=me&[1,2]", answers.Add);
        // The overload without userdata answers with an empty string rather than null.
        LyPay.orderPay(6, answers.Add);
        // Neither order has answered yet, because answers wait for the next frame.
        Assert.Empty(answers);
        Frame();
        Assert.Equal(2, answers.Count);
        // By default every order answers Fail, and the payId and userdata are passed back
        // unchanged.
        Assert.Equal(PayResult.Fail, answers[0].payResult);
        Assert.Equal(5, answers[0].payId);
        Assert.Equal("who=me&[1,2]", answers[0].userdata);
        Assert.Equal(string.Empty, answers[1].userdata);

        // Only a test's own call makes the billing stand-in answer paid.
        Welvabex_Stub_setPayResult((int)PayResult.Success);
        try
        {
            // The result is taken when the order is placed: the hook is reset to Fail before
            // Frame, yet order 7 still answers Success.
            LyPay.orderPay(7, answers.Add);
        }
        finally
        {
            // Resetting in finally keeps later orders, in this test or the next, answering Fail.
            Welvabex_Stub_setPayResult((int)PayResult.Fail);
        }
        Frame();
        Assert.Equal(PayResult.Success, answers[2].payResult);
        // Only the paid answer is checked for a trade id.
        Assert.NotEmpty(answers[2].tradeId);
    }

    [Fact]
    public void LyShareIsNotSupported()
    {
        Assert.False(LyShare.isEnableShare());
        Assert.False(LyShare.isSupportShare());
        Assert.False(LyShare.isSupportShare(SharePlatform.WeChat));
        ShareResponse? answer = null;
        // The share answer, like the others, is held back until the next frame.
        LyShare.quickShare(response => answer = response);
        Assert.Null(answer);
        Frame();
        // A NotSupport answer comes with a non-empty reason.
        Assert.Equal(ShareResult.NotSupport, answer.Value.shareResult);
        Assert.NotEmpty(answer.Value.reason);
    }

    [Fact]
    public void LyAdsAreNeverReadyAndNoneOpens()
    {
        var events = new List<string>();
        LyAds.addAdReadyChangedCallback("banner", ready => events.Add("ready " + ready));
        LyAds.switchOnAd();
        LyAds.switchOffAd();
        Assert.False(LyAds.isAdReady("banner"));
        Assert.False(LyAds.isAdReady("video", "reward"));
        LyAds.openAd("banner");
        LyAds.openAd("pause", ok => events.Add("open " + ok));
        // Only the result callbacks fire, each with false; the reward and close callbacks are
        // never called.
        LyAds.openAd("hd_death", ok => events.Add("open " + ok), () => events.Add("reward"));
        LyAds.openAd("hd_finish", ok => events.Add("open " + ok), () => events.Add("reward"), () => events.Add("close"));
        LyAds.closeAd("banner");
        LyAds.closeAllBannerAd();
        LyAds.removeAdReadyChangedCallback("banner");
        LyAds.loadNativeAdData("native", 2);
        Assert.Null(LyAds.fetchNativeAdData("native"));
        // An unknown parameter reads as an empty string, and the Int form falls back to the
        // default given, here 30.
        Assert.Equal(string.Empty, LyAds.getAdPositionParam("banner", "interval"));
        Assert.Equal(30, LyAds.getAdPositionParamInt("banner", "interval", 30));
        Assert.Equal(0, LyAds.getVideoLimitOpenNum());
        // Nothing fires before Frame, including the ready-changed callback.
        Assert.Empty(events);
        Frame();
        // The three openAd calls that pass a result callback each get false, and the plain banner
        // call adds nothing.
        Assert.Equal(new[] { "open False", "open False", "open False" }, events);
    }

    [Fact]
    public void LyAnalyticsLogsEachCallWithItsArguments()
    {
        string log = CaptureStderr(() =>
        {
            LyAnalytics.profileSignIn("u1");
            LyAnalytics.profileSignIn("wx", "u2");
            LyAnalytics.profileSignOff();
            LyAnalytics.setPlayerLevel(4);
            LyAnalytics.pay(6, 60, "wx");
            LyAnalytics.pay(6, "skin", 1, 6, "wx");
            LyAnalytics.buy("skin", 1, 6);
            LyAnalytics.use("skin", 1, 6);
            LyAnalytics.bonus(10, 2);
            LyAnalytics.bonus("skin", 1, 6, 2);
            LyAnalytics.startLevel("classic");
            LyAnalytics.finishLevel("classic", "120");
            LyAnalytics.failLevel("battle");
            LyAnalytics.eventNum("count_cpht");
            LyAnalytics.eventNum("count_whfx", "menu");
            LyAnalytics.eventNum("count_cpht", new Dictionary<string, string> { { "success", "1" } });
            LyAnalytics.eventValue("classic_game_score", new Dictionary<string, string> { { "score", "a&b" } }, 180);
        });
        string[] lines = log.Split('\n', StringSplitOptions.RemoveEmptyEntries);
        // Each of the 17 calls above must write exactly one line starting with the analytics
        // prefix.
        Assert.Equal(17, Array.FindAll(lines, l => l.StartsWith("analytics: ")).Length);
        Assert.Contains("analytics: profileSignIn provider=wx uid=u2", lines);
        Assert.Contains("analytics: finishLevel level=classic score=120", lines);
        Assert.Contains("analytics: event count_cpht success=1", lines);
        // Dictionary entries are written as key=value, an "&" in a value is written with a
        // backslash before it, and eventValue adds duration at the end.
        Assert.Contains("analytics: event classic_game_score score=a\\&b duration=180", lines);
    }

    [Fact]
    public void OffThreadCallbacksRunOnTheMainThreadAndLoggedExceptionsAreReported()
    {
        int mainThread = Environment.CurrentManagedThreadId, ranOn = 0;
        // The worker only queues the action; it never runs it itself.
        var worker = new Thread(() => LyThread.runOnAppMainThread(() => ranOn = Environment.CurrentManagedThreadId));
        worker.Start();
        worker.Join();
        // The action has not run yet, even though the worker has finished.
        Assert.Equal(0, ranOn);
        Frame();
        // It runs during Frame on the test's own thread.
        Assert.Equal(mainThread, ranOn);
        // Each action runs once: one that queues another, one that throws; the queued one at the next frame.
        int runs = 0;
        LyThread.runOnAppMainThread(() => { runs++; LyThread.runOnAppMainThread(() => runs += 10); });
        LyThread.runOnAppMainThread(() => { runs += 100; throw new InvalidOperationException("callback failed"); });
        // The stderr capture keeps the logged exception out of the test output, and three frames
        // give the nested action time to run.
        CaptureStderr(() => { Frame(); Frame(); Frame(); });
        // Tracing the count: 1 from the first action, plus 100 from the throwing one, plus 10 from
        // the action queued during the first, gives 111. Any action run twice would change this
        // sum, and the exception does not stop the others.
        Assert.Equal(111, runs);

        string log = CaptureStderr(() => Debug.LogException(new InvalidOperationException("hole lost")));
        // LogException writes a line that starts with "crash: [4] " and holds the exception's type
        // and message.
        Assert.Contains(log.Split('\n'), l => l.StartsWith("crash: [4] ") && l.Contains("InvalidOperationException: hole lost"));
    }
}
