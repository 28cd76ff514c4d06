// Stand-in for the input devices and the screen: the player reads one command a line (wait, click,
// type, choose, input, screen, quit) and prints what it is asked to show. `click` takes an object's
// name or path, or else the label or picture a button shows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine.UI;

namespace UnityEngine.StandIn
{
    public static partial class Player
    {
        /// <summary>Reads commands until `quit` or the end of input, then quits the game.</summary>
        public static void Run(TextReader input)
        {
            string line;
            while (!Quit && (line = input.ReadLine()) != null)
                Execute(line);
            QuitGame();
        }

        public static void Execute(string line)
        {
            string[] parts = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 0 || parts[0].StartsWith("#")) return;
            string arg = parts.Length > 1 ? parts[1] : null;
            string rest = parts.Length > 2 ? parts[2] : "";
            switch (parts[0])
            {
                case "wait": Wait(float.Parse(arg ?? "0", CultureInfo.InvariantCulture)); return;
                case "screen": Out.Write(Screen()); return;
                case "quit": QuitGame(); return;
                case "click": Click(arg + (rest != "" ? " " + rest : "")); break;
                case "type": Type(arg, rest); break;
                case "choose": Choose(arg, rest); break;
                case "input": InputSystem.InputStandIn.Perform(arg, rest == "" ? null : rest); break;
                default: Out.WriteLine($"unknown command '{parts[0]}' (wait, click, type, choose, input, screen, quit)"); return;
            }
            Frame();
        }

        static T FindActive<T>(string path) where T : Component => Actives<T>(path).FirstOrDefault();

        static IEnumerable<T> Actives<T>(string path) where T : Component =>
            Roots().SelectMany(r => r.Walk(false)).Where(g => Matches(g, path))
                .Select(g => g.GetComponent<T>()).Where(c => c && (!(c is Behaviour b) || b.enabled));

        /// <summary>`click NAME#N` takes the Nth of the buttons that share that name or label (answer buttons without text).</summary>
        static void Click(string name)
        {
            string key = name;
            int n = 1, hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out int k)) { key = name.Substring(0, hash); n = k; }
            Button button = Actives<Button>(key).Skip(n - 1).FirstOrDefault() ?? Labelled(key).Skip(n - 1).FirstOrDefault();
            if (!button) { Out.WriteLine($"no active button '{name}'"); return; }
            if (!button.IsInteractable()) { Out.WriteLine($"button '{name}' is not interactable"); return; }
            button.OnPointerClick(new EventSystems.PointerEventData(null));
        }

        /// <summary>
        /// The active, enabled buttons whose own or child text reads that label, or whose own or child
        /// picture is named so (the user clicks what they read or see).
        /// </summary>
        static IEnumerable<Button> Labelled(string label) =>
            Roots().SelectMany(r => r.Walk(false)).Select(g => g.GetComponent<Button>())
                .Where(b => b && b.enabled && (b.GetComponentsInChildren<TMP_Text>().Any(t => t.enabled && t.text == label)
                    || b.GetComponentsInChildren<Image>().Any(i => i.enabled && i.sprite && i.sprite.name == label)));

        static void Type(string name, string text)
        {
            TMP_InputField field = FindActive<TMP_InputField>(name);
            if (!field) { Out.WriteLine($"no active input field '{name}'"); return; }
            field.text = text;
            field.onEndEdit.Invoke(field.text);
        }

        static void Choose(string name, string value)
        {
            int index = int.Parse(value, CultureInfo.InvariantCulture);
            TMP_Dropdown dropdown = FindActive<TMP_Dropdown>(name);
            Toggle toggle = FindActive<Toggle>(name);
            Slider slider = FindActive<Slider>(name);
            if (dropdown) dropdown.value = index;
            else if (toggle) toggle.isOn = index != 0;
            else if (slider) slider.value = index;
            else Out.WriteLine($"no active dropdown, toggle or slider '{name}'");
        }

        /// <summary>Each active UI object that shows something, indented by hierarchy.</summary>
        public static string Screen()
        {
            var sb = new System.Text.StringBuilder();
            foreach (GameObject root in Roots().ToList()) Describe(root, 0, sb);
            return sb.ToString();
        }

        static void Describe(GameObject g, int depth, System.Text.StringBuilder sb)
        {
            if (!g.activeInHierarchy) return;
            CanvasGroup group = g.GetComponent<CanvasGroup>();
            if (group && group.enabled && group.alpha <= 0f) return;
            Vector3 scale = g.transform.localScale;
            if (scale.x == 0f || scale.y == 0f) return;
            var shown = new List<string>();
            foreach (Component c in g.components)
            {
                if (c is Behaviour b && !b.enabled) continue;
                switch (c)
                {
                    case TMP_Text t: shown.Add($"\"{t.text.Replace("\n", "\\n")}\"{Alpha(t)}"); break;
                    case Text t: shown.Add($"\"{t.text.Replace("\n", "\\n")}\"{Alpha(t)}"); break;
                    case Image i: shown.Add($"[image{(i.sprite ? " " + i.sprite.name : "")}{(i.type == Image.Type.Filled ? $" fill {i.fillAmount:0.##}" : "")}]{Alpha(i)}"); break;
                    case Button bt: shown.Add(bt.IsInteractable() ? "[button]" : "[button, disabled]"); break;
                    case TMP_InputField f: shown.Add($"[input \"{f.text}\"]"); break;
                    case TMP_Dropdown d: shown.Add($"[dropdown {d.value}: {(d.value < d.options.Count ? d.options[d.value].text : "")}]"); break;
                    case Toggle t: shown.Add(t.isOn ? "[toggle on]" : "[toggle off]"); break;
                    case Slider s: shown.Add($"[slider {s.value:0.##}]"); break;
                }
            }
            if (shown.Count > 0)
            {
                sb.Append(' ', depth * 2).Append(g.name).Append(' ').AppendLine(string.Join(" ", shown));
                depth++;
            }
            foreach (Transform child in g.transform.children.ToList()) Describe(child.gameObject, depth, sb);
        }

        static string Alpha(Graphic g) => g.color.a < 0.995f ? $" (alpha {g.color.a:0.00})" : "";
    }
}
