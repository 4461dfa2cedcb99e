// The host's input: each command is what a player (or a Unity scene file's event wiring) would do
// in the running game. See README.md for the list.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Example
{
    public class Commands
    {
        public void Start(string scene)
        {
            EngineHost.LoadFirstScene(scene);
            EngineHost.RunFrame();
        }

        public void Run(string line)
        {
            // The command word is split off once, so the rest keeps its spaces for paths that hold
            // them.
            var parts = line.Trim().Split(' ', 2);
            var rest = parts.Length > 1 ? parts[1].Trim() : "";
            switch (parts[0])
            {
                case "frames": EngineHost.RunFrames(int.Parse(rest)); break;
                // Seconds become whole frames rounded up, so a partial step still runs; with a
                // step of 0.02, "seconds 0.05" runs 3 frames.
                case "seconds": EngineHost.RunFrames((int)Math.Ceiling(float.Parse(rest, CultureInfo.InvariantCulture) / EngineHost.FrameStep)); break;
                case "key":
                    Input.Press(Input.KeyFromName(rest));
                    EngineHost.RunFrame();
                    break;
                case "hold":
                {
                    var args = rest.Split(' ');
                    var key = Input.KeyFromName(args[0]);
                    Input.Hold(key);
                    // The key stays held for the given frame count. One frame after the release
                    // lets scripts see it go up.
                    EngineHost.RunFrames(int.Parse(args[1]));
                    Input.Release(key);
                    EngineHost.RunFrame();
                    break;
                }
                // down and up run no frame; the key state holds until a later command advances
                // time.
                case "down": Input.Hold(Input.KeyFromName(rest)); break;
                case "up": Input.Release(Input.KeyFromName(rest)); break;
                case "drag":
                {
                    // The four numbers are start x and y, then end x and y. The press, the move
                    // and the release each get their own frame, so scripts see three distinct
                    // states.
                    var v = rest.Split(' ').Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
                    Input.mousePosition = new Vector3(v[0], v[1], 0);
                    Input.Hold(KeyCode.Mouse0);
                    EngineHost.RunFrame();
                    Input.mousePosition = new Vector3(v[2], v[3], 0);
                    EngineHost.RunFrame();
                    Input.Release(KeyCode.Mouse0);
                    EngineHost.RunFrame();
                    break;
                }
                case "wheel":
                    Input.SetAxis("Mouse ScrollWheel", float.Parse(rest, CultureInfo.InvariantCulture));
                    EngineHost.RunFrame();
                    break;
                case "type":
                {
                    var args = rest.Split(' ', 2);
                    // "type GUI TEXT" types into the immediate-mode GUI's text field.
                    if (args[0] == "GUI") { GUI.TypedText = args.Length > 1 ? args[1] : ""; break; }
                    // The object must carry a TMP_InputField. The text is set directly and no
                    // frame runs.
                    var field = Find(args[0]).GetComponent<TMP_InputField>();
                    field.text = args.Length > 1 ? args[1] : "";
                    break;
                }
                case "click": Click(Find(rest)); break;
                case "rclick": Click(Find(rest), PointerEventData.InputButton.Right); break;
                // Both the UI enter event and the collider's mouse messages are sent, so either
                // kind of receiver reacts.
                case "hover": Pointer<IPointerEnterHandler>(Find(rest), (h, e) => h.OnPointerEnter(e)); Mouse(Find(rest), "OnMouseEnter", "OnMouseOver"); break;
                case "exit": Pointer<IPointerExitHandler>(Find(rest), (h, e) => h.OnPointerExit(e)); Mouse(Find(rest), "OnMouseExit"); break;
                case "enter":
                {
                    var (a, b) = TwoPaths(rest);
                    EngineHost.Enter(Collider(a), Collider(b));
                    break;
                }
                case "leave":
                {
                    var (a, b) = TwoPaths(rest);
                    EngineHost.Exit(Collider(a), Collider(b));
                    break;
                }
                case "call": Call(rest); break;
                case "lua": PixelCrushers.DialogueSystem.Lua.Run(rest); break;
                case "show":
                {
                    // "show PATH Type.member" prints one value a component holds.
                    int space = rest.LastIndexOf(' ');
                    // The last word counts as Type.member only when it holds a dot and the text
                    // before it names an object. Otherwise the whole rest is one path.
                    if (space > 0 && rest.Substring(space + 1).Contains('.') && EngineHost.FindAny(rest.Substring(0, space)) != null)
                        ShowMember(Find(rest.Substring(0, space)), rest.Substring(space + 1));
                    else Show(Find(rest));
                    break;
                }
                case "scene":
                    // Unity finishes a LoadScene call on the following frame, so one frame runs
                    // before the next command sees the new scene.
                    SceneManager.LoadScene(rest);
                    EngineHost.RunFrame();
                    break;
                default: throw new ArgumentException("unknown command " + parts[0]);
            }
        }

        /// <summary>
        /// A path with '#' is walked part by part; any other path goes straight to the host's
        /// lookup. A missing object is an error, never null.
        /// </summary>
        public static GameObject Find(string path)
            => (path.Contains('#') ? FindNth(path) : EngineHost.FindAny(path)) ?? throw new ArgumentException("no object at " + path);

        /// <summary>A path whose parts may end in #N: the N-th child of that name (Slots/ItemSlot(Clone)#2).</summary>
        static GameObject FindNth(string path)
        {
            var parts = path.Trim('/').Split('/');
            var t = EngineHost.FindAny(parts[0])?.transform;
            for (int i = 1; t != null && i < parts.Length; i++)
            {
                var name = parts[i].Split('#');
                int n = name.Length > 1 ? int.Parse(name[1]) : 1;
                // Only direct children with the exact name match. N is 1-based, so "#2" skips one
                // match. A missing N means the first, and an N past the last match leaves null,
                // which Find turns into an error.
                t = t.Cast<Transform>().Where(c => c.name == name[0]).Skip(n - 1).FirstOrDefault();
            }
            return t?.gameObject;
        }

        /// <summary>Two paths a space apart; a path may hold spaces ("Player Character/Colliders/Capsule").</summary>
        static (string, string) TwoPaths(string rest)
        {
            var words = rest.Split(' ');
            // Every split point is tried from the left, and the first one where both halves name
            // objects wins. "Player Character/Colliders/Capsule Enemy" fails after "Player" and
            // succeeds after the second word. If none fits, the split falls after the first word.
            for (int i = 1; i < words.Length; i++)
            {
                string a = string.Join(" ", words.Take(i)), b = string.Join(" ", words.Skip(i));
                if (EngineHost.FindAny(a) != null && EngineHost.FindAny(b) != null) return (a, b);
            }
            return (words[0], string.Join(" ", words.Skip(1)));
        }

        static Collider Collider(string path)
            => Find(path).GetComponent<Collider>() ?? throw new ArgumentException(path + " has no collider");

        public static void Click(GameObject go, PointerEventData.InputButton button = PointerEventData.InputButton.Left)
        {
            // Only objects active in the hierarchy can be clicked.
            if (!go.activeInHierarchy) throw new InvalidOperationException(go.name + " is not shown");
            var data = new PointerEventData(EventSystem.current) { button = button, pointerPress = go };
            // Down, up and click go in the order a real press sends them, each to every handler on
            // the object itself, not to its parents.
            foreach (var h in go.GetComponents<IPointerDownHandler>()) h.OnPointerDown(data);
            foreach (var h in go.GetComponents<IPointerUpHandler>()) h.OnPointerUp(data);
            foreach (var h in go.GetComponents<IPointerClickHandler>()) h.OnPointerClick(data);
            // OnMouse messages follow only a left press.
            if (button == PointerEventData.InputButton.Left) Mouse(go, "OnMouseDown", "OnMouseUp", "OnMouseUpAsButton");
        }

        /// <summary>The mouse messages Unity sends to an object's scripts when the pointer is on its collider.</summary>
        static void Mouse(GameObject go, params string[] messages)
        {
            // Unity sends OnMouse messages only to objects with a collider. DontRequireReceiver
            // lets a message that no script handles pass without error.
            if (go.GetComponent<Collider>() == null) return;
            foreach (var m in messages) go.SendMessage(m, null, SendMessageOptions.DontRequireReceiver);
        }

        static void Pointer<T>(GameObject go, Action<T, PointerEventData> send)
        {
            var data = new PointerEventData(EventSystem.current) { pointerEnter = go };
            foreach (var h in go.GetComponents<T>()) send(h, data);
        }

        static void Call(string rest)
        {
            var args = rest.Split(' ');
            // The path may hold spaces: it ends before the first "Type.Method" word after an object's path.
            int at = Enumerable.Range(1, args.Length - 1).FirstOrDefault(i => args[i].Contains('.') && EngineHost.FindAny(string.Join(" ", args.Take(i))) != null);
            if (at > 1) args = new[] { string.Join(" ", args.Take(at)) }.Concat(args.Skip(at)).ToArray();
            var go = Find(args[0]);
            var dot = args[1].LastIndexOf('.');
            var typeName = args[1].Substring(0, dot);
            var methodName = args[1].Substring(dot + 1);
            // Components are matched by short type name, and the first one on the object with that
            // name is called.
            var target = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName)
                         ?? throw new ArgumentException(args[0] + " has no " + typeName);
            var values = args.Skip(2).ToArray();
            // The method is picked by name and argument count only. Among overloads with the same
            // count, the first one reflection returns is used.
            var method = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == values.Length)
                ?? throw new ArgumentException(typeName + " has no public " + methodName + " taking " + values.Length);
            var parameters = method.GetParameters();
            var converted = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                var type = parameters[i].ParameterType;
                // Enums are parsed by member name. Other values go through Convert.ChangeType with
                // the invariant culture, so "1.5" always means one and a half.
                converted[i] = type.IsEnum ? Enum.Parse(type, values[i]) : Convert.ChangeType(values[i], type, CultureInfo.InvariantCulture);
            }
            try
            {
                // An exception thrown inside the called method is logged and the run goes on. A
                // bad path, type, method or argument still throws out of Run.
                method.Invoke(target, converted);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        /// <summary>Prints an object's state and the texts and values shown under it.</summary>
        public static void Show(GameObject go)
        {
            // Rotation and scale are printed only when they differ from identity and one.
            Console.WriteLine($"[{Path(go)}] active={go.activeInHierarchy} position={go.transform.position}"
                + (go.transform.rotation != Quaternion.identity ? $" rotation={go.transform.eulerAngles}" : "")
                + (go.transform.localScale != Vector3.one ? $" scale={go.transform.localScale}" : ""));
            foreach (var t in go.GetComponentsInChildren<Transform>(true))
            {
                var g = t.gameObject;
                if (!g.activeInHierarchy) continue;
                var state = new List<string>();
                foreach (var c in g.GetComponents<Component>())
                {
                    // The first matching case wins for each component, so an Image with fill below
                    // 1 shows its fill and not its sprite.
                    switch (c)
                    {
                        // A zero font size is noted beside the text.
                        case TMP_Text text when text.text.Length > 0: state.Add($"\"{text.text}\"" + (text.fontSize == 0 ? " size=0" : "")); break;
                        case TextMesh text when text.text.Length > 0: state.Add($"\"{text.text}\""); break;
                        case Text text when text.text.Length > 0: state.Add($"\"{text.text}\""); break;
                        case TMP_InputField field: state.Add($"input=\"{field.text}\""); break;
                        case Slider slider: state.Add($"value={slider.value}"); break;
                        case Toggle toggle: state.Add($"on={toggle.isOn}"); break;
                        case CanvasGroup group: state.Add($"alpha={group.alpha}"); break;
                        case Button button when !button.interactable: state.Add("disabled"); break;
                        case Image image when image.fillAmount < 1: state.Add($"fill={image.fillAmount:0.##}"); break;
                        case AudioSource audio when audio.clip != null: state.Add($"clip={audio.clip.name} volume={audio.volume:0.##}" + (audio.isPlaying ? " playing" : "")); break;
                        case UnityEngine.Rendering.Volume volume when volume.profile != null: state.Add(string.Join(" ", volume.profile.components.Select(Effect))); break;
                        case ParticleSystem particles: state.Add(particles.isPlaying ? "particles playing" : "particles stopped"); break;
                        case GrassInteractorFind _ when Shader.GetGlobalVectorArray("_PositionMoving2") is Vector4[] moving:
                            state.Add($"grass interactors={Shader.GetGlobalFloat("_InteractorsLength")} first at ({moving[0].x:0.##}, {moving[0].y:0.##}, {moving[0].z:0.##})"); break;
                        case UtilityCursor _: state.Add($"cursor visible={Cursor.visible} lock={Cursor.lockState}"); break;
                        case Image image when image.sprite != null: state.Add($"sprite={image.sprite.name}"); break;
                        case Animator animator when animator.Values.Count > 0: state.Add(string.Join(" ", animator.Values.Select(v => v.Key + "=" + v.Value))); break;
                    }
                    if (c is Graphic graphic && graphic.color != Color.white) state.Add($"color={graphic.color}");
                    // A script drawing immediate-mode GUI shows what it drew this frame.
                    if (c is MonoBehaviour mb && GUI.Drawn.Count > 0 && mb.GetType().GetMethod("OnGUI", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic) != null)
                        state.Add("GUI: " + string.Join(" | ", GUI.Drawn));
                }
                // Objects with nothing to report are left out.
                if (state.Count > 0) Console.WriteLine($"  {Path(g)}: {string.Join(" ", state)}");
            }
        }

        /// <summary>Prints a component's field or property: a string as it is, anything else as JSON.</summary>
        public static void ShowMember(GameObject go, string typeAndMember)
        {
            var dot = typeAndMember.LastIndexOf('.');
            var typeName = typeAndMember.Substring(0, dot);
            var name = typeAndMember.Substring(dot + 1);
            var target = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == typeName)
                         ?? throw new ArgumentException(Path(go) + " has no " + typeName);
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Fields are tried before properties, public or not. A member found nowhere, or a null
            // field with no property of the same name, prints "null".
            var value = target.GetType().GetField(name, flags)?.GetValue(target)
                        ?? target.GetType().GetProperty(name, flags)?.GetValue(target);
            // Lists and one-dimensional arrays print one item per line; other arrays print as one
            // value.
            if (value is System.Collections.IList list && !(value is Array array && array.Rank != 1))
            {
                Console.WriteLine($"[{Path(go)}] {typeAndMember}: {list.Count}");
                for (int i = 0; i < list.Count; i++) Console.WriteLine($"  [{i}] {Brief(list[i])}");
            }
            else Console.WriteLine($"[{Path(go)}] {typeAndMember} = {Brief(value)}");
        }

        /// <summary>A value as JSON, leaving out the fields that still hold their class's initial value.</summary>
        static string Brief(object value)
        {
            if (value == null || value is string) return value as string ?? "null";
            if (value is UnityEngine.Object o)
                return !o ? "null" : o is Component c ? Path(c.gameObject) + " (" + c.GetType().Name + ")" : o is GameObject g ? Path(g) : o.name;
            var json = Newtonsoft.Json.Linq.JToken.Parse(JsonUtility.ToJson(value));
            var type = value.GetType();
            // Only classes with a parameterless constructor are trimmed; structs and other types
            // print whole. Building the comparison instance runs that constructor.
            if (json is Newtonsoft.Json.Linq.JObject obj && type.IsClass && type.GetConstructor(Type.EmptyTypes) != null)
            {
                var initial = Newtonsoft.Json.Linq.JObject.Parse(JsonUtility.ToJson(Activator.CreateInstance(type)));
                // The property list is copied first so entries can be removed while looping. Empty
                // arrays and empty strings are dropped too.
                foreach (var p in obj.Properties().ToList())
                    if (Newtonsoft.Json.Linq.JToken.DeepEquals(p.Value, initial[p.Name]) || p.Value is Newtonsoft.Json.Linq.JArray { Count: 0 } || p.Value.ToString() == "") p.Remove();
            }
            return json.ToString(Newtonsoft.Json.Formatting.None);
        }

        /// <summary>A post-processing effect and the values of its parameters.</summary>
        static string Effect(UnityEngine.Rendering.VolumeComponent effect)
            => effect.name + "(" + string.Join(" ", effect.GetType().GetProperties().Select(p => (p.Name, parameter: p.GetValue(effect)))
                .Where(p => p.parameter?.GetType().GetProperty("value") != null)
                .Select(p => p.Name + "=" + string.Format(CultureInfo.InvariantCulture, "{0:0.##}", p.parameter.GetType().GetProperty("value").GetValue(p.parameter)))) + ")";

        public static string Path(GameObject go)
        {
            var names = new List<string>();
            // Names are inserted at the front while climbing, so the root comes first, as in
            // "Canvas/Labels/Player0".
            for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.name);
            return string.Join("/", names);
        }
    }
}
