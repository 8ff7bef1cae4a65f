// The typed commands, the stand-in for mouse, keyboard and screen. "Component" in a command is the
// first live instance of that type in the scene (an active one if there is one); ".member" is a field
// or property of it, or a method of it or of its GameObject.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Parses one typed line into a command word and its arguments, then acts on the running scene. It
/// can feed key, mouse and scroll input, press or flip UI controls, assign members, call methods by
/// reflection, or print a text dump of the active hierarchy. A path such as "Component.member"
/// resolves through FindComponent, which searches every scene object with active ones first, and
/// then through Member, which walks the type's base chain for a field or property. Arg turns
/// argument text into the typed value a field or parameter needs, and can itself resolve paths and
/// object names. Run catches and prints any error, so a bad line never ends the loop that feeds it
/// lines. StartupStatus is separate: it is called once per frame with a running count and prints
/// progress lines.
/// </summary>
public static class Commands
{
    /// <summary>
    /// Instance members of every visibility, so private inspector fields and methods can be reached
    /// as well as public ones.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    /// <summary>
    /// The invariant culture keeps "0.5" parsing as one half whatever the machine's locale is.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    /// <summary>Applies one command line; true when it is quit.</summary>
    public static bool Run(string line, out double wait)
    {
        // wait is assigned before anything else, so blank lines, comments and failed commands all
        // report zero and the caller can always add it to its clock.
        wait = 0;
        // Runs of spaces or tabs count as one separator because empty entries are dropped, so
        // "mouse  10   20" gives three words.
        string[] w = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        // Blank lines and lines whose first word starts with # are skipped without being echoed.
        if (w.Length == 0 || w[0].StartsWith("#"))
        {
            return false;
        }
        Console.WriteLine("[player] > " + line.Trim());
        try
        {
            switch (w[0])
            {
                case "quit":
                    return true;
                case "wait":
                    // The wait is in seconds. A missing argument raises IndexOutOfRangeException,
                    // which the catch below prints like any other error.
                    wait = double.Parse(w[1], Inv);
                    break;
                case "key":
                    // Each name joined by + is parsed case-insensitively as a KeyCode, and all of
                    // them are pressed together: "LeftControl+S" gives [LeftControl, S].
                    Input.PressKeys(w[1].Split('+').Select(k => (KeyCode)Enum.Parse(typeof(KeyCode), k, true)).ToArray());
                    break;
                case "mouse":
                    // The screen position is taken from the second and third words, with z always
                    // 0.
                    Input.SetMouse(new Vector3(float.Parse(w[1], Inv), float.Parse(w[2], Inv), 0));
                    // A fourth word of "scroll" needs a fifth word holding the amount. Any other
                    // fourth word sets a button, which goes down only if the word is "down"; the
                    // button index comes from the fifth word or defaults to 0. For example, "mouse
                    // 100 200 up 1" releases button 1 at (100, 200).
                    if (w.Length > 3 && w[3] == "scroll") Input.SetScroll(float.Parse(w[4], Inv));
                    else if (w.Length > 3) Input.SetMouseButton(w.Length > 4 ? int.Parse(w[4]) : 0, w[3] == "down");
                    break;
                case "dump":
                    // Rest keeps the object name whole even when it contains spaces; with no name
                    // given, every root is dumped.
                    Console.Write(Dump(w.Length > 1 ? Rest(line, 1) : null));
                    break;
                case "click":
                    // Get returns the member's value, and Click accepts a GameObject, a Button or
                    // a Toggle.
                    Click(Get(w[1]));
                    break;
                case "set":
                    // The value is everything after the path, inner spaces included, so a text
                    // with spaces can be set in one command.
                    Set(w[1], Rest(line, 2));
                    break;
                case "submit":
                    // The cast throws if the member is not an InputField, and the catch below
                    // reports it. Invoking onEndEdit with the current text runs the handlers that
                    // finishing an edit would run.
                    var input = (InputField)Get(w[1]);
                    input.onEndEdit.Invoke(input.text);
                    break;
                case "call":
                    // Each remaining word becomes one argument, so no single argument can contain
                    // a space.
                    Call(w[1], w.Skip(2).ToArray());
                    break;
                default:
                    throw new ArgumentException("unknown command " + w[0]);
            }
        }
        catch (Exception e)
        {
            // Methods invoked through reflection wrap what they throw; unwrapping means the
            // message shown is the one the called code raised.
            while (e is TargetInvocationException && e.InnerException != null)
            {
                e = e.InnerException;
            }
            Console.WriteLine("[player] error: " + e.GetType().Name + ": " + e.Message);
        }
        return false;
    }

    /// <summary>
    /// Becomes true the first time the English localization table is non-empty, so the "languages
    /// loaded" line prints once per process.
    /// </summary>
    static bool languagesShown;

    /// <summary>The start-up as it goes: what was read, which page shows, when the languages are in; then the heartbeats and frames.</summary>
    public static void StartupStatus(int frame)
    {
        ManageData data = ManageData.instance;
        // The caller starts counting at 1, so this prints once, on the fifteenth frame. The page
        // shown is read through reflection as MainUI_2D's SwitchID member.
        if (frame == 15)
        {
            Console.WriteLine("[player] start-up: IP " + data._ip + ", network mode " + data.networkMode
                + ", page " + Value(FindComponent("MainUI_2D"), "SwitchID") + " shown");
        }
        // This prints every 150 frames, which is five seconds at the 30 frames a second the main
        // loop aims for, but only once at least one heartbeat has been counted.
        if (frame % 150 == 0 && data.HeartCount > 0)
        {
            Console.WriteLine("[player] heartbeats " + data.HeartCount + ", server mode " + data._sysStatus.mode
                + ", frame " + data._responseFramesData.dataFrame.id + " with " + data._responseFramesData.dataFrame.pointcloudlength + " points");
        }
        if (!languagesShown && data._Localization_English.Count > 0)
        {
            languagesShown = true;
            Console.WriteLine("[player] languages loaded: " + data._Localization_English.Count + " entries");
        }
    }

    /// <summary>
    /// Drops the first skip words, each with the whitespace after it, and keeps the spacing inside
    /// the remainder. For example, Rest("set A.b hello  world", 2) trims to "A.b hello  world" and
    /// then to "hello  world". With fewer words than skip, the result is "".
    /// </summary>
    static string Rest(string line, int skip)
    {
        string rest = line.Trim();
        for (int i = 0; i < skip; i++)
        {
            int space = rest.IndexOfAny(new[] { ' ', '\t' });
            rest = space < 0 ? "" : rest.Substring(space).TrimStart();
        }
        return rest;
    }

    /// <summary>
    /// Walks depth-first in pre-order: the object itself, then each child's whole subtree in
    /// transform order, inactive objects included.
    /// </summary>
    static IEnumerable<GameObject> Objects(GameObject go)
    {
        yield return go;
        foreach (Transform child in go.transform)
        {
            foreach (GameObject o in Objects(child.gameObject))
            {
                yield return o;
            }
        }
    }

    // Every scene object, active ones first.
    static IEnumerable<GameObject> SceneObjects()
    {
        // Collected into a list so the hierarchy is walked only once for both passes below.
        var all = Engine.Roots.SelectMany(Objects).ToList();
        // Each group keeps tree order, so any active match is found before any inactive one.
        return all.Where(o => o.activeInHierarchy).Concat(all.Where(o => !o.activeInHierarchy));
    }

    static Component FindComponent(string typeName)
    {
        // Scene.ComponentType throws for an unknown type name. Otherwise the first object, in
        // SceneObjects order, whose GetComponent returns something is used.
        Type t = Scene.ComponentType(typeName);
        return SceneObjects().Select(o => o.GetComponent(t)).FirstOrDefault(c => c != null)
            ?? throw new ArgumentException("no " + typeName + " in the scene");
    }

    static GameObject FindObject(string name)
    {
        // Names need not be unique; the first match in the same active-first order is the one
        // returned.
        return SceneObjects().FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    static MemberInfo Member(Type t, string name)
    {
        // The walk goes level by level with DeclaredOnly, so private fields and properties
        // declared on base classes are found too. At each level a field wins over a property of
        // the same name, and a member on a derived class hides one on a base class.
        for (; t != null; t = t.BaseType)
        {
            MemberInfo m = (MemberInfo)t.GetField(name, Any | BindingFlags.DeclaredOnly) ?? t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
            if (m != null) return m;
        }
        throw new ArgumentException("no member " + name);
    }

    static object Value(object target, string name)
    {
        // Reads either a field or a property, whichever Member found.
        MemberInfo m = Member(target.GetType(), name);
        return m is FieldInfo f ? f.GetValue(target) : ((PropertyInfo)m).GetValue(target);
    }

    // "Component.field" or "Component.list[i]" -> the value.
    static object Get(string path)
    {
        int dot = path.IndexOf('.');
        if (dot < 0) throw new ArgumentException("expected Component.member, got " + path);
        Component c = FindComponent(path.Substring(0, dot));
        // "list[2]" splits on the brackets into "list", "2" and "", so name[1] holds the index,
        // and the member's value must then be an IList. Only the first dot divides the component
        // from the member.
        string[] name = path.Substring(dot + 1).Split('[', ']');
        object value = Value(c, name[0]);
        return name.Length > 1 ? ((System.Collections.IList)value)[int.Parse(name[1])] : value;
    }

    static void Click(object target)
    {
        // A GameObject is replaced by its Button, or by its Toggle if it has no Button; the cast
        // to object lets ?? combine the two component types.
        if (target is GameObject go) target = (object)go.GetComponent<Button>() ?? go.GetComponent<Toggle>();
        // A Button runs its onClick listeners, while a Toggle flips its isOn value.
        if (target is Button b) b.onClick.Invoke();
        else if (target is Toggle t) t.isOn = !t.isOn;
        else throw new ArgumentException("not a Button or Toggle");
    }

    static void Set(string path, string text)
    {
        // UI controls are set through their own value properties. Any other value is replaced by
        // assigning the member itself.
        switch (Get(path))
        {
            case InputField i: i.text = text; break;
            // Uses Arg's boolean rule: "1", "true" in any case, or "on" give true, and any other
            // text gives false.
            case Toggle t: t.isOn = (bool)Arg(text, typeof(bool)); break;
            case Slider s: s.value = float.Parse(text, Inv); break;
            case Scrollbar s: s.value = float.Parse(text, Inv); break;
            case Dropdown d: d.value = int.Parse(text, Inv); break;
            default:
                // Resolves the component again and converts the text to the member's declared
                // type. For example, "set CameraOrbit.distanceMax 300" stores the float 300.
                int dot = path.IndexOf('.');
                Component c = FindComponent(path.Substring(0, dot));
                MemberInfo m = Member(c.GetType(), path.Substring(dot + 1));
                if (m is FieldInfo f) f.SetValue(c, Arg(text, f.FieldType));
                else ((PropertyInfo)m).SetValue(c, Arg(text, ((PropertyInfo)m).PropertyType));
                break;
        }
    }

    static void Call(string path, string[] args)
    {
        int dot = path.IndexOf('.');
        if (dot < 0) throw new ArgumentException("expected Component.Method, got " + path);
        Component c = FindComponent(path.Substring(0, dot));
        string name = path.Substring(dot + 1);
        // The component is searched first and its GameObject second, so methods such as SetActive
        // are reached when the component has no method of that name.
        foreach (object target in new object[] { c, c.gameObject })
        {
            // Methods are matched only by name and argument count. When several overloads take the
            // same number of arguments, the first in list order wins, and each argument is
            // converted to that method's parameter types.
            MethodInfo method = target.GetType().GetMethods(Any | BindingFlags.FlattenHierarchy)
                .Concat(BaseMethods(target.GetType()))
                .FirstOrDefault(mi => mi.Name == name && mi.GetParameters().Length == args.Length);
            if (method != null)
            {
                ParameterInfo[] ps = method.GetParameters();
                object result = method.Invoke(target, args.Select((a, i) => Arg(a, ps[i].ParameterType)).ToArray());
                // Results of non-void methods are printed through string concatenation; void calls
                // print nothing.
                if (method.ReturnType != typeof(void)) Console.WriteLine("[player] = " + result);
                return;
            }
        }
        throw new ArgumentException("no method " + name + " with " + args.Length + " arguments");
    }

    // Private methods of base classes (GetMethods does not return them).
    static IEnumerable<MethodInfo> BaseMethods(Type t)
    {
        // Starts at the base type, because the type's own private methods already come from
        // GetMethods in Call.
        for (t = t.BaseType; t != null; t = t.BaseType)
        {
            foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                yield return m;
            }
        }
    }

    // Text -> a parameter or field value; objects are "Component", "Component.field" or an object name.
    static object Arg(string s, Type t)
    {
        // The checks run in order, so a string parameter takes the text unchanged.
        if (t == typeof(string)) return s;
        if (t.IsEnum) return Enum.Parse(t, s, true);
        if (t == typeof(bool)) return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s == "on";
        if (t == typeof(Vector3) || t == typeof(Vector2))
        {
            // "1.5,2" becomes Vector2(1.5, 2). For a Vector3, a missing third value defaults to 0,
            // so "1,2" becomes (1, 2, 0).
            float[] v = s.Split(',').Select(x => float.Parse(x, Inv)).ToArray();
            return t == typeof(Vector2) ? (object)new Vector2(v[0], v[1]) : new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }
        // Text containing a dot is treated as a member path; anything else is an object name.
        if (t == typeof(GameObject)) return s.Contains(".") ? Get(s) : FindObject(s);
        if (typeof(Component).IsAssignableFrom(t))
        {
            if (s.Contains(".")) return Get(s);
            // An object with that name supplies its component of type t, which is null if it has
            // none. Only when no object has that name is the text taken as a component type name.
            GameObject named = SceneObjects().FirstOrDefault(o => o.name == s);
            return named != null ? named.GetComponent(t) : FindComponent(s);
        }
        // Any other type is converted with invariant culture, so "3" becomes an int 3 and "0.25" a
        // double.
        return Convert.ChangeType(s, t, Inv);
    }

    // The active scene tree under name (all of it without one): names, positions, texts, and what
    // the renderers, materials and textures hold.
    static string Dump(string name)
    {
        var sb = new StringBuilder();
        // A name dumps only the first object with that name; without one, each root is dumped in
        // turn.
        foreach (GameObject go in name == null ? Engine.Roots : (IEnumerable<GameObject>)new[] { FindObject(name) })
        {
            Dump(go, 0, sb);
        }
        return sb.ToString();
    }

    static void Dump(GameObject go, int depth, StringBuilder sb)
    {
        // An inactive object hides its whole subtree, because the recursion below is never
        // reached.
        if (!go.activeInHierarchy)
        {
            return;
        }
        // Each object takes one line, indented two spaces per level of depth.
        sb.Append(' ', depth * 2).Append(go.name);
        Vector3 p = go.transform.position;
        // The world position is omitted when it is exactly the origin.
        if (p != Vector3.zero) sb.Append(" pos=").Append(V(p));
        // GetComponentsInChildren followed by the gameObject filter leaves only the components on
        // this object itself.
        Component[] own = go.GetComponentsInChildren<Component>(true).Where(c => c.gameObject == go).ToArray();
        // Components from the same assembly as ManageData are listed by type name inside brackets.
        var scripts = own.Where(c => c.GetType().Assembly == typeof(ManageData).Assembly).ToList();
        if (scripts.Count > 0) sb.Append(" [").Append(string.Join(" ", scripts.Select(c => c.GetType().Name))).Append("]");
        foreach (Component c in own)
        {
            sb.Append(Describe(c));
        }
        // Describe(Component) only looks at materials held by renderers, so Material fields of
        // these scripts are reported here by field name.
        foreach (Component c in scripts)
        {
            foreach (FieldInfo f in c.GetType().GetFields(Any))
            {
                if (f.GetValue(c) is Material m && Describe(m) != "") sb.Append(' ').Append(f.Name).Append(":").Append(Describe(m));
            }
        }
        sb.AppendLine();
        foreach (Transform child in go.transform)
        {
            Dump(child.gameObject, depth + 1, sb);
        }
    }

    static string V(Vector3 v)
    {
        // At most two decimals, with trailing zeros dropped: (1.5, 0, -2.25).
        return "(" + v.x.ToString("0.##", Inv) + ", " + v.y.ToString("0.##", Inv) + ", " + v.z.ToString("0.##", Inv) + ")";
    }

    static string Q(string s)
    {
        // Newlines are escaped so each object stays on one dump line, and a text longer than 80
        // characters is cut to its first 80 followed by "...".
        s = s.Replace("\n", "\\n");
        return "\"" + (s.Length > 80 ? s.Substring(0, 80) + "..." : s) + "\"";
    }

    static string Describe(Component c)
    {
        // The first matching case wins, so a component adds at most one fragment. A case whose
        // when-condition fails falls through to the later cases.
        switch (c)
        {
            case Text t when t.text != "": return " text=" + Q(t.text);
            case TextMesh t when t.text != "": return " text=" + Q(t.text);
            case InputField i: return " input=" + Q(i.text);
            case Toggle t: return " isOn=" + t.isOn;
            case Slider s: return " value=" + s.value.ToString(Inv);
            case Scrollbar s: return " value=" + s.value.ToString(Inv);
            case Dropdown d: return " value=" + d.value;
            case Image i when i.sprite != null && i.sprite.texture != null: return " sprite=" + Size(i.sprite.texture);
            case RawImage r when r.texture is Texture2D t: return " texture=" + Size(t) + " " + Painted(t) + " pixels painted";
            case RawImage r when r.texture != null: return " texture=" + Size(r.texture);
            case Camera cam: return cam.orthographic ? " camera ortho size=" + cam.orthographicSize.ToString(Inv) : " camera fov=" + cam.fieldOfView.ToString(Inv);
            // Each triangle takes three indices, so the index array's length divided by 3 gives
            // the triangle count.
            case MeshFilter f when f.sharedMesh != null: return " mesh=" + f.sharedMesh.vertexCount + " vertices " + f.sharedMesh.triangles.Length / 3 + " triangles";
            case LineRenderer l:
                var points = Enumerable.Range(0, l.positionCount).Select(i => V(l.GetPosition(i))).ToList();
                // Shows up to the first three points; when there are more than three, "..." and
                // the last point follow. With 5 points the output is p0 p1 p2 ... p4.
                return " line=" + points.Count + " points" + (points.Count > 0 ? " " + string.Join(" ", points.Take(3)) + (points.Count > 3 ? " ... " + points.Last() : "") : "");
            // LineRenderer is matched above, so line renderers show their points instead of their
            // materials.
            case Renderer r:
                return string.Concat(r.sharedMaterials.Where(m => m != null && Describe(m) != "").Select(m => " material:" + Describe(m)));
        }
        return "";
    }

    /// <summary>
    /// Returns "" when no buffer or texture is set, and both callers then skip that material.
    /// </summary>
    static string Describe(Material m)
    {
        var sb = new StringBuilder();
        foreach (string buffer in new[] { "positionBuffer", "colorBuffer" })
        {
            ComputeBuffer b = m.GetBuffer(buffer);
            if (b != null) sb.Append(' ').Append(buffer).Append('=').Append(b.count);
        }
        ComputeBuffer positions = m.GetBuffer("positionBuffer");
        // The drawn count is only taken when drawnFrame is positive and at most three frames
        // behind Time.frameCount.
        if (positions != null && m.drawnFrame > 0 && Time.frameCount - m.drawnFrame <= 3)
        {
            // Copies the whole buffer and counts the entries that are not all zero. A buffer of
            // 1000 with 250 zero entries reports "drawn=750 points".
            var data = new Vector4[positions.count];
            positions.GetData(data);
            sb.Append(" drawn=").Append(data.Count(v => v != Vector4.zero)).Append(" points");
        }
        foreach (string texture in new[] { "_BaseColor", "_MainTex" })
        {
            Texture t = m.GetTexture(texture);
            if (t != null) sb.Append(' ').Append(texture).Append('=').Append(Size(t));
        }
        return sb.ToString();
    }

    /// <summary>
    /// Counts the pixels whose alpha is above zero by reading every pixel, so the cost grows with
    /// width times height.
    /// </summary>
    static int Painted(Texture2D t)
    {
        int n = 0;
        for (int y = 0; y < t.height; y++)
        {
            for (int x = 0; x < t.width; x++)
            {
                if (t.GetPixel(x, y).a > 0) n++;
            }
        }
        return n;
    }

    static string Size(Texture t)
    {
        return t.width + "x" + t.height;
    }
}
