// The host's typed input: one command a line, turned into what the engine would pass the scripts
// (button clicks, pointer drags, keys, time), and `show` to read what the game holds.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        const int DragFrames = 10;

        public static Action<string> Output = Console.WriteLine;

        public static void Execute(string line)
        {
            string[] args = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (args.Length == 0 || args[0].StartsWith("#"))
            {
                return;
            }
            Output("> " + line.Trim());
            switch (args[0])
            {
                case "click": Click(args[1], args.Length > 2 ? args[2] : "OnButtonDown"); break;
                case "drag": Drag(args[1], F(args[2]), F(args[3]), F(args[4]), F(args[5])); break;
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), args[1], true)); Engine.Step(); break;
                case "wait": Engine.Run(F(args[1])); break;
                case "scene": Application.LoadLevel(args[1]); Engine.Step(); break;
                // The path may hold spaces (e.g. `show Main Camera`).
                case "show": Output(Show(line.Trim().Substring(4).Trim())); break;
                default: Output("unknown command: " + args[0]); break;
            }
        }

        // What a UI button's click does: the method goes to the scripts on the active object, unless its
        // Button is not interactable.
        public static void Click(string path, string method)
        {
            GameObject go = GameObject.Find(path);
            if (go == null)
            {
                Output("no active object " + path);
                return;
            }
            UnityEngine.UI.Button button = go.GetComponent<UnityEngine.UI.Button>();
            if (button != null && !button.interactable)
            {
                Output(path + " is not interactable");
                return;
            }
            int sent = 0;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
            {
                MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    m.Invoke(script, null);
                    sent++;
                }
            }
            if (sent == 0)
            {
                Output("no " + method + " on " + path);
            }
            Engine.Step();
        }

        // The pointer goes down at (x0, y0), moves to (x1, y1) over some frames and comes up; the drag
        // handlers of the scripts at path (`-` for none) get the begin, drag and end events.
        public static void Drag(string path, float x0, float y0, float x1, float y1)
        {
            List<MonoBehaviour> scripts = new List<MonoBehaviour>();
            if (path != "-")
            {
                GameObject go = GameObject.Find(path);
                if (go == null)
                {
                    Output("no active object " + path);
                    return;
                }
                scripts.AddRange(go.GetComponents<MonoBehaviour>());
            }
            Pointer(x0, y0, true);
            foreach (IBeginDragHandler h in scripts.OfType<IBeginDragHandler>()) h.OnBeginDrag(Event(x0, y0));
            Engine.Step();
            for (int i = 1; i <= DragFrames; i++)
            {
                float x = x0 + (x1 - x0) * i / DragFrames, y = y0 + (y1 - y0) * i / DragFrames;
                Pointer(x, y, true);
                foreach (IDragHandler h in scripts.OfType<IDragHandler>()) h.OnDrag(Event(x, y));
                Engine.Step();
            }
            Pointer(x1, y1, false);
            foreach (IEndDragHandler h in scripts.OfType<IEndDragHandler>()) h.OnEndDrag(Event(x1, y1));
            Engine.Step();
        }

        static void Pointer(float x, float y, bool held)
        {
            Input.mousePosition = new Vector3(x, y, 0);
            Input.SetMouseButton(held);
        }

        static PointerEventData Event(float x, float y)
        {
            PointerEventData e = new PointerEventData(null);
            e.position = new Vector2(x, y);
            return e;
        }

        // Whether the object is active, its position, and the fields of its scripts.
        public static string Show(string path)
        {
            GameObject go = Find(path);
            if (go == null)
            {
                return "no object " + path;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append(path).Append(" active=").Append(go.activeInHierarchy).Append(" pos=").Append(go.transform.position);
            foreach (Component c in go.GetComponents<Component>())
            {
                if (c is MonoBehaviour)
                {
                    for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            sb.Append('\n').Append("  ").Append(t.Name).Append('.').Append(f.Name).Append(" = ").Append(Format(f.GetValue(c)));
                        }
                    }
                }
                else if (c is Graphic || c is Selectable || c is Camera || c is TextMesh)
                {
                    sb.Append('\n').Append("  ").Append(Format(c));
                }
            }
            return sb.ToString();
        }

        // Like GameObject.Find, but inactive objects too.
        public static GameObject Find(string path)
        {
            string[] names = path.Split('/');
            foreach (GameObject go in Engine.Objects)
            {
                Transform t = go.transform;
                int i = names.Length - 1;
                while (i >= 0 && t != null && t.name == names[i])
                {
                    t = t.parent;
                    i--;
                }
                if (i < 0)
                {
                    return go;
                }
            }
            return null;
        }

        public static string Format(object value, bool top = true)
        {
            if (value == null || (value is UnityEngine.Object o && o == null))
            {
                return "null";
            }
            switch (value)
            {
                case string s: return "\"" + s + "\"";
                case float f: return f.ToString("0.###", CultureInfo.InvariantCulture);
                case GameObject g: return g.name + (g.activeInHierarchy ? "" : " (inactive)");
                case Text t: return "Text \"" + t.text + "\" alpha=" + Format(t.color.a);
                case Image i: return "Image " + (i.sprite != null ? i.sprite.name : "-") + " enabled=" + i.enabled + " alpha=" + Format(i.color.a);
                case TextMesh tm: return "TextMesh \"" + tm.text + "\"";
                case Slider sl: return "Slider " + Format(sl.value) + "/" + Format(sl.maxValue);
                case UnityEngine.UI.Button b: return "Button interactable=" + b.interactable;
                case AudioSource a: return "AudioSource " + (a.clip != null ? a.clip.name : "-") + " playing=" + a.isPlaying;
                case ParticleSystem p: return "ParticleSystem played " + p.playCount;
                case Behaviour bh: return bh.GetType().Name + " on " + bh.gameObject.name + " enabled=" + bh.enabled;
                case Renderer r: return r.GetType().Name + " enabled=" + r.enabled;
                case UnityEngine.Object uo: return uo.GetType().Name + " " + uo.name;
                case Array arr when arr.Length > 0 && arr.GetValue(0) is Array:
                    if (!arr.GetType().GetElementType().GetElementType().IsEnum)
                    {
                        return arr.Length + " rows";
                    }
                    // A grid such as the stage's: its top row first, one row a line, as numbers.
                    StringBuilder sb = new StringBuilder("grid");
                    for (int r = arr.Length - 1; r >= 0; r--)
                    {
                        sb.Append("\n    ").Append(r.ToString("00")).Append(": ");
                        sb.Append(string.Join(",", ((Array)arr.GetValue(r)).Cast<object>().Select(x => Convert.ToInt32(x).ToString())));
                    }
                    return sb.ToString();
                case IEnumerable e: return "[" + string.Join(", ", e.Cast<object>().Select(x => Format(x, false))) + "]";
                case object plain when top && value.GetType().IsClass:
                    // A plain record such as StageInfo: its properties.
                    return "{" + string.Join(", ", value.GetType().GetProperties().Select(p => p.Name + "=" + Format(p.GetValue(value), false))) + "}";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }

        static float F(string s)
        {
            return float.Parse(s, CultureInfo.InvariantCulture);
        }
    }
}
