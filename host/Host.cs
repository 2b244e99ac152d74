// The host's part: scene registration, persistent objects, the frame loop and the typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace YatzyHost
{
    /// <summary>
    /// Runs the game without a window: each command from Execute acts on the scene, then Engine
    /// advances one fixed frame, so the effects of a click are in place by the next show.
    /// </summary>
    public static class Host
    {
        /// <summary>
        /// One thirtieth of a second per frame; Wait uses this step to turn seconds into a count of
        /// frames.
        /// </summary>
        public const float FrameTime = 1f / 30f;

        /// <summary>Registers the scenes, makes the objects that persist across scenes and loads MainMenu.</summary>
        public static void Boot()
        {
            // Verbose logging is on only when the variable is exactly "1"; any other value, or no
            // variable at all, leaves it off.
            Debug.verbose = Environment.GetEnvironmentVariable("YATZY_VERBOSE") == "1";
            // The handler is set before the scenes are registered and built, so messages logged
            // while building them already go through Log.
            Debug.handler = Log;
            Scenes.Register();
            // The persistent objects exist before the first scene load, so they are already there
            // when MainMenu's objects start.
            Engine.Build(Scenes.Persistent);
            UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
            // Two frames run right after the load, so MainMenu has been updated before the first
            // command arrives.
            Frames(2);
        }

        /// <summary>
        /// Warnings, errors and exceptions always go to standard error, prefixed with their type;
        /// plain messages print only in verbose mode or when they start with "[", so "[score] 12"
        /// always prints while "rolled" needs verbose mode.
        /// </summary>
        static void Log(LogType type, string text)
        {
            if (type != LogType.Log) Console.Error.WriteLine(type + ": " + text);
            else if (Debug.verbose || text.StartsWith("[")) Console.WriteLine(text);
        }

        public static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Engine.Frame(FrameTime);
        }

        /// <summary>
        /// Rounds to whole frames: 1 second is 30 frames, 0.01 seconds rounds to 0 frames, and a
        /// negative time runs no frame.
        /// </summary>
        public static void Wait(float seconds) { Frames(Mathf.RoundToInt(seconds / FrameTime)); }

        public static void Quit()
        {
            // The quit hooks are broadcast before PlayerPrefs.Save, so values a handler stores
            // while quitting are written too.
            Engine.Broadcast("OnApplicationQuit", null);
            PlayerPrefs.Save();
        }

        /// <summary>Runs one typed command, then one frame. Returns false on quit.</summary>
        public static bool Execute(string line, TextWriter output)
        {
            // The split gives at most three parts, and the third keeps the rest of the line with
            // its spaces, which type uses as its text.
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            // A blank line does nothing and runs no frame.
            if (parts.Length == 0) return true;
            // A name may hold spaces: click takes the rest of the line, select all but its last word.
            if (parts[0] == "click" && parts.Length > 1) parts = new[] { parts[0], line.Trim().Substring(6).Trim() };
            if (parts[0] == "select" && parts.Length > 2)
            {
                // "select " is 7 characters. For "select Rules Dropdown 2" the rest is "Rules
                // Dropdown 2"; the cut at the last space gives the name "Rules Dropdown" and the
                // value "2".
                string rest = line.Trim().Substring(7).Trim();
                int cut = rest.LastIndexOf(' ');
                parts = new[] { parts[0], rest.Substring(0, cut), rest.Substring(cut + 1) };
            }
            switch (parts[0])
            {
                case "show": Show(output); break;
                case "click": Act(parts, 2, output, go => Click(go, output)); break;
                case "type": Act(parts, 2, output, go => Type(go, parts.Length > 2 ? parts[2] : "", output)); break;
                case "select": Act(parts, 3, output, go => Select(go, parts[2], output)); break;
                case "wait":
                    if (float.TryParse(parts.Length > 1 ? parts[1] : "1", NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds)) Wait(seconds);
                    else output.WriteLine("usage: wait SECONDS");
                    break;
                case "pause": Engine.Broadcast("OnApplicationPause", true); break;
                case "resume": Engine.Broadcast("OnApplicationPause", false); break;
                // Returns before the frame, so nothing more runs after quit.
                case "quit": return false;
                default: output.WriteLine("unknown command: " + parts[0]); break;
            }
            // Also runs after unknown commands and after commands that printed a usage or
            // not-found message.
            Frames(1);
            return true;
        }

        /// <summary>
        /// count is the smallest number of parts the command needs. For example, "select Dice" has
        /// 2 of the 3 parts and gets "usage: select NAME VALUE".
        /// </summary>
        static void Act(string[] parts, int count, TextWriter output, Action<GameObject> action)
        {
            if (parts.Length < count) { output.WriteLine("usage: " + parts[0] + (count == 2 ? " NAME" : " NAME VALUE")); return; }
            GameObject go = Find(parts[1]);
            if (go == null) { output.WriteLine("not found: " + parts[1]); return; }
            // As in Unity, an exception in an input handler is logged and the game goes on.
            try { action(go); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>
        /// Builds the slash-separated path from the root down, for example "GameCanvas/Throw/Text".
        /// </summary>
        public static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

        /// <summary>The active object with that name or path end.</summary>
        public static GameObject Find(string name)
        {
            var all = UnityEngine.Object.FindObjectsOfType<GameObject>();
            // An exact name wins over a path ending. The ending must start at a slash, so "Die"
            // matches ".../Dice/Die" but not "BigDie", and the leading "/" lets a full path from
            // the root match too. Among several matches, the first in the returned array wins.
            return all.FirstOrDefault(g => g.name == name) ?? all.FirstOrDefault(g => ("/" + PathOf(g.transform)).EndsWith("/" + name));
        }

        static void Click(GameObject go, TextWriter output)
        {
            // Objects that UIClick.Click does not handle get OnMouseDown instead;
            // DontRequireReceiver lets objects without that method ignore it.
            if (!UIClick.Click(go)) go.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
        }

        static void Type(GameObject go, string text, TextWriter output)
        {
            InputField field = go.GetComponent<InputField>();
            if (field == null) { output.WriteLine("no input field: " + go.name); return; }
            field.text = text;
            // onEndEdit is invoked by hand with the new text, as when the user finishes editing.
            field.onEndEdit.Invoke(text);
        }

        static void Select(GameObject go, string value, TextWriter output)
        {
            Dropdown dropdown = go.GetComponent<Dropdown>();
            // The value must parse as an integer, and it is assigned to the dropdown as the option
            // index.
            if (dropdown == null) output.WriteLine("no dropdown: " + go.name);
            else if (!int.TryParse(value, out int index)) output.WriteLine("usage: select NAME NUMBER");
            else dropdown.value = index;
        }

        /// <summary>Prints each active text, input field and button by its path, then the dice faces.</summary>
        public static void Show(TextWriter output)
        {
            foreach (GameObject go in UnityEngine.Object.FindObjectsOfType<GameObject>())
            {
                // Objects that UIClick.IsReachable rejects are not printed.
                if (!UIClick.IsReachable(go)) continue;
                string path = PathOf(go.transform);
                InputField field = go.GetComponent<InputField>();
                Button button = go.GetComponent<Button>();
                Text text = go.GetComponent<Text>();
                // An input field takes precedence over a button, and a button over a text. Texts
                // inside a button or field are skipped, because they already appear as the
                // button's label or the field's value, and empty or disabled texts are skipped
                // too. A button is marked disabled if it is not interactable or its component is
                // off.
                if (field != null) output.WriteLine(path + " [input] " + field.text);
                else if (button != null) output.WriteLine(path + " [button" + (button.IsInteractable() && button.enabled ? "" : ", disabled") + "] " + Label(go));
                else if (text != null && text.enabled && go.GetComponentInParent<Button>() == null && go.GetComponentInParent<InputField>() == null && text.text.Length > 0)
                    output.WriteLine(path + ": " + text.text);
            }
            // Without a YatzyGame object, as in the menus or the shop, only the UI lines are
            // printed.
            YatzyGame game = UnityEngine.Object.FindObjectOfType<YatzyGame>();
            if (game == null) return;
            // Held dice are marked with *; die N is clicked as "Dice N/Die".
            var visuals = UnityEngine.Object.FindObjectOfType<YatzyGUIController>()?.dice;
            // Each face prints as its number, for example "dice: 3 5* 5* 1 6" when dice 2 and 3
            // are held. If there is no visual list, or it is shorter, the marks are dropped and
            // the faces still print.
            output.WriteLine("dice: " + string.Join(" ", game.GetDiceFaces().Select((d, i) =>
                (int)d + (visuals != null && i < visuals.Count && visuals[i] != null && visuals[i].Selected ? "*" : ""))));
            // The player number is shown 1-based, so currentPlayerTurn 0 prints as "player 1".
            output.WriteLine("turn: player " + (game.currentPlayerTurn + 1) + ", throws " + game.diceThrown + ", " + game.gameState);
        }

        static string Label(GameObject go)
        {
            // The label is every enabled, non-empty Text on the button or below it, joined by
            // spaces.
            return string.Join(" ", go.GetComponentsInChildren<Text>().Where(t => t.enabled && t.text.Length > 0).Select(t => t.text));
        }
    }
}
