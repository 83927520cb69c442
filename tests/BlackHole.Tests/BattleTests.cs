using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using BlackHole.Managers;
using BlackHole.Player;
using BlackHole.SceneObject;
using UnityEngine;
using ZallaVexFramework.Base;
using Xunit;

// A Battle ("survive") round played through the host, then the rules it rests on.
public class BattleTests
{
    /// <summary>
    /// Every scripted run first presses the survive button on the cover view to start a Battle
    /// round.
    /// </summary>
    const string Survive = "click CoverNewView/GameLayout/survive_Button\n";
    /// <summary>
    /// 0.25 s of wait plus one frame at 30 fps is about 0.2833 s per move; the timing checks
    /// multiply screen gaps by this.
    /// </summary>
    const float Tick = 0.25f + 1 / 30f; // "move" runs one frame, then "wait 0.25"
    /// <summary>
    /// Indexed by the digit of a move code: 0 is east, 2 north, 4 west, 6 south; the diagonals are
    /// about 0.71 on each axis.
    /// </summary>
    static readonly string[] Dirs = "1 0|0.71 0.71|0 1|-0.71 0.71|-1 0|-0.71 -0.71|0 -1|0.71 -0.71".Split('|');
    /// <summary>
    /// Points for a rank, indexed by rank: rank 1 earns 40, as the win screen shows; index 0 is
    /// never used.
    /// </summary>
    static readonly int[] Points = { 0, 40, 25, 15, 10, 5, 2 };
    // Joystick moves played with the screen in view, one a tick: 0..7 = east, north-east, ...; '.' = let go; c{n} = n times c.
    // Seed 5: the player hunts the smaller holes and is the last one standing.
    const string Hunt = ".{19}4{6}333334000001011010101001110213212121110222132231132454435{10}65656565666665654{6}5555522000070707111107777555666676767674{11}5656444333422200333200000767676762220106667000072222212{9}444434{9}656{11}5{25}6565656565656565656{15}555554{17}54{10}0{78}";
    // Seed 4: the player grows to level 8 leaving the other holes be, then waits by the buff.
    const string Buff = ".{19}411111666000755554445770707076{6}1010101011114444431212123323111277076{11}74{11}56654453333223013322222121212000004{6}6656{12}0{7}70{6}222212{8}334.{38}545454545.{8}6666.{7}7.{24}007.{74}2223{9}656{11}00...007070{6}22121.2{8}.{35}443434.{45}565656565.{67}707.{6}22323{7}456{12}0007000700000.222121322.{33}22221.{10}5{7}45404040404040404040404040404040404040404040404040443434343434343";

    /// <summary>
    /// Turns a move code into a host script: one move and one 0.25 s wait per character, then a
    /// screen and a props listing after every `every` moves. The script always ends with one last
    /// screen.
    /// </summary>
    static string Moves(string code, int every)
    {
        var sb = new StringBuilder(Survive);
        // Expands run lengths first, so ".{3}4" becomes "...4": four moves, three of them letting
        // go.
        code = Regex.Replace(code, @"(.)\{(\d+)\}", m => new string(m.Groups[1].Value[0], int.Parse(m.Groups[2].Value)));
        for (int i = 0; i < code.Length; i++)
        {
            // Any character other than '.' must be a digit from 0 to 7, or the Dirs index fails.
            sb.Append("move ").Append(code[i] == '.' ? "0 0" : Dirs[code[i] - '0']).Append("\nwait 0.25\n");
            if ((i + 1) % every == 0) sb.Append("show\nprops\n");
        }
        return sb.Append("show\n").ToString();
    }

    /// <summary>
    /// The run must have exited and logged no exception; text before the first screen is dropped.
    /// </summary>
    static List<string> Screens(HostRunner.Result run)
    {
        Assert.True(run.Exited);
        Assert.DoesNotContain("[Exception]", run.Err);
        return run.Out.Split("[ShowText]").Skip(1).ToList();
    }

    /// <summary>
    /// Maps each hole's name to its level and whether it is alive; score and position are matched
    /// but not kept.
    /// </summary>
    static Dictionary<string, (int Level, bool Alive)> Holes(string screen)
    {
        return Regex.Matches(screen, @"hole: (\S+) level (\d+) score -?\d+ at \(\S+, \S+\) (\w+)")
            .ToDictionary(m => m.Groups[1].Value, m => (int.Parse(m.Groups[2].Value), m.Groups[3].Value == "Alive"));
    }

    static int Number(string screen, string pattern)
    {
        var m = Regex.Match(screen, pattern);
        // -1 means the pattern is not on this screen, as on screens without the round's counters.
        return m.Success ? int.Parse(m.Groups[1].Value) : -1;
    }

    [Fact]
    public void SurviveCountsKillsAndHolesLeftNoHoleComesBackPropsDoAfter60s()
    {
        // Four moves per screen, so consecutive screens are 4 × 0.2833 ≈ 1.13 s apart.
        var screens = Screens(HostRunner.Run(Moves(Hunt, 4), 5));
        int start = screens.FindIndex(s => s.Contains("[StartGameView]\n  CutDown_Text: \"3\""));
        Assert.True(start >= 0);
        // At the countdown all six holes are alive at level 1.
        Assert.Equal(6, Holes(screens[start]).Count(h => h.Value == (1, true)));
        int kills = 0, left = 6;
        var dead = new HashSet<string>();
        HashSet<string> standing = null;
        var gone = new Dictionary<string, int>();
        var back = new List<float>();
        for (int i = start; i < screens.Count; i++)
        {
            var holes = Holes(screens[i]);
            // A swallowed hole must stay listed; if it drops out of the listing, holes[n] throws.
            Assert.True(dead.All(n => !holes[n].Alive)); // no swallowed hole comes back
            dead.UnionWith(holes.Where(h => !h.Value.Alive).Select(h => h.Key));
            // A swallowed prop leaves the list (people walk, cars drive); it is listed on its point again once back.
            var props = Regex.Matches(screens[i], @"prop: (?!Car|People)(\S+ at \(.*?\))").Select(m => m.Groups[1].Value).ToHashSet();
            // Screens with no listed props are skipped, so `standing` is set from the first
            // listing that has some.
            if (props.Count > 0)
            {
                standing ??= props;
                foreach (string p in standing)
                {
                    // A prop is timed from the screen where it first goes missing; 53 screens
                    // later it is 53 × 4 × 0.2833 ≈ 60 s.
                    if (!props.Contains(p)) gone.TryAdd(p, i);
                    else if (gone.Remove(p, out int g)) back.Add((i - g) * 4 * Tick);
                }
            }
            int k = Number(screens[i], "吞噬(\\d+)个对手"), l = Number(screens[i], "剩余(\\d+)个黑洞");
            // Only screens that show both counters are checked.
            if (l < 0) continue;
            // The swallowed count never falls and the holes-left count never rises, and holes left
            // always equals the holes listed alive.
            Assert.True(k >= kills && l <= left);
            Assert.Equal(holes.Count(h => h.Value.Alive), l);
            (kills, left) = (k, l);
        }
        // Five swallowed and one left, so the player outlasts the other five holes.
        Assert.Equal((5, 1, 5), (kills, left, dead.Count));
        // At least ten props must come back, each 60 to 75 s after it went missing, which allows
        // for the screen spacing.
        Assert.True(back.Count >= 10);
        Assert.All(back, t => Assert.InRange(t, 60, 75));
        Assert.Contains("[BattleWinEndView]\n  Rank: \"第1名\"\n  Card: \"积分  +40\"", screens.Last());
    }

    [Fact]
    public void TwoHolesOneBelowTheTopBringTheBuffIn15sWhoeverSwallowsItReachesTheTop()
    {
        // Two moves per screen here, so each screen gap is 2 × 0.2833 ≈ 0.57 s.
        var screens = Screens(HostRunner.Run(Moves(Buff, 2), 4));
        // `two` is the first screen with two living holes at level 8, and `top` is the first
        // screen with a hole at level 9.
        int two = screens.FindIndex(s => Holes(s).Count(h => h.Value.Alive && h.Value.Level == 8) == 2);
        int top = screens.FindIndex(s => Holes(s).Any(h => h.Value.Level == 9));
        Assert.True(two > 0 && top > two);
        // 28 screens between them is 28 × 2 × 0.2833 ≈ 15.9 s, which lies inside the 15 to 18 s
        // window.
        Assert.InRange((top - two) * 2 * Tick, 15, 18);
        // The buff is the TV back on its point; the player, waiting by it, takes it: the final explosion.
        Assert.Contains(screens.Skip(two).Take(top - two), s => s.Contains("prop: TV_200801 at (18.0, -30.0)"));
        // The other level-8 hole never swallows it.
        Assert.All(screens, s => Assert.All(Holes(s), h => Assert.True(h.Value.Level < 9 || h.Key.StartsWith("游客"))));
    }

    [Fact]
    public void EndViewsGiveRankAndPointsCountTowardSkinsReplayFromZeroAndBackToTheMenu()
    {
        // 40 one-second waits, each followed by a screen: long enough for the player to be
        // swallowed.
        string round = string.Concat(Enumerable.Repeat("wait 1\nshow\n", 40));
        // The player loses three rounds, continuing after the first two and closing after the
        // third, then opens the rank view from the menu.
        var run = HostRunner.Run(Survive + round + "click BattleFailEndView/Continue_Button\n" + round
            + "click BattleFailEndView/Continue_Button\n" + round + "click BattleFailEndView/Close_Button\nwait 1\n"
            + "click CoverNewView/ButtonLayout/Rank_Button\nwait 1\nshow\n", 3);
        var screens = Screens(run);
        int total = 0, rounds = 0, best = 6, from = 0;
        for (int i = 0; i < screens.Count; i++)
        {
            // An end view stays up across several screens; only the first screen of each run of
            // end screens counts.
            if (!screens[i].Contains("[BattleFailEndView]") || (i > 0 && screens[i - 1].Contains("[BattleFailEndView]"))) continue;
            // Each end: rank = holes left + 1, its points, who swallowed the player.
            var alive = Holes(screens[i]).Where(h => h.Value.Alive).Select(h => h.Key).ToList();
            int rank = Number(screens[i], "Rank: \"第(\\d+)名\"");
            // The player is already out, so six holes give a rank from 2 (one left) to 6 (none
            // left).
            Assert.Equal(alive.Count + 1, rank);
            Assert.Equal(Points[rank], Number(screens[i], "积分  \\+(\\d+)"));
            Assert.Contains(alive, n => screens[i].Contains("KillName: \"被<color=#fada32>" + n + "</color>吞了\""));
            // The round (replayed but the first) started from zero.
            Assert.Contains(screens.Skip(from).Take(i - from), s => s.Contains("吞噬0个对手") && s.Contains("剩余6个黑洞") && Holes(s).Count(h => h.Value.Alive) == 6);
            (total, from) = (total + Points[rank], i + 1);
            // `best` starts at 6, the worst rank, and keeps the best rank seen.
            best = System.Math.Min(best, rank);
            // The cat unlock shows only on the third end view, never earlier.
            if (++rounds == 3) Assert.Contains("cat_icon: \"解锁新皮肤：小猫\"", screens[i]);
            else Assert.DoesNotContain("cat_icon", screens[i]);
        }
        Assert.Equal(3, rounds);
        Assert.True(best <= 3); // the frog's condition
        Assert.Contains("frog_icon: \"解锁新皮肤：青蛙\"", run.Out);
        Assert.Contains("[CoverNewView]", screens.Last());
        // The menu shows the sum of the three rounds' points.
        Assert.Contains("mine-case/cord: \"" + total + "\"", screens.Last());
    }

    [Fact]
    public void OfTwoBuildingsHidingTheHoleTheOneLeftBehindComesBackFirst()
    {
        // Seed 4 starts at (4, -22): west onto the buildings' column at x = -6, then north past both.
        var run = HostRunner.Run(Survive + "wait 8\nmove -1 0\nwait 1.2\nmove 0 1\nwait 2\nprops\nwait 1.2\nprops\n", 4);
        // Each props listing, from the first building of the column on.
        string[] props = run.Out.Split("prop: Building_200601 at (-6.0, -54.0)").Skip(1).ToArray();
        // Splitting on the first building gives exactly two listings, the one after each props
        // command.
        Assert.Equal(2, props.Length);
        // After the first listing both buildings the hole passed are transparent.
        Assert.Contains("(-6.0, -22.0) transparent", props[0]);
        Assert.Contains("(-6.0, -6.0) transparent", props[0]);
        // After the second, the building at y = -22, left behind first, is opaque again, while the
        // one at y = -6 stays transparent.
        Assert.Contains("(-6.0, -22.0)\n", props[1]);
        Assert.Contains("(-6.0, -6.0) transparent", props[1]);
    }

    // The rules, in process.
    [Collection("Engine")]
    public class Rules
    {
        /// <summary>
        /// libc's setenv changes the process environment itself, which
        /// Environment.SetEnvironmentVariable does not do on Unix; these tests need a libc to load.
        /// </summary>
        [DllImport("libc")] static extern int setenv(string name, string value, int overwrite);

        /// <summary>
        /// Each test gets a fresh data directory and a fresh engine, with the scene type set to
        /// Battle. The Engine collection keeps these tests from running in parallel on the shared
        /// static engine.
        /// </summary>
        public Rules()
        {
            string dir = Directory.CreateTempSubdirectory("battle").FullName;
            setenv("WELVABEX_DATA_DIR", dir, 1);
            Engine.Init(1, dir);
            GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType = SceneType.Battle;
        }

        /// <summary>
        /// A swallow as the game applies it: the score first, then any level-up.
        /// </summary>
        static void Eat(HoleData hole, int score)
        {
            hole.AddScore(score);
            hole.CheckLevelUp();
        }

        [Fact]
        public void BattleCountsScoresBelowTheTopOnlyAndTheBuffLevelsToTheTop()
        {
            // The player's hole data and the enemy's must follow the same rules.
            foreach (var hole in new HoleData[] { new HoleData(), new EnemyHoleData() })
            {
                hole.ResetLevelData();
                Eat(hole, 8);
                Eat(hole, 12);
                // Below the top the buff is only a point off.
                Eat(hole, -1);
                // 8 + 12 - 1 = 19 at level 3: below the top, the buff's -1 only takes a point off.
                Assert.Equal((3, 19), (hole.CurrentHoleLevel, (int)hole.CurrentScore_ThisLife));
                // Eight more swallows of 50 take the hole to level 8, one below the top.
                for (int i = 0; i < 8; i++) Eat(hole, 50);
                Assert.Equal(8, hole.CurrentHoleLevel);
                // One below the top: nothing but the buff counts any more.
                Eat(hole, 130);
                // At level 8 a swallow of 130 neither levels the hole up nor adds to its score.
                Assert.Equal((8, 0), (hole.CurrentHoleLevel, (int)hole.CurrentScore_ThisLife));
                // At level 8 the buff's -1 is what takes the hole to level 9.
                Eat(hole, -1);
                Assert.Equal(9, hole.CurrentHoleLevel);
                Eat(hole, -1); // the top is the last level
                Assert.Equal(9, hole.CurrentHoleLevel);
            }
        }

        [Fact]
        public void AnAIHoleNeverSwallowsTheBuff()
        {
            // Starts a round so the AI hole and the buff live in a running game.
            GameController.Instance.OnPlayGame();
            var ai = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/BlackHoles/BlackHole_Green")).AddComponent<EnemyAIHoleCtrl>();
            var buff = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/Scene/Obj_TV_200801")).GetComponentInChildren<Obj_BattleModeBuff>();
            buff.EvolveToBuff();
            Engine.Step(0.1f);
            // Score 8 takes the AI to level 2, big enough to swallow the buff prop.
            ai.AddScore(8);
            ai.CheckLevelUp();
            // Two seconds over it at level 2, before the AI's tree comes to move it.
            for (int i = 0; i < 60; i++) Engine.Step(1 / 30f);
            // 60 steps of 1/30 s make 2 s; the buff keeps its tag and the AI's total stays at 8,
            // so it was never swallowed.
            Assert.Equal("Consumable", buff.tag);
            Assert.Equal(8, (int)ai.HoleData.CurrentScore_Total);
        }
    }
}
