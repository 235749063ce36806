/*
 * xUnit tests that run the game end to end through Program on the stub engine, then check the
 * active scene, services, UI objects and the console log. The constructor sends Console output to
 * a StringWriter, which Count searches with a regex so log lines such as "Sfx plays Click" can be
 * counted. It also points Application.persistentDataPath at a temporary folder that Dispose
 * deletes. Start resets the engine and disposes the service locator before calling Program.Start,
 * so one test can restart the game and still read its own save. Parallel runs are turned off for
 * the assembly because the engine, console and locator are static and shared by all tests.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Example;
using Services;
using Services.Audio;
using Services.Controller;
using Services.LevelProgress;
using Services.PlayerProgress;
using Services.SaveLoad;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the game as the example does, with its save in a fresh folder, and drives
    /// it with the example's typed commands.
    /// </summary>
    public class GameTests : IDisposable
    {
        private readonly StringWriter _output = new StringWriter();
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own empty save folder.
        /// </summary>
        private readonly string _folder = Directory.CreateTempSubdirectory().FullName;

        public GameTests()
        {
            // The stub's getter creates and returns whatever folder is set here, so saves made by
            // the game land in it.
            Application.persistentDataPath = _folder;
            Console.SetOut(_output);
        }

        /// <summary>
        /// The delete is recursive, so save files written during the test go too.
        /// </summary>
        public void Dispose() => Directory.Delete(_folder, true);

        private static void Start(string scene = null)
        {
            // Engine.Reset runs first and then the locator is emptied, so Program.Start builds new
            // objects and services while the save folder is kept.
            Engine.Reset();
            ServiceLocator.Instance.Dispose();
            Program.Start(scene);
        }

        private static void Run(params string[] commands)
        {
            foreach (var command in commands)
                Program.Run(command);
        }

        /// <summary>
        /// Single throws when no object or several objects have the name; unlike GameObject.Find it
        /// also reaches inactive objects such as the bullet before launch or the hidden gate.
        /// </summary>
        private static GameObject Object(string name) => Engine.Objects.Single(o => o.name == name);
        /// <summary>
        /// Tests rely on this throwing InvalidOperationException when the service is absent, as
        /// after Quit.
        /// </summary>
        private static T Get<T>() where T : IService => ServiceLocator.Instance.Get<T>();
        private static string ActiveScene => SceneManager.GetActiveScene().name;
        /// <summary>
        /// Searches everything written since the test began, not just output from the last command.
        /// </summary>
        private int Count(string pattern) => Regex.Matches(_output.ToString(), pattern).Count;

        [Fact]
        public void BestResultPerLevelIsKept()
        {
            // (1,2,30) then (1,1,10): fewer stars lose even though faster, so 2 stars stay. Three
            // 3-star runs of 40, 35 and 50 then leave (3, 35), the shortest, and level 2 gets its
            // own entry.
            var progress = new PlayerProgressService();
            progress.Pass(new PassedLevel(1, 2, 30));
            progress.Pass(new PassedLevel(1, 1, 10));
            Assert.Equal(2, progress.PassedLevels.Single().Stars);
            progress.Pass(new PassedLevel(1, 3, 40));
            progress.Pass(new PassedLevel(1, 3, 35));
            progress.Pass(new PassedLevel(1, 3, 50));
            progress.Pass(new PassedLevel(2, 1, 50));
            var best = progress.PassedLevels.Single(l => l.Level == 1);
            Assert.Equal((3, 35f), (best.Stars, best.Duration));
        }

        [Fact]
        public void StartOpensMenuWithSavedProgressOrStaysInDebugScene()
        {
            // With an empty folder the game opens MainMenu with nothing passed; the pass is saved
            // explicitly so the second Start reads it from disk.
            Start();
            Assert.Equal("MainMenu", ActiveScene);
            Assert.Empty(Get<PlayerProgressService>().PassedLevels);
            Get<PlayerProgressService>().Pass(new PassedLevel(2, 3, 5));
            Get<SaveLoadService>().Save();

            Start();
            Run("click Play");
            // Level 2 shows its 3 saved stars, while an unplayed level shows an empty string.
            Assert.Equal("3", Object("Level2Stars").GetComponent<TMP_Text>().text);
            Assert.Equal("", Object("Level1Stars").GetComponent<TMP_Text>().text);
            Assert.True(Object("AudioManager").activeSelf);

            // Starting with a scene name stays in that scene rather than opening the menu, and
            // both services exist there; Get would throw if either were missing.
            Start("Level3");
            Run("wait 0.1");
            Assert.Equal("Level3", ActiveScene);
            Get<LevelProgressService>();
            Get<AudioManager>();
        }

        [Fact]
        public void MainMenuShowsPanelsPlaysSoundsAndQuits()
        {
            Start();
            // The menu theme starts exactly once at startup.
            Assert.Equal(1, Count("Music plays MenuTheme"));
            Run("click Play", "click Settings");
            Assert.NotNull(GameObject.Find("LevelListView"));
            Assert.NotNull(GameObject.Find("SettingsView"));
            // Each click plays the click sound once; both panels are open at the same time after
            // the two clicks.
            Assert.Equal(2, Count("Sfx plays Click"));
            Run("click Back");
            // Back hides the level list, and Find sees only active objects, so it gives null.
            Assert.Null(GameObject.Find("LevelListView"));

            var quitting = false;
            Application.quitting += () => quitting = true;
            Run("click Quit");
            Assert.True(quitting);
            // Quit ends the host loop, and afterwards the locator no longer gives an AudioManager.
            Assert.False(Engine.Running);
            Assert.Throws<InvalidOperationException>(() => Get<AudioManager>());
        }

        [Fact]
        public void SettingsSetInversionAndVolumes()
        {
            Start();
            Run("click Settings");
            Assert.Equal(1f, Object("MusicVolume").GetComponent<Slider>().value);
            // A slider at 0 gives 1e-4 rather than 0, the same floor that muting uses in
            // AudioServiceMutesAndUnmutes.
            Run("set Inverted true", "set MusicVolume 0.5", "set SfxVolume 0");
            Assert.True(Get<ControllerService>().Inverted);
            Assert.Equal(0.5f, Get<AudioManager>().MusicVolume, 0.001f);
            Assert.Equal(1e-4f, Get<AudioManager>().SfxVolume, 1e-6f);
            Run("click Back");
            Assert.Null(GameObject.Find("SettingsView"));
        }

        [Fact]
        public void LevelFlownStraightWinsWithRankS()
        {
            Start();
            // Before release the bullet is inactive and the cursor is locked.
            Run("click Play", "click Level1", "wait 0.5");
            var bullet = Object("Bullet");
            Assert.False(bullet.activeSelf);
            Assert.Equal(CursorLockMode.Locked, Cursor.lockState);

            // Releasing starts the flight: the start prompt goes, a first star is counted, the
            // trail shows and a particle clone appears.
            Run("release", "wait 1");
            Assert.Null(GameObject.Find("ClickToStart"));
            Assert.Equal(1, Get<LevelProgressService>().Stars);
            Assert.True(Object("Trail").activeSelf);
            Assert.NotNull(GameObject.Find("Particles(Clone)"));

            // After 1.5 s more, one 0.02 s frame moves the bullet 0.3 along z, a speed of 15 per
            // second when flying straight.
            Run("wait 1.5");
            var z = bullet.transform.position.z;
            Run("wait 0.02");
            Assert.Equal(0.3f, bullet.transform.position.z - z, 0.001f);
            Run("wait 1");
            // A second later the trail is off, the gate is hidden and three target hits have
            // sounded.
            Assert.False(Object("Trail").activeSelf);
            Assert.False(Object("Gate").activeSelf);
            Assert.Equal(3, Count("Sfx plays TargetHit"));

            Run("wait 4");
            Assert.Equal("RankS", Object("Rank").GetComponent<Image>().sprite.name);
            Assert.All(new[] { "Star1", "Star2", "Star3" },
                s => Assert.Equal("Star", Object(s).GetComponent<Image>().sprite.name));
            // The duration text has two decimals, such as 5.94.
            Assert.Matches(@"^5\.9\d$", Object("Duration").GetComponent<TMP_Text>().text);
            // A new SaveLoadService reads the file itself, so this proves the result reached disk
            // and was not only held in memory.
            var saved = new SaveLoadService().Load().PlayerProgress.PassedLevels.Single();
            Assert.Equal((1, 3), (saved.Level, saved.Stars));

            Run("click Next");
            Assert.Equal("Level2", ActiveScene);
        }

        [Fact]
        public void InversionTurnsTheOtherWayAndViewSettles()
        {
            // Each call restarts the game; "move 0 1" holds the stick up before release, and 0.1 s
            // of flight shows which way it pitched.
            float HeightAfterPitch(string inverted)
            {
                Start();
                Run("click Settings", $"set Inverted {inverted}", "click Play", "click Level1", "move 0 1", "release",
                    "wait 0.1");
                return Object("Bullet").transform.position.y;
            }

            // Not inverted, pushing up sends the bullet below 0; inverted, it climbs.
            Assert.True(HeightAfterPitch("false") < 0);
            Assert.True(HeightAfterPitch("true") > 0);
            // The camera from the last, inverted run widens to at least 80 at launch and settles
            // back to exactly 60 six seconds later.
            var camera = Object("Camera").GetComponent<CinemachineCamera>();
            Assert.True(camera.Lens.FieldOfView >= 80);
            Run("wait 6");
            Assert.Equal(60, camera.Lens.FieldOfView);
        }

        [Fact]
        public void CrashMutesWhooshStopsBulletAndRetryReloads()
        {
            Start("Level2");
            // Steering left after release crashes within a second: the obstacle's sound is muted
            // once, the crash plays once and the lose popup shows.
            Run("move -1 0", "release", "wait 1");
            Assert.Equal(1, Count("RotatingObstacle muted"));
            Assert.Equal(1, Count("Sfx plays Crash"));
            Assert.NotNull(GameObject.Find("LoosePopUp"));
            var position = Object("Bullet").transform.position;
            // Half a second later the bullet has not moved at all, so the crash stops it.
            Run("wait 0.5");
            Assert.Equal(position, Object("Bullet").transform.position);

            Run("click Retry");
            Assert.Equal("Level2", ActiveScene);
            Assert.Null(GameObject.Find("LoosePopUp"));
            Assert.Equal(0, Get<LevelProgressService>().Stars);
            // Object's Single also proves only one AudioManager object exists after the reload,
            // and the locator gives that same instance.
            Assert.Same(Object("AudioManager").GetComponent<AudioManager>(), Get<AudioManager>());
        }

        [Fact]
        public void SlowerFinishGetsLowerRankWithoutExtraStar()
        {
            Start("Level1");
            // Weaving right and left makes this run slower than the straight one, giving RankA, a
            // null third star sprite and 2 stars saved.
            Run("release", "wait 3.2", "move 1 0", "wait 1", "move -1 0", "wait 2", "move 1 0", "wait 1", "move 0 0",
                "wait 4");
            Assert.Equal("RankA", Object("Rank").GetComponent<Image>().sprite.name);
            Assert.Null(Object("Star3").GetComponent<Image>().sprite);
            Assert.Equal(2, Get<PlayerProgressService>().PassedLevels.Single().Stars);
        }

        [Fact]
        public void ObstaclesAndTargetsMove()
        {
            Start("Level1");
            Run("wait 1");
            var moving = Object("MovingObstacle").transform;
            var target = Object("StarTarget").transform;
            // After one second the moving obstacle is near x 7, within 0.1; the star target has
            // risen and turned, and the rotating obstacle has turned about y.
            Assert.Equal(7f, moving.position.x, 0.1f);
            Assert.True(target.position.y > 0);
            Assert.True(target.rotation.eulerAngles.y > 0);
            Assert.True(Object("RotatingObstacle").transform.rotation.eulerAngles.y > 0);
            Run("wait 1.5");
            // By 2.5 s it has reached about x 8.
            Assert.Equal(8f, moving.position.x, 0.1f);
        }

        [Fact]
        public void AudioServiceMutesAndUnmutes()
        {
            Start();
            var audio = Get<AudioManager>();
            audio.MuteMusic();
            audio.MuteSfx();
            Assert.False(audio.IsMusicOn || audio.IsSfxOn);
            // Muting leaves the volume at the 1e-4 floor, and unmuting brings both volumes back to
            // 1.
            Assert.Equal(1e-4f, audio.MusicVolume, 1e-6f);
            audio.UnmuteMusic();
            audio.UnmuteSfx();
            Assert.True(audio.IsMusicOn && audio.IsSfxOn);
            Assert.Equal((1f, 1f), (audio.MusicVolume, audio.SfxVolume));
        }
    }
}
