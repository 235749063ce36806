/*
 * Builds each scene in code: it creates GameObjects and components, then writes their private
 * serialized fields through reflection in Add, so the game's scripts get the references a scene
 * file would give them. Program registers BuildBoot, BuildMainMenu and BuildLevel in the engine's
 * scene list, and Engine.Load runs the one for the scene being loaded. Objects are wired by
 * passing in components returned by earlier steps, so each builder creates a referenced object
 * before the one that holds it. Panels and pop-ups are switched off after their fields are set,
 * and Load skips waking objects that are inactive.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Audio;
using Bootstrap;
using Bullet;
using Obstacles;
using Obstacles.View;
using Rating;
using Scenes;
using Services.Audio;
using Targets;
using TMPro;
using UI.Level;
using UI.MainMenu;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Utils;

namespace Example
{
    /// <summary>
    /// Builds each scene's objects and sets their serialized fields, as Unity's scene files would.
    /// Art is a blank placeholder: AudioClips and Sprites with a name and no data.
    /// </summary>
    public static class SceneBuilder
    {
        public static void BuildBoot(bool debugMode)
        {
            var manager = Make("AudioManager");
            // Both sources are children of AudioManager, so Engine.DestroyNow removes them along
            // with it.
            var audioManager = Add<AudioManager>(manager,
                ("_audioMixer", new AudioMixer("MusicVolume", "SfxVolume")),
                ("_musicSource", Make("Music", parent: manager).AddComponent<AudioSource>()),
                ("_sfxSource", Make("Sfx", parent: manager).AddComponent<AudioSource>()));
            // debugMode is false when Boot is its own scene and true when Program builds Boot into
            // another start scene.
            Add<Boot>(Make("Boot"), ("_sceneToLoad", Scene.MainMenu), ("_audioManager", audioManager),
                ("_debugMode", debugMode));
        }

        public static void BuildMainMenu()
        {
            // One click clip is shared by the three menu buttons.
            var click = new AudioClip("Click");
            // Only these three buttons get a ButtonSound; buttons from MakeButton, in the level
            // list and settings, have none.
            Button MenuButton(string name)
            {
                var go = Make(name);
                var button = go.AddComponent<Button>();
                Add<ButtonSound>(go, ("_musicClip", click));
                return button;
            }

            // There are eight buttons and eight star texts because LevelListView sends button i to
            // Level1 + i and writes a passed level n into text n - 1.
            var levelList = Make("LevelListView");
            var levelListView = Add<LevelListView>(levelList,
                ("_levelButtons", Enumerable.Range(1, 8).Select(i => MakeButton($"Level{i}", levelList)).ToList()),
                ("_starsTexts", Enumerable.Range(1, 8).Select(i => Make($"Level{i}Stars", parent: levelList)
                    .AddComponent<TMP_Text>()).ToList()),
                ("_backButton", MakeButton("Back", levelList)));
            // While the panel is inactive, LevelListView.Start, which reads player progress,
            // cannot run.
            levelList.SetActive(false);

            var settings = Make("SettingsView");
            var settingsView = Add<SettingsView>(settings,
                ("_invertedToggle", Make("Inverted", parent: settings).AddComponent<Toggle>()),
                ("_musicVolumeSlider", Make("MusicVolume", parent: settings).AddComponent<Slider>()),
                ("_sfxVolumeSlider", Make("SfxVolume", parent: settings).AddComponent<Slider>()),
                ("_backButton", MakeButton("Back", settings)));
            settings.SetActive(false);

            // Both panels are built above because MainMenuView holds them.
            Add<MainMenuView>(Make("MainMenuView"), ("_playButton", MenuButton("Play")),
                ("_settingsButton", MenuButton("Settings")), ("_quitButton", MenuButton("Quit")),
                ("_levelListView", levelListView), ("_settingsView", settingsView));
            Add<MainMenuMusic>(Make("MainMenuMusic"), ("_musicClip", new AudioClip("MenuTheme")));
        }

        /// <summary>
        /// One layout for every level. Flown straight, the bullet (speed 10) meets the star target,
        /// the speed target (+5), the pass target that opens the gate, and the finish at about 5.9 s.
        /// </summary>
        public static void BuildLevel(int level)
        {
            // Timings are given only for S, A, B and C, while _ratingSprites gets a sprite for
            // every value of the enum; the straight flight's 5.9 s is below the S timing of 6.5.
            var win = Make("WinPopUp");
            var winPopUp = Add<WinPopUp>(win, ("_nextButton", MakeButton("Next", win)),
                ("_mainMenuButton", MakeButton("MainMenu", win)),
                ("_duration", Make("Duration", parent: win).AddComponent<TMP_Text>()),
                ("_starImage", Enumerable.Range(1, 3).Select(i => Make($"Star{i}", parent: win)
                    .AddComponent<Image>()).ToList()),
                ("_starSprite", new Sprite("Star")),
                ("_timings", new List<SerializedPair<JapanRatingDrochile, float>>
                {
                    Pair(JapanRatingDrochile.S, 6.5f), Pair(JapanRatingDrochile.A, 8f),
                    Pair(JapanRatingDrochile.B, 10f), Pair(JapanRatingDrochile.C, 12f),
                }),
                ("_ratingImage", Make("Rank", parent: win).AddComponent<Image>()),
                ("_ratingSprites", Enum.GetValues<JapanRatingDrochile>()
                    .Select(rank => Pair(rank, new Sprite($"Rank{rank}"))).ToList()));
            win.SetActive(false);

            var lose = Make("LoosePopUp");
            var loosePopUp = Add<LoosePopUp>(lose, ("_retryButton", MakeButton("Retry", lose)),
                ("_mainMenuButton", MakeButton("MainMenu", lose)));
            lose.SetActive(false);
            // HUD is built after both pop-ups because it holds them.
            var hud = Add<HUD>(Make("HUD"), ("_winPopUp", winPopUp), ("_loosePopUp", loosePopUp));

            var clickToStart = Make("ClickToStart");
            clickToStart.AddComponent<TMP_Text>().text = "Click to start";
            // The trail starts hidden and is turned on only by BulletStarTrail.
            var trail = Make("Trail");
            trail.SetActive(false);
            var camera = Make("Camera").AddComponent<CinemachineCamera>();
            camera.Lens.FieldOfView = 60;

            // The bullet starts at the origin on the x = 0 line of the targets. With radius 0.5
            // and target depth 1, it touches each target at z - 1: the star at 0.9 s and the speed
            // target at 1.9 s. From there, at speed 15, it covers 60 units to the finish in 4.0 s,
            // 5.9 s in all.
            var bullet = Make("Bullet");
            bullet.AddComponent<CharacterController>().radius = 0.5f;
            Add<BulletMovement>(bullet, ("_moveSpeed", 10f), ("_rotationSpeed", 90f),
                ("_toDisable", new List<GameObject> { trail }), ("_camera", camera),
                ("_audioClip", new AudioClip("Crash")));
            Add<BulletCollisionDetector>(bullet);
            Add<BulletDeath>(bullet);
            Add<BulletStarTrail>(bullet, ("_trail", trail));

            var particles = Make("Particles");
            particles.SetActive(false);
            // One particles object and one clip are shared by all three consumable targets.
            var targetSound = new AudioClip("TargetHit");
            (string, object)[] Consumable(params (string, object)[] fields) =>
                fields.Append(("_particleSystem", particles)).Append(("_audioClip", targetSound)).ToArray();

            // The gate is made first because the pass target holds it; it stands across the path
            // at z 35, 5 units past the pass target.
            var gate = Obstacle("Gate", new Vector3(0, 0, 35), new Vector3(6, 6, 1));
            Target<LevelStarTarget>("StarTarget", 10, Consumable());
            Target<SpeedGiverTarget>("SpeedTarget", 20, Consumable(("_speedIncreaseValue", 5f)));
            Target<ObstaclePassTarget>("PassTarget", 30, Consumable(("_obstacle", gate)));
            // The finish gets no consumable fields, so no particles or sound.
            Target<LevelPassTarget>("Finish", 80);

            Add<MovingObstacle>(Obstacle("MovingObstacle", new Vector3(5, 0, 5), new Vector3(3, 3, 3)),
                ("_speed", 2f), ("_direction", new Vector3(1, 0, 0)), ("_distance", 4f));
            // This box spans x from -6.5 to -3.5, clear of the bullet's path at x 0.
            var rotating = Obstacle("RotatingObstacle", new Vector3(-5, 0, 5), new Vector3(3, 3, 3));
            Add<RotatingObstacle>(rotating, ("_rotateSpeed", 90f), ("_rotateDirection", new Vector3(0, 1, 0)));
            // playOnAwake stays at its default of true, so the looping whoosh starts when the
            // source is enabled.
            var whoosh = rotating.AddComponent<AudioSource>();
            whoosh.clip = new AudioClip("Whoosh");
            whoosh.loop = true;
            Add<ObstacleWhooshSfx>(rotating, ("_audioSource", whoosh));

            // Level counts from 1, so Level1 + level is the next level: level 3 gives Level4, and
            // level 8 returns to MainMenu.
            Add<Level>(Make("Level"), ("_level", level),
                ("_nextScene", level < 8 ? Scene.Level1 + level : Scene.MainMenu), ("_hud", hud),
                ("_bullet", bullet), ("_startingLevel", clickToStart));
        }

        /// <summary>
        /// The position is in world space and is set before parenting; a null parent leaves the
        /// object at the root.
        /// </summary>
        private static GameObject Make(string name, Vector3 position = default, GameObject parent = null)
        {
            var go = new GameObject(name);
            go.transform.position = position;
            go.transform.SetParent(parent?.transform);
            return go;
        }

        private static Button MakeButton(string name, GameObject parent) =>
            Make(name, parent: parent).AddComponent<Button>();

        private static GameObject Obstacle(string name, Vector3 position, Vector3 size)
        {
            var go = Make(name, position);
            go.AddComponent<BoxCollider>().size = size;
            return go;
        }

        /// <summary>
        /// Each target sits on the bullet's line at x 0, 2 by 2 across and 1 deep.
        /// </summary>
        private static void Target<T>(string name, float z, params (string, object)[] fields)
            where T : Component, new()
        {
            var go = Obstacle(name, new Vector3(0, 0, z), new Vector3(2, 2, 1));
            Add<TargetBreathAnimation>(go);
            Add<T>(go, fields);
        }

        private static SerializedPair<JapanRatingDrochile, T> Pair<T>(JapanRatingDrochile key, T value) =>
            new SerializedPair<JapanRatingDrochile, T> { Key = key, Value = value };

        /// <summary>Adds a component and sets its serialized fields, private ones of base classes too.</summary>
        private static T Add<T>(GameObject go, params (string Name, object Value)[] fields) where T : Component, new()
        {
            // Engine.Load calls Awake and OnEnable only after the whole builder has run, so fields
            // set here are seen there by any behaviour not woken during the build.
            var component = go.AddComponent<T>();
            foreach (var (name, value) in fields)
            {
                // The search restarts at T for each field, so it always begins at the most derived
                // type.
                var type = typeof(T);
                FieldInfo field;
                // With DeclaredOnly and NonPublic, GetField finds only non-public fields declared
                // on the type asked, hence the walk up BaseType; public fields are never matched.
                while ((field = type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) == null)
                    type = type.BaseType ?? throw new MissingFieldException(typeof(T).Name, name);
                // SetValue throws ArgumentException when the value's type does not fit the field.
                field.SetValue(component, value);
            }
            return component;
        }
    }
}
