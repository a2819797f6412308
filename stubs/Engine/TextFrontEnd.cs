// Stand-in for the screen and the player's hands (not the game): a text front end over the engine
// stand-in. Commands: show, click PATH, type PATH TEXT, wait SECONDS, quit. PATH is the object's
// path from its scene root, e.g. UIRoot/LoginUI/BtnQuickGame; the k-th of several siblings with
// the same name is NAME#k (k >= 2), as `show` prints it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class TextFrontEnd
    {
        const int FramesAfterCommand = 5;

        /// <summary>Runs one command, then a few frames so queued events are delivered; returns its output.</summary>
        public static string Execute(string commandLine)
        {
            string line = commandLine.Trim();
            int space = line.IndexOf(' ');
            string command = space < 0 ? line : line.Substring(0, space);
            string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
            string output;
            switch (command)
            {
                case "show": output = Show(); break;
                case "click": output = Click(rest); break;
                case "type": output = Type(rest); break;
                case "wait":
                    float seconds;
                    if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
                        return "wait needs a number of seconds";
                    EngineLoop.Run(seconds);
                    output = "waited " + rest + " s";
                    break;
                case "quit":
                    Application.Quit();
                    return "bye";
                default:
                    return "unknown command '" + command + "' (show, click PATH, type PATH TEXT, wait SECONDS, quit)";
            }
            for (int i = 0; i < FramesAfterCommand; i++) EngineLoop.Frame();
            return output;
        }

        /// <summary>Reads commands until quit, the end of the input, or Application.Quit.</summary>
        public static void Run(TextReader input, TextWriter output)
        {
            string line;
            while (!Application.quitRequested && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0) continue;
                output.WriteLine(Execute(line));
                output.Flush();
            }
            // The program ends: as Unity does on quitting, every object is destroyed (OnDisable, OnDestroy).
            foreach (GameObject go in Roots()) EngineLoop.DestroyNow(go);
        }

        static List<GameObject> Roots()
        {
            return EngineLoop.objects.FindAll(go => go.transform.parent == null && !go.m_destroyed);
        }

        /// <summary>Names as show prints them: the k-th sibling of one name gets "#k".</summary>
        static string Label(GameObject go, List<GameObject> siblings)
        {
            int k = 0;
            foreach (GameObject s in siblings)
            {
                if (s.name == go.name) k++;
                if (s == (object)go) break;
            }
            return k > 1 ? go.name + "#" + k : go.name;
        }

        static List<GameObject> Children(GameObject go)
        {
            return go.transform.children.ConvertAll(t => t.gameObject);
        }

        /// <summary>Finds an object by its shown path without creating anything.</summary>
        static GameObject Resolve(string path)
        {
            List<GameObject> level = Roots();
            GameObject found = null;
            foreach (string part in path.Split('/'))
            {
                found = level.Find(go => Label(go, level) == part);
                if (found == null) return null;
                level = Children(found);
            }
            return found;
        }

        static string Show()
        {
            StringBuilder sb = new StringBuilder();
            List<string> audio = new List<string>();
            List<GameObject> roots = Roots();
            foreach (GameObject root in roots) Visit(root, Label(root, roots), sb, audio);
            foreach (string a in audio) sb.AppendLine(a);
            return sb.Length == 0 ? "(nothing shown)" : sb.ToString().TrimEnd('\n', '\r');
        }

        static void Visit(GameObject go, string path, StringBuilder sb, List<string> audio)
        {
            if (!go.activeInHierarchy) return;
            StringBuilder line = new StringBuilder();
            string button = "";
            foreach (Component c in go.components)
            {
                Behaviour b = c as Behaviour;
                if (b == null || !b.enabled) continue;
                if (c is Text && ((Text)c).text.Length > 0)
                    line.Append(" \"").Append(((Text)c).text.Replace("\r", "").Replace("\n", "\\n")).Append('"');
                else if (c is InputField) line.Append(" <input: ").Append(((InputField)c).text).Append('>');
                else if (c is Image && ((Image)c).sprite != null) line.Append(" (").Append(((Image)c).sprite.name).Append(')');
                else if (c is Slider) line.Append(" =").Append(((Slider)c).value.ToString("0.##", CultureInfo.InvariantCulture));
                else if (c is Button) button = ((Button)c).interactable ? " [button]" : " [button off]";
                else if (c is AudioSource && ((AudioSource)c).PlayingClip != null)
                    audio.Add("audio " + path + ": " + ((AudioSource)c).PlayingClip.name);
            }
            line.Append(button);
            if (line.Length > 0) sb.Append(path).Append(line).AppendLine();
            List<GameObject> children = Children(go);
            foreach (GameObject child in children) Visit(child, path + "/" + Label(child, children), sb, audio);
        }

        static string Click(string path)
        {
            GameObject go = Resolve(path);
            if (go == null) return "no object " + path;
            if (!go.activeInHierarchy) return path + " is not active";
            Button button = go.components.Find(c => c is Button) as Button;
            if (button != null && !button.interactable) return path + ": the button is off";
            List<Behaviour> handlers = go.components.FindAll(c => c is IPointerDownHandler || c is IPointerUpHandler)
                .ConvertAll(c => (Behaviour)c).FindAll(b => b.isActiveAndEnabled);
            if (button == null && handlers.Count == 0) return path + ": nothing to click";
            PointerEventData data = new PointerEventData();
            try
            {
                foreach (Behaviour b in handlers) if (b is IPointerDownHandler) ((IPointerDownHandler)b).OnPointerDown(data);
                foreach (Behaviour b in handlers) if (b is IPointerUpHandler) ((IPointerUpHandler)b).OnPointerUp(data);
                // Unity raises onClick from the button's OnPointerClick after a press and release
                // on it, found by a raycast; here it is invoked directly after the down and up
                // handlers, so an object hidden behind another can still be clicked.
                if (button != null) button.onClick.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return "clicked " + path + " (error: " + e.Message + ")";
            }
            return "clicked " + path;
        }

        /// <summary>type PATH TEXT: the longest leading part of the words that names an object is the path.</summary>
        static string Type(string rest)
        {
            string[] words = rest.Split(' ');
            for (int n = words.Length; n >= 1; n--)
            {
                string path = string.Join(" ", words, 0, n);
                GameObject go = Resolve(path);
                if (go == null) continue;
                string text = string.Join(" ", words, n, words.Length - n);
                InputField field = go.components.Find(c => c is InputField) as InputField;
                if (field == null) return path + " is not an input field";
                if (!go.activeInHierarchy) return path + " is not active";
                try
                {
                    field.text = text;
                    // Setting text from code does not raise onEndEdit in Unity, so it is raised
                    // here as the end of the player's edit would raise it.
                    field.onEndEdit.Invoke(field.text);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    return "typed into " + path + " (error: " + e.Message + ")";
                }
                return "typed into " + path;
            }
            return "no object " + rest;
        }
    }
}
