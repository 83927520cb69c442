/*
 * Scripts the game host with wait, show, click, type, slide and back commands, then reads its
 * printed window tree, sounds and toasts from Out and its analytics lines from Err. The settings
 * and skin tests share one data folder across several runs, so a later run sees what an earlier
 * run stored. Before calling WelvaBexRank in this process, those tests set WELVABEX_DATA_DIR
 * through libc to the same folder, so the in-process rank calls use the store the host runs use.
 */
using System.Runtime.InteropServices;
using BlackHole.Global;
using welvabex;
using Xunit;

// The game starts and the main menu's jobs, played through the host.
[Collection("Engine")]
public class MenuTests
{
    /// <summary>
    /// Setting the variable through libc makes it visible to native code, which only reads the
    /// process environment block.
    /// </summary>
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

    /// <summary>
    /// This opens the settings window from the menu's button layout, and every settings run sends
    /// it after its first wait.
    /// </summary>
    const string Settings = "click CoverNewView/ButtonLayout/Setting_Button\n";

    [Fact]
    public void StartOpensTheMenuWithMusicAndTheSdkButtons()
    {
        // The first wait lets the start-up text and the menu come up before show prints them; the
        // two clicks then press the SDK-backed buttons on the cover.
        var run = HostRunner.Run("wait 1\nshow\nclick CoverNewView/PromoBtn\nclick CoverNewView/VideoShareBtn\n");
        Assert.Contains("[ShowText]", run.Out);
        Assert.Contains("[CoverNewView]", run.Out);
        Assert.Contains("sound: MusicMenu (loop)", run.Out);
        Assert.Contains("PromoBtn: button", run.Out);
        Assert.Contains("VideoShareBtn: button", run.Out);
        Assert.Contains("toast: 此功能暂不支持", run.Out);
        // Both clicks are also logged as analytics events on Err, each with its own success flag.
        Assert.Contains("count_cpht success=1", run.Err);
        Assert.Contains("count_whfx success=0", run.Err);
    }

    [Fact]
    public void SettingsAreSubmittedKeptAfterARestartAndBadNamesRefused()
    {
        // One folder serves all three runs below, so settings confirmed in one run must still be
        // there in the next.
        string data = HostRunner.NewDataFolder();
        // Opened and confirmed untouched, a fresh install keeps its stored sex and head.
        HostRunner.Run("wait 1\n" + Settings + "click SetNewView/sure_Button\n", 1, data);
        // Pointing this process at the same folder lets getSelfInfo read what the host run just
        // stored.
        setenv("WELVABEX_DATA_DIR", data, 1);
        var info = WelvaBexRank.getSelfInfo(AppConst.mode_id);
        // Confirming the settings without touching them leaves the default sex 0 and head "0" in
        // place.
        Assert.Equal((0, "0"), (info.sex, info.head_id));
        var first = HostRunner.Run("wait 1\n" + Settings + "type SetNewView/name/name_Input Hole\n"
            + "click SetNewView/sex/mansexcase_Toggle\nslide SetNewView/Music_Slider 0.3\n"
            + "slide SetNewView/Audio_Slider 0.6\nclick SetNewView/sure_Button\nwait 1\nshow\n", 1, data);
        Assert.Contains("toast: 提交成功", first.Out);
        Assert.Contains("sound: MusicMenu (loop) volume 0.3", first.Out);
        // Only the text after the last menu header is checked, which is the show after confirming,
        // so the settings window must have closed.
        Assert.DoesNotContain("[SetNewView]", first.Out.Substring(first.Out.LastIndexOf("[CoverNewView]")));

        // The second run shows the stored values first, then tries a name the game refuses.
        var second = HostRunner.Run("wait 1\n" + Settings + "show\ntype SetNewView/name/name_Input 傻逼\n"
            + "click SetNewView/sure_Button\n", 2, data);
        Assert.Contains("name/name_Input: input \"Hole\"", second.Out);
        Assert.Contains("photo-size/man: image", second.Out);
        Assert.Contains("sex/mansexcase_Toggle: toggle on", second.Out);
        Assert.DoesNotContain("photo-size/woman: image", second.Out);
        Assert.Contains("Music_Slider: slider 0.3", second.Out);
        Assert.Contains("Audio_Slider: slider 0.6", second.Out);
        // The refused name brings up the illegal-character toast rather than the submitted one.
        Assert.Contains("toast: 名字中含有非法字符,请重新输入", second.Out);

        var third = HostRunner.Run("wait 1\n" + Settings + "show\n", 3, data);
        // The third run still shows "Hole", so the refused name was never stored.
        Assert.Contains("name_Input: input \"Hole\"", third.Out);
    }

    // Opens a window from the main menu, closes it, and answers what showed while it was open.
    static string OpenAndClose(string button, string window, string close)
    {
        // The first show prints the open window and the second show follows the close click.
        var run = HostRunner.Run("wait 1\nclick CoverNewView/ButtonLayout/" + button + "\nshow\nclick " + close + "\nshow\n");
        // The last menu header starts the second show, so the text before it is everything printed
        // while the window was open.
        int closed = run.Out.LastIndexOf("[CoverNewView]");
        Assert.Contains("[" + window + "]", run.Out.Substring(0, closed));
        Assert.DoesNotContain("[" + window + "]", run.Out.Substring(closed));
        return run.Out.Substring(0, closed);
    }

    [Fact]
    public void LeaderboardShowsYourRowAndCloses()
    {
        // A player with no ranked score sees the not-on-list text in their own row.
        Assert.Contains("mine-case/list: \"未上榜\"", OpenAndClose("Rank_Button", "ListNewView", "ListNewView/allclose_Button"));
    }

    [Fact]
    public void SkinsShowTheirLockAndAnUnlockedOneBecomesCurrent()
    {
        string data = HostRunner.NewDataFolder();
        // The bear skin (2002) unlocked on the rank server before the game starts.
        setenv("WELVABEX_DATA_DIR", data, 1);
        // The goods are marked as owned in the shared folder before the host starts, so the skin
        // view reads them as unlocked.
        WelvaBexRank.setSelfGoods(AppConst.mode_id, 2002, 1);
        // The skin entries are clones that share this path, and the #n suffix picks one of them.
        const string Entry = "all-background/Skin/skinbackground(Clone)";
        var first = HostRunner.Run("wait 1\nclick CoverNewView/ButtonLayout/Skin_Button\nshow\n"
            + "click SkinNewView/" + Entry + "#3\nshow\nclick UnLockView/CloseBtn\nclick SkinNewView/" + Entry + "#2\n", 1, data);
        Assert.Contains(Entry + "/choose: image", first.Out);
        Assert.Contains(Entry + "#6/Name: \"青蛙\"", first.Out);
        Assert.Contains(Entry + "#3/lock: image", first.Out);
        // Entry #2 shows no lock because its skin was unlocked above.
        Assert.DoesNotContain(Entry + "#2/lock: image", first.Out);
        Assert.Contains("[UnLockView]", first.Out);
        Assert.Contains("Icon/big-eye_icon: image", first.Out);

        var second = HostRunner.Run("wait 1\nclick CoverNewView/ButtonLayout/Skin_Button\nshow\n", 2, data);
        // In a new run the choice has moved from the first entry to #2, so the selection was saved
        // to the data folder.
        Assert.Contains(Entry + "#2/choose: image", second.Out);
        Assert.DoesNotContain(Entry + "/choose: image", second.Out);
    }

    [Fact]
    public void HelpOpensAndCloses()
    {
        OpenAndClose("Help_Button", "HelpNewView", "HelpNewView/allclose_Button");
    }

    [Fact]
    public void BackKeyOnTheMenuConfirmsExitAndEndsTheGame()
    {
        // The only show comes after back, and the final wait gives the exit time to finish.
        var run = HostRunner.Run("wait 1\nback\nshow\nwait 1\n");
        Assert.True(run.Exited);
        Assert.DoesNotContain("[CoverNewView]", run.Out);
        // The output contains no menu header and ends with the host's closing line, so back ended
        // the game instead of leaving the menu showing.
        Assert.EndsWith("bye\n", run.Out);
    }
}
