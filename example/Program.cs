/*
 * Drives the game from standard input. Main first builds the scene list and runs frames until one
 * passes without a scene load. It then hands each line to Run, which performs one command and
 * advances one more frame afterwards, except for an empty line or quit. Commands reach the scene
 * by object name through GameObject.Find, and through Engine's shared state: Controls for the
 * stick, ReleaseMouse for the click and Step for time. An error in a command, such as a missing
 * word, an unknown object or a bad number, is logged through Engine.Log and the loop goes on.
 */
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using Unity.Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Scene = Scenes.Scene;

namespace Example
{
    /// <summary>
    /// Does the host's part: fills the build list, loads Boot (or the scene named, with a Boot in
    /// debug mode in it) and turns each typed command into input followed by one frame.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            // FirstOrDefault gives null when no argument is passed, and Start takes null as Boot.
            Start(args.FirstOrDefault());
            string line;
            // Reading stops at end of input or as soon as Engine.Running turns false.
            while (Engine.Running && (line = Console.ReadLine()) != null)
                Run(line);
            // If input ran out while the game still runs, the game is still ended with a quit.
            if (Engine.Running)
                Application.Quit();
        }

        public static void Start(string sceneName)
        {
            // Clearing first lets Start be called again without doubling the list.
            Engine.Scenes.Clear();
            // Entries go in build-index order, and the casts (int)start below index this list, so
            // the Scene enum's values must match these positions.
            Engine.Scenes.Add(("Boot", () => SceneBuilder.BuildBoot(false)));
            Engine.Scenes.Add(("MainMenu", SceneBuilder.BuildMainMenu));
            for (var n = 1; n <= 8; n++)
            {
                // A for loop shares one variable across passes, so each lambda needs this copy to
                // keep its own level number.
                var level = n;
                Engine.Scenes.Add(($"Level{level}", () => SceneBuilder.BuildLevel(level)));
            }
            // Enum.Parse is case-sensitive and throws ArgumentException for a name not in Scene;
            // Start does not catch it.
            var start = sceneName == null ? Scene.Boot : Enum.Parse<Scene>(sceneName);
            if (start != Scene.Boot)
            {
                // The earlier builder is captured before the entry is replaced; a lambda that read
                // the list entry instead would call itself.
                var build = Engine.Scenes[(int)start].Build;
                Engine.Scenes[(int)start] = (sceneName, () =>
                {
                    SceneBuilder.BuildBoot(true);
                    build();
                });
            }
            SceneManager.LoadScene((int)start);
            // Step returns true for a frame that ended in a scene load, so this keeps stepping
            // through chained loads, such as Boot loading its scene to load.
            while (Engine.Step())
            {
            }
        }

        public static void Run(string line)
        {
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return;
            try
            {
                switch (words[0])
                {
                    case "click":
                        Find<Button>(words[1]).onClick.Invoke();
                        break;
                    // A name whose object has a Toggle takes a bool; any other name falls to the
                    // next case and is treated as a Slider.
                    case "set" when GameObject.Find(words[1])?.GetComponent<Toggle>() is Toggle toggle:
                        toggle.isOn = bool.Parse(words[2]);
                        break;
                    case "set":
                        Find<Slider>(words[1]).value = Number(words[2]);
                        break;
                    case "release":
                        Engine.ReleaseMouse();
                        break;
                    case "move":
                        // The value stays in Controls until the next move, so the stick stays held
                        // across frames; InputActions binds Move to this same path.
                        Engine.Controls["<Gamepad>/leftStick"] = new Vector2(Number(words[1]), Number(words[2]));
                        break;
                    case "wait":
                        // This runs round(seconds / deltaTime) - 1 frames, and the Step after the
                        // switch brings the total to round(seconds / deltaTime); with a deltaTime
                        // of 0.02, wait 1 gives 49 frames here plus 1.
                        for (var i = 1; i < Math.Round(Number(words[1]) / Time.deltaTime); i++)
                            Engine.Step();
                        break;
                    case "show":
                        Show();
                        break;
                    case "quit":
                        Application.Quit();
                        // Returns before the final Step, so no frame runs after quit.
                        return;
                    default:
                        Console.WriteLine($"unknown command: {words[0]}");
                        break;
                }
            }
            catch (Exception e)
            {
                // This also catches IndexOutOfRangeException from a command missing its words and
                // FormatException from unparsable numbers.
                Engine.Log(e);
            }
            Engine.Step();
        }

        /// <summary>
        /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
        /// </summary>
        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>
        /// GameObject.Find sees only active objects, so a control on a hidden panel is reported as
        /// missing.
        /// </summary>
        private static T Find<T>(string name) where T : class =>
            GameObject.Find(name)?.GetComponent<T>() ?? throw new ArgumentException($"no active {typeof(T).Name} {name}");

        private static void Show()
        {
            Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, cursor {Cursor.lockState}");
            foreach (var go in Engine.Objects.Where(o => o.activeInHierarchy))
            {
                var state = $"  {go.name} at {go.transform.position}";
                // Rotation is printed only when non-zero, which keeps unturned objects to a short
                // line.
                if (go.transform.rotation.eulerAngles.magnitude > 0)
                    state += $" turned {go.transform.rotation.eulerAngles}";
                if (go.TryGetComponent(out TMP_Text text))
                    state += $" text \"{text.text}\"";
                if (go.TryGetComponent(out Image image))
                    state += $" sprite {image.sprite?.name ?? "none"}";
                if (go.TryGetComponent(out Toggle toggle))
                    state += $" toggle {toggle.isOn}";
                if (go.TryGetComponent(out Slider slider))
                    state += $" slider {slider.value:F2}";
                if (go.TryGetComponent(out CinemachineCamera camera))
                    state += $" field of view {camera.Lens.FieldOfView:F1}";
                Console.WriteLine(state);
            }
        }
    }
}
