/*
 * Plays Single rounds through the host with scripted moves and waits, then checks the printed
 * views, hole lines and prop lines in order. After steps past each expected mark, so a chain of
 * After calls also fixes the order in which the marks appeared. Clean requires every run to exit
 * with no logged exception or error. The nested Rules class instead starts the engine in process
 * and checks hole levelling, the consume check and car spawn order directly against the game's
 * tables and prefabs.
 */
using System.IO;
using System.Linq;
using BlackHole.Car;
using BlackHole.Managers;
using BlackHole.Player;
using UnityEngine;
using ZallaVexFramework.Base;
using Xunit;

// A Single ("oneself") round played through the host.
public class SingleTests
{
    /// <summary>
    /// This clicks the Single-mode button on the menu.
    /// </summary>
    const string Start = "click CoverNewView/GameLayout/oneself_Button\n";
    // Eats the row of props east of the start: people, benches, trees, kiosk (score 30 of 124, level 3).
    const string Row = "move 1 0\nwait 2.8\nmove 0 0\n";
    /// <summary>
    /// EatRow waits 4.4 s after Start and then eats the row.
    /// </summary>
    const string EatRow = Start + "wait 4.4\n" + Row;

    static string After(string text, string mark)
    {
        // The first occurrence is used, and what comes after it is returned, so the next mark must
        // appear later in the output.
        int i = text.IndexOf(mark);
        Assert.True(i >= 0, "missing " + mark);
        return text.Substring(i + mark.Length);
    }

    static void Clean(HostRunner.Result run)
    {
        Assert.True(run.Exited);
        Assert.DoesNotContain("[Exception]", run.Err);
        Assert.DoesNotContain("[Error]", run.Err);
    }

    [Fact]
    public void OneselfLoadsCountsDownAndRunsTheClock()
    {
        // Fifteen 0.1 s samples follow the loading percentage, then three 1 s waits cover the
        // countdown and a 5 s wait runs the clock.
        var run = HostRunner.Run(Start + "show\n" + string.Concat(Enumerable.Repeat("wait 0.1\nshow\n", 15))
            + "wait 1\nshow\nwait 1\nshow\nwait 1\nshow\nwait 5\nshow\nprops\n", 11);
        Clean(run);
        string s = After(run.Out, "persent_Text: \"0%\"");
        s = After(s, "persent_Text: \"100%\"");
        s = After(s, "CutDown_Text: \"3\"");
        Assert.Contains("sound: Sfx3sCountDown", s);
        s = After(s, "CutDown_Text: \"2\"");
        s = After(s, "CutDown_Text: \"1\"");
        s = After(s, "[OneSelfView]");
        Assert.DoesNotContain("[StartGameView]", s);
        Assert.Contains("sound: MusicSingleMode (loop)", s);
        // The clock starts at 03:00 and reads 02:55 after the 5 s wait.
        s = After(s, "timeCase/Time: \"03:00\"");
        s = After(s, "timeCase/Time: \"02:55\"");
        Assert.Contains("hole: ", s);
        Assert.Contains("level 1 score 0 at (20.0, -25.0) Alive", s);
        // The first car has left its born point on the lane at z = -5.
        Assert.Matches(@"prop: Car_30000\d at \(-?\d+\.\d, -5\.0\)", s);
    }

    [Fact]
    public void TheHoleEatsWhatItCoversGrowsAndSwallowsACar()
    {
        // Along the row, then north onto the cars' lane to wait for one, then south over a house.
        var run = HostRunner.Run(Start + "wait 4.4\nmove 1 0\nwait 0.7\nshow\nwait 2.1\nprops\nmove 0 1\nwait 3.3\nmove 0 0\nshow\nprops\n"
            + "wait 3\nshow\nmove 0 -1\nwait 2\nmove 0 0\nshow\n", 12);
        Clean(run);
        string s = After(run.Out, ": \"+2\"");
        Assert.Contains("sound: SfxConsume", s);
        // Tracing the percentage: score 4 of 124 is about 3.23%, and later score 30 of 124 is
        // about 24.19%.
        s = After(s, "Slider/SliderValue: \"3.23%\"");
        s = After(s, "level 1 score 4 at (25.9, -25.0)");
        s = After(s, "Slider/SliderValue: \"24.19%\"");
        s = After(s, "level 3 score 30 at (43.7, 5.0)");
        // While the hole waits still on the lane, the car takes the score from 30 to 40 (level 4).
        s = After(s, "level 4 score 40 at (43.7, 5.0)");
        s = After(s, "super: \"超级黑洞\"");
        Assert.Contains(": \"+20\"", s);
        Assert.Contains("Slider/SliderValue: \"44.78%\"", s);
        // After the hole moves south, a +20 popup follows and the hole reaches score 60 at level
        // 5.
        Assert.Contains("level 5 score 60 at (43.7, -14.5)", s);
        // The building stood between the camera and the hole on the row, and came back after.
        string[] props = run.Out.Split("prop: Building_200601 at (43.5, -38.0)").Skip(1).Select(p => p.Split('\n')[0]).ToArray();
        Assert.Equal(new[] { " transparent", "" }, props);
    }

    [Fact]
    public void StopFreezesTheRoundUntilContinueAndReplayOrMainMenuLeaveIt()
    {
        // The script is: pause and show twice across 3 s, continue and show 1 s later, pause and
        // replay then show after 5 s, and finally pause and go back to the main menu.
        var run = HostRunner.Run(Start + "wait 6\nmove 1 0\nwait 0.5\nmove 0 0\nclick OneSelfView/Stop\nshow\nwait 3\nshow\n"
            + "click StopView/bg/ContinueBtn\nwait 1\nshow\nclick OneSelfView/Stop\nclick StopView/bg/ReplayBtn\nwait 5\nshow\n"
            + "click OneSelfView/Stop\nclick StopView/bg/MainBtn\nwait 0.1\nshow\n", 13);
        Clean(run);
        // Each entry is the text of one show, in script order.
        string[] shows = run.Out.Split("[ShowText]").Skip(1).ToArray();
        Assert.Contains("[StopView]", shows[0]);
        Assert.Contains("timeCase/Time: \"02:58\"", shows[0]);
        Assert.Contains("level 1 score 2 at (24.3, -25.0)", shows[0]);
        // Identical shows before and after the 3 s wait mean nothing moved while paused.
        Assert.Equal(shows[0], shows[1]);
        Assert.DoesNotContain("[StopView]", shows[2]);
        Assert.Contains("timeCase/Time: \"02:57\"", shows[2]);
        Assert.Contains("timeCase/Time: \"03:00\"", shows[3]);
        Assert.Contains("Slider/SliderValue: \"0.00%\"", shows[3]);
        // After replay there is exactly one hole line, with the clock, progress and score back at
        // their start.
        Assert.Single(shows[3].Split("hole: ").Skip(1));
        Assert.Contains("level 1 score 0 at (20.0, -25.0) Alive", shows[3]);
        Assert.Contains("[CoverNewView]", shows[4]);
        Assert.DoesNotContain("[OneSelfView]", shows[4]);
        Assert.DoesNotContain("hole: ", shows[4]);
        Assert.Contains("sound: MusicMenu (loop)", shows[4]);
    }

    [Fact]
    public void TheRoundEndsWithShareAndPointsRankAndASkinThenPlaysAgainFromZeroOrGoesBack()
    {
        // In this script, each 178 s wait outlasts the round, so shows[0] and shows[2] are end
        // screens. shows[1] is the fresh round after continue, shows[3] is the leaderboard, and
        // shows[4] follows the last round, which ends with nothing eaten and is closed.
        var run = HostRunner.Run(EatRow + "wait 178\nshow\nclick ShowNewComment/No\nclick PersonalNewView/allcontinue_Button\nwait 5\nshow\n"
            + Row + "wait 178\nshow\nclick PersonalNewView/return_Button\nwait 0.1\n"
            + "click CoverNewView/ButtonLayout/Rank_Button\nshow\nclick ListNewView/allclose_Button\n"
            + Start + "wait 190\nclick PersonalNewView/closeBtn\nwait 0.1\nshow\n", 14);
        Clean(run);
        string[] shows = run.Out.Split("[ShowText]").Skip(1).ToArray();
        Assert.Contains("felix_icon: \"解锁新皮肤：菲利猫\"", shows[0]);
        Assert.Contains("timeCase/Time: \"00:00\"", shows[0]);
        Assert.Contains("[OneSelfView]", shows[1]);
        Assert.DoesNotContain("[PersonalNewView]", shows[1]);
        Assert.Contains("timeCase/Time: \"03:00\"", shows[1]);
        Assert.Contains("level 1 score 0 at (20.0, -25.0) Alive", shows[1]);
        // The same swallow gives the same share after Continue.
        foreach (string end in new[] { shows[0], shows[2] }.Select(s => After(s, "[PersonalNewView]")))
        {
            // The same swallow of the row gives +24 points and 24% progress after both rounds.
            Assert.Contains("Card: \"积分  +24\"", end);
            Assert.Contains("Progress_Slider: slider 0.24", end);
            Assert.Contains("Progress_Text: \"24%\"", end);
        }
        Assert.Contains("[ListNewView]", shows[3]);
        // The leaderboard total of 48 is the two +24 rounds together, since the third round starts
        // only after this show.
        Assert.Contains("mine-case/cord: \"48\"", shows[3]);
        Assert.Contains("[CoverNewView]", shows[4]);
        Assert.DoesNotContain("[PersonalNewView]", shows[4]);
        // The skin unlock is also logged on Err.
        Assert.Contains("菲利猫 unlocked!", run.Err);
    }

    // The rules the round rests on, in process.
    [Collection("Engine")]
    public class Rules
    {
        /// <summary>
        /// The subclass gives the test a public way to call CheckConsumable on a hole built by
        /// hand.
        /// </summary>
        class ConsumeProbe : HoleConsumeCtrl
        {
            public bool Check(Collider prop)
            {
                return CheckConsumable(prop);
            }
        }

        public Rules()
        {
            Engine.Init(1, Directory.CreateTempSubdirectory("single").FullName);
            // The scene type matters here, because the maximum hole level depends on whether the
            // mode is Battle.
            GarvedexGameKernel.Get<LocalDataMgr>().CurLoadSceneType = SceneType.Single;
        }

        static HoleData NewHole()
        {
            var data = new HoleData();
            // After ResetLevelData the hole is at level 1 with score 0.
            data.ResetLevelData();
            return data;
        }

        [Fact]
        public void HoleLevelsUpAtEachRequiredScoreUpToTheMaxLevel()
        {
            var hole = NewHole();
            // Score 7 is short of the next requirement, so the level stays at 1; one more point
            // (8) reaches level 2.
            hole.AddScore(7);
            hole.CheckLevelUp();
            Assert.Equal(1, hole.CurrentHoleLevel);
            hole.AddScore(1);
            hole.CheckLevelUp();
            Assert.Equal(2, hole.CurrentHoleLevel);
            Assert.Equal(2f, hole.CurrentHoleData.Radius);
            Assert.Equal(20, hole.NextHoleLevelData.RequiredScore);
            // Outside Battle the last table row (level 9) is never reached: the max is Count - 1 = 8.
            hole.AddScore(1000);
            // The check is repeated so that the large score can take the hole as far as it can
            // climb.
            for (int i = 0; i < 10; i++)
            {
                hole.CheckLevelUp();
            }
            Assert.Equal(8, GarvedexGameKernel.Get<LocalDataMgr>().MaxHoleLevel);
            Assert.Equal(8, hole.CurrentHoleLevel);
        }

        [Fact]
        public void AHoleTakesOnlyPropsBelowItsLevelWhollyInsideItsCircle()
        {
            // The circle sits on a child named SizeScaler under the hole, and the probe is bound
            // to the hole's control through InitComponent.
            var holeObject = new GameObject("Player");
            var ctrl = holeObject.AddComponent<BlackHoleCtrl>();
            ctrl.RegisterHoleData(NewHole());
            var scaler = new GameObject("SizeScaler");
            scaler.transform.SetParent(holeObject.transform);
            var circle = scaler.AddComponent<SphereCollider>();
            circle.radius = 1.5f;
            circle.isTrigger = true;
            var probe = scaler.AddComponent<ConsumeProbe>();
            probe.InitComponent(ctrl);

            Collider Place(string prefab, float x)
            {
                // Each prefab is instantiated at x on the ground line, and the collider checked is
                // the one on its first child.
                var prop = Object.Instantiate(Resources.Load<GameObject>("Prefabs/Scene/" + prefab), new Vector3(x, 0, 0), Quaternion.identity);
                return prop.transform.GetChild(0).GetComponent<Collider>();
            }
            // A person (level 0, 0.6 wide) fits while its far edge is within the radius.
            Assert.True(probe.Check(Place("Obj_People_200101", 0)));
            Assert.True(probe.Check(Place("Obj_People_200101", 1.1f)));
            Assert.False(probe.Check(Place("Obj_People_200101", 1.3f)));
            // A tree (level 1) needs a level-2 hole.
            var tree = Place("Obj_Tree_200301", 0);
            Assert.False(probe.Check(tree));
            // Eight points raise the hole to level 2, as traced in the levelling test, which makes
            // the same tree consumable.
            ctrl.HoleData.AddScore(8);
            ctrl.HoleData.CheckLevelUp();
            Assert.True(probe.Check(tree));
        }

        [Fact]
        public void CarsLeaveEachBornPointInTheTableOrder()
        {
            // InitCarData starts every born point again at the beginning of its list.
            CarData.InitCarData();
            Assert.Equal(new[] { "Car_300001", "Car_300002", "Car_300001" },
                new[] { CarData.GetBornCarId("CarBorn_1"), CarData.GetBornCarId("CarBorn_1"), CarData.GetBornCarId("CarBorn_1") });
            // CarBorn_2 gives 300001 twice while CarBorn_1 went 300001, 300002, 300001, so each
            // born point keeps its own place in its list.
            Assert.Equal("Car_300001", CarData.GetBornCarId("CarBorn_2"));
            Assert.Equal("Car_300001", CarData.GetBornCarId("CarBorn_2"));
        }
    }
}
