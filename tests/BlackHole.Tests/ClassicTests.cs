/*
 * Plays Classic rounds end to end through HostRunner and then checks rules in process against the
 * engine itself. Play turns a pipe-separated plan into host commands and returns the screens
 * printed after each [ShowText] marker. Holes, Text and All read a screen's hole rows and quoted
 * UI fields by regex. The nested Rules class shares the Engine xUnit collection, so its tests
 * don't run in parallel with other engine tests. Its constructor gives each test a fresh data
 * folder, a new engine, no stale mediators and a started GameLauncher.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using BlackHole;
using BlackHole.Classic;
using BlackHole.Managers;
using BlackHole.Player;
using UnityEngine;
using ZallaVexFramework.Base;
using Xunit;

// A Classic round against five AI holes, played through the host.
[Collection("Engine")]
public class ClassicTests
{
    /// <summary>
    /// The C library's setenv; an overwrite of 1 replaces any value already set.
    /// </summary>
    [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

    /// <summary>
    /// One parsed hole row: level, score, x coordinate (z is skipped) and the state word.
    /// </summary>
    record Hole(int Level, int Score, float X, string State);

    // Presses "classical", then plays: "s" shows, "A/B" clicks, "t" waits t s, "x z t" moves that way t s.
    static string[] Play(string plan, int seed, string err, string data = null)
    {
        // The arms are tried in order, so "s" is caught before the plain wait arm. The leading
        // button path has a '/' and becomes a click. "0 1 .2" becomes "move 0 1" then "wait .2". A
        // segment of two words matches no arm, and the switch expression throws.
        var run = HostRunner.Run(string.Concat(("CoverNewView/GameLayout/classical_Button|" + plan).Split('|').Select(p => p.Split(' ') switch
        {
            ["s"] => "show\n",
            [var x, var z, var t] => $"move {x} {z}\nwait {t}\n",
            [var c] when c.Contains('/') => $"click {c}\n",
            [var t] => $"wait {t}\n",
        })), seed, data);
        // An empty err is contained in any string, so the first test accepts whatever the host
        // writes to stderr.
        Assert.Contains(err, run.Err);
        // Skip(1) drops the output printed before the first screen.
        return run.Out.Split("[ShowText]").Skip(1).ToArray();
    }

    /// <summary>
    /// Keyed by hole name, so two rows with one name would make ToDictionary throw.
    /// </summary>
    static Dictionary<string, Hole> Holes(string screen) => Regex.Matches(screen, @"hole: (\S+) level (\d+) score (\d+) at \((\S+), \S+\) (\w+)")
        .ToDictionary(m => m.Groups[1].Value, m => new Hole(int.Parse(m.Groups[2].Value), int.Parse(m.Groups[3].Value), float.Parse(m.Groups[4].Value), m.Groups[5].Value));

    /// <summary>
    /// Greedy up to the last quote on the line, because '.' stops at a newline. A missing path
    /// gives "", since a failed match's group value is empty.
    /// </summary>
    static string Text(string screen, string path) => Regex.Match(screen, Regex.Escape(path) + ": \"(.*)\"").Groups[1].Value;

    /// <summary>
    /// Matches any path ending in /field, in screen order; the ranking rows are read this way.
    /// </summary>
    static IEnumerable<string> All(string screen, string field) => Regex.Matches(screen, "/" + field + ": \"(.*)\"").Select(m => m.Groups[1].Value);

    [Fact]
    public void ClassicalCountsDownRunsTheClockRanksSixHolesAndItsAIsEatAndGrow()
    {
        // Screens come 5, 6, 7, 8, 10 and 14 s after the click. Of CutDown_Text and Time, only one
        // is set on each screen, so concatenating them gives "3", "2", "1" during the countdown.
        // After it gives 03:00 at 8 s, and 02:58 and 02:54 as the clock runs one for one.
        var s = Play("5|s|1|s|1|s|1|s|2|s|4|s", 3, "");
        Assert.Equal("3 2 1 03:00 02:58 02:54", string.Join(" ", s.Select(x => Text(x, "CutDown_Text") + Text(x, "Time"))));
        var born = Holes(s[0]);
        Assert.Equal(Enumerable.Repeat("1 0 Alive", 6), born.Values.Select(h => h.Level + " " + h.Score + " " + h.State));
        // Starts after the three countdown screens.
        foreach (var (screen, holes) in s.Skip(3).Select(x => (x, Holes(x))))
        {
            // The top five by score, then your own row's rank.
            var top = holes.Values.Select(h => h.Score + "").OrderByDescending(int.Parse).Take(5);
            Assert.Equal(top, All(screen, "cord").Take(5));
            Assert.Equal(top, All(screen, "name").Take(5).Select(n => holes[n].Score + ""));
        }
        // Your row ranks 1st on the first running screen and 6th on the last one.
        Assert.Equal(("1", "6"), (Text(s[3], "my/first"), Text(s[5], "my/first")));
        // You stood still; each AI hole went off by itself and ate; some grew.
        string me = Text(s[5], "my/name");
        var now = Holes(s[5]);
        // Record equality compares level, score, x and state, so your hole is unchanged.
        Assert.Equal(born[me], now[me]);
        Assert.All(now.Where(h => h.Key != me), h => Assert.True(h.Value.Score > 0 && h.Value.X != born[h.Key].X));
        Assert.Contains(now.Values, h => h.Level >= 3);
        // The crown is on the leader.
        Assert.Contains("hole: " + All(s[5], "name").First() + " level", s[5].Split('\n').Single(l => l.EndsWith(" crown")));
    }

    // Seed 7 starts you at (28, -12.7): eat the props near you, run 吃货王 down at level 4, stand still.
    const string Hunt = "8|-.5 0 .6|0 1 .2|0 .5 .4|.92 -.38 .2|.5 0 .2|.46 -.19 .2|.92 -.38 .2|.35 -.35 .4|.46 -.19 .2|-.71 -.71 .2|"
        + "-.35 -.35 .2|-.46 -.19 .2|-.38 -.92 .2|-.35 -.35 .2|-.5 0 .2|-.46 .19 .2|-1 0 .2|-.92 -.38 1.2|-.71 -.71 .8|-.38 -.92 .2|"
        + "-.71 -.71 1|-.38 -.92 .2|-.92 -.38 .2|-.38 -.92 .2|-.92 .38 .2|-.92 -.38 .2|-1 0 .2|-.92 -.38 .2|-1 0 .1|s|.1|.92 .38 1.2|";

    [Fact]
    public void SwallowedHolesDieAndReviveAndABiggerAIsKillBringsTheAdAndTheResumeCountdown()
    {
        // Hunt itself holds one "s", so s[0] is its screen and this plan adds s[1] to s[8]. The
        // err argument requires the host to log that the death ad was not ready.
        var s = Play(Hunt + "0 0 1.5|s|.6|s|3|s|11.2|s|1|s|1|s|1|s|1 0 1|s", 7, "ad: hd_death not ready");
        string me = Text(s[0], "my/name");
        Func<string, string, string> kill = (a, b) => "<color=#f95050>" + a + "</color> 吞噬了 <color=#f95050>" + b + "</color>";
        Assert.Equal(kill(me, "吃货王"), Text(s[0], "skillCase/Text"));
        Assert.Equal(("一连吞噬", "吞噬1个对手", 4), (Text(s[0], "One"), Text(s[0], "Eat/kill"), Holes(s[0])[me].Level));
        // Dead 3 s where it was swallowed, then back, invincible 3 s.
        Assert.Equal(new[] { "Dead", "Dead", "Invincible", "Alive" }, s.Take(4).Select(x => Holes(x)["吃货王"].State));
        // 大黑 swallows you: the ad, ResumeView naming it, 3-2-1, then you play on.
        Assert.Equal(kill("大黑", me), Text(s[4], "skillCase/Text"));
        // s[4] to s[7] are one second apart, so the resume countdown steps once a screen and is
        // blank when play resumes.
        Assert.Equal(new[] { "3", "2", "1", "" }, s.Skip(4).Take(4).Select(x => Text(x, "time")));
        Assert.All(s.Skip(4).Take(3), x => Assert.Equal(("被<color=#fada32>大黑</color>吞了o(╥﹏╥)o", "Dead"), (Text(x, "tip"), Holes(x)[me].State)));
        // After moving east for 1 s, you are more than 5 units further east.
        Assert.True(Holes(s[8])[me].X > Holes(s[7])[me].X + 5);
    }

    [Fact]
    public void TheEndRanksAllSixWithPointsUnlocksSkinsAsksTheCommentAndPlaysAgainOrGoesBack()
    {
        // A player back with 98 rank points on the rank server.
        string data = HostRunner.NewDataFolder();
        // The same folder is passed to the host as its data, so the score submitted here is there
        // when the round starts.
        setenv("WELVABEX_DATA_DIR", data, 1);
        BlackHole.Global.GameRank.SubmitRankScore("98", delegate (int retcode) { });
        // This gives eight screens: s[0] is the first end, s[1] to s[4] the second round around
        // the pause, s[5] the second end, s[6] after "Go", and s[7] the menu's rank page.
        var s = Play("189|s|ShowNewComment/No|ClassicalNewEndView/Continue_Button|9|s|ClassicalPlayView/Stop|s|2|s|StopView/bg/ContinueBtn|1|s|181|s|"
            + "ShowNewComment/Go|s|ClassicalNewEndView/Close_Button|.5|CoverNewView/ButtonLayout/Rank_Button|s", 1, "games: comment page: commented", data);
        string me = Text(s[0], "my/name"), end = s[0].Split("[ClassicalNewEndView]")[1];
        Assert.Equal(Holes(s[0]).Keys.Order(), All(end, "Name").Order());
        // Each Score is parsed after its first two characters and must already be in descending
        // order.
        Assert.Equal(All(end, "Score").OrderByDescending(x => int.Parse(x[2..])), All(end, "Score"));
        Assert.Equal(new[] { 30, 20, 15, 10, 5, 2 }.Select(p => "积分 +" + p), All(end, "OtherScore"));
        // You stood still, so you come last, in 6th place, for 2 points.
        Assert.Equal(me, All(end, "Name").Last());
        // 98 + 2 reach the big eye's 100 rank points; the frog (comment reward) is still locked.
        Assert.Equal("解锁新皮肤：大眼怪", Text(s[0], "bigeye_icon"));
        // The comment request shows only on the two end screens, s[0] and s[5].
        Assert.Equal("10000100", string.Concat(s.Select(x => x.Contains("[ShowNewComment]") ? 1 : 0)));
        // "No" closes it; continue plays a fresh round, which the pause menu freezes until continued.
        Assert.Equal("0110", string.Concat(s.Skip(1).Take(4).Select(x => x.Contains("[StopView]") ? 1 : 0)));
        // The clock holds at 02:59 across the 2 s paused on s[2] and s[3], and shows 02:58 after 1
        // s of play.
        Assert.Equal("02:59 02:59 02:59 02:58", string.Join(" ", s.Skip(1).Take(4).Select(x => Text(x, "Time"))));
        // The next end asks again; "go" unlocks the frog through the store; close goes to the menu.
        Assert.Equal("解锁新皮肤：青蛙", Text(s[6], "frog_icon"));
        Assert.DoesNotContain("[ClassicalPlayView]", s[7]);
        // 102 = 98 already held + 2 for each of the two last places.
        Assert.Equal("102", Text(s[7], "mine-case/cord"));
    }

    [Collection("Engine")]
    public class Rules
    {

        public Rules()
        {
            string dir = HostRunner.NewDataFolder();
            setenv("WELVABEX_DATA_DIR", dir, 1);
            Engine.Init(1, dir);
            // Mediators outlive Engine.Init: drop those of old windows.
            Array.ForEach(new[] { "ShowText", "ShowNewComment", "ClassicalPlayView" }, v => GarvedexGameKernel.Get<AppFacade>().RemoveMediator(v + "Mediator"));
            // One step lets the new launcher run before the test.
            new GameObject("GameLauncher").AddComponent<GameLauncher>();
            Engine.Step(0.1f);
            GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType = SceneType.Classic;
        }

        /// <summary>
        /// A green hole prefab at (x, 0, 0) with controller T added.
        /// </summary>
        static T NewHole<T>(float x) where T : BlackHoleCtrl => UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/BlackHoles/BlackHole_Green"),
            new Vector3(x, 0, 0), Quaternion.identity).AddComponent<T>();

        static Transform Ui(string path) => GameObject.Find("UIRoot").transform.Find(path);

        [Fact]
        public void EachSkinUnlocksAtItsConditionAndTheCommentIsAskedOnlyWhileTheFrogIsLocked()
        {
            var server = GarvedexGameKernel.Get<ServerDataMgr>();
            var local = GarvedexGameKernel.Get<LocalDataMgr>();
            // All skins but the first in SkinData order. icons and meet must follow that same
            // order for the index checks below.
            string[] skins = server.SkinData.Keys.Skip(1).ToArray(), icons = { "bear", "bigeye", "cat", "felix", "frog" };
            Array.ForEach(skins, id => server.SetSkinUnlockStatus(id, false));
            // Each just missed, then met in turn: best rank, rank score, battles, eaten share, battle rank.
            var meet = new Action<bool>[]
            {
                m => DataManager.Instance.HighestRank_SingleRound = m ? 1 : 2, m => server.CurrentUserScore = m ? 100 : 99,
                m => local.BattleTypeCount = m ? 3 : 2, m => local.RoundEatPercent = m ? 0.2f : 0.19f, m => local.RoundRankIdx = m ? 3 : 4,
            };
            Array.ForEach(meet, f => f(false));
            // Round i meets the first i conditions. For example, i = 2 meets best rank and rank
            // score but leaves battles at 2.
            for (int i = 0; i <= 5; i++)
            {
                if (i > 0)
                {
                    meet[i - 1](true);
                }
                GameController.Instance.CheckSkinUnlock();
                Assert.Equal(skins.Select((id, k) => k < i ? 1 : 0), skins.Select(id => server.SkinData[id].IsUnlocked));
                // Only the icon of the condition met this round may show. At i = 0 none shows:
                // FindIndex gives -1, and 1 + -1 = 0.
                Assert.Equal(i, 1 + Array.FindIndex(icons, icon => Ui("ShowText/" + icon + "_icon").gameObject.activeSelf));
                // The frog is the fifth skin, so the request shows in every round but the last.
                Assert.Equal(i < 5, Ui("ShowNewComment")?.gameObject.activeSelf == true);
                UIManager.Instance.CloseUIWindow<ShowNewComment>();
                Engine.Step(2.5f);
            }
        }

        [Fact]
        public void AnAIFleesABiggerHoleThatChasesIt()
        {
            GameController.Instance.OnPlayGame();
            var small = NewHole<EnemyAIHoleCtrl>(0);
            var big = NewHole<EnemyAIHoleCtrl>(5);
            // Registers both holes as this round's players.
            ClassicRankData.SingleRoundPlayers = new List<BlackHoleCtrl> { small, big };
            Engine.Step(0.1f);
            small.AddScore(8);
            big.AddScore(20);
            // big is checked twice, since its 20 points must carry it past two level thresholds.
            Array.ForEach(new[] { small, big, big }, h => h.CheckLevelUp());
            // Levels 2 and 3; their tree comes 4 s after they were made.
            for (int i = 0; i < 150; i++)
            {
                Engine.Step(1 / 30f);
                // For the first 111 steps, about 3.7 s, small must not move at all; x stays
                // exactly 0.
                Assert.True(i > 110 || small.transform.position.x == 0);
            }
            // small, starting at 0, ran west past -3; big, starting at 5, followed it west below
            // 2.
            Assert.True(small.transform.position.x < -3 && big.transform.position.x < 2, "small flees, big chases");
        }
    }
}
