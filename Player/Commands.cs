// The host's typed input: what a user's taps and keys do on the screen, one command a line.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Commands
{
    /// <summary>
    /// The help command prints this as it is. Each verb here needs its own case in Execute's
    /// switch, where drag and release are handled together with press.
    /// </summary>
    public const string Help =
        "ls [obj]                      objects and their components (below obj)\n" +
        "tap obj                       tap the Button on obj (or what takes a pointer click)\n" +
        "type obj text...              type into the InputField on obj and end the edit\n" +
        "toggle obj on|off             set the Toggle on obj\n" +
        "press obj x,y                 put a finger on obj at screen point x,y (drag x,y moves it, release lifts it)\n" +
        "call obj Component.Method [args...]  call a public handler, as a scene's button wiring would\n" +
        "show obj [Component]          print a component's fields\n" +
        "key name                      press and release a key (Escape: the phone's back key)\n" +
        "focus on|off                  the app gets or loses the focus\n" +
        "pause on|off                  the app is paused (sent to the background) or resumed\n" +
        "step [n]                      run n frames (default 1)\n" +
        "wait seconds                  let the game run that long before the next command\n" +
        "quit\n" +
        "obj is a path from a root (/Boot/Main) or the name of an object anywhere (a shown one first).";

    /// <summary>Runs one command line; returns the seconds the game should run before the next one.</summary>
    public static double Execute(string line, TextWriter o)
    {
        // Empty entries are dropped, so runs of spaces count as one: "tap  OK" gives [tap, OK],
        // and a blank line gives no words and returns at once.
        var words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return 0;
        // Every failure below, from a bad number to a missing object, ends in the catch, which
        // prints it and returns 0, so one wrong line never ends the session.
        try
        {
            switch (words[0])
            {
                case "help": o.WriteLine(Help); return 0;
                case "quit": EngineHost.Quit(); return 0;
                case "step": EngineHost.Step(words.Length > 1 ? int.Parse(words[1]) : 1); return 0;
                // The invariant culture reads "0.5" the same way on every machine. This is the
                // only command that returns something other than 0.
                case "wait": return double.Parse(words[1], CultureInfo.InvariantCulture);
                case "ls":
                    if (words.Length > 1) List(Find(words[1]).transform, 0, o);
                    else foreach (var root in EngineHost.RootObjects()) List(root.transform, 0, o);
                    return 0;
                case "tap":
                    {
                        // The words after the verb are joined with single spaces, so "tap Start
                        // Game" looks for an object named "Start Game".
                        var go = Find(string.Join(" ", words.Skip(1)));   // a button's label may hold spaces
                        var button = go.GetComponent<Button>();
                        // A Button the event system would not click (inactive, switched off, not interactable) says so.
                        if (button != null && (!button.IsActive() || !button.IsInteractable())) { o.WriteLine(words[1] + " can't be tapped now"); return 0; }
                        // The tap is a pointer click (an object without a Button, a 3D model, takes it too); ExecuteEvents logs a handler's exception.
                        if (ExecuteEvents.Execute(go, new PointerEventData(), ExecuteEvents.pointerClickHandler)) return 0;
                        throw new ArgumentException(words[1] + " has no Button");
                    }
                case "type":
                    {
                        var field = Find(words[1]).GetComponent<InputField>();
                        if (field == null) throw new ArgumentException(words[1] + " has no InputField");
                        var text = string.Join(" ", words.Skip(2));
                        // The text is set before onEndEdit fires, so listeners that read
                        // field.text see the typed value. With no words after the object, the text
                        // is empty.
                        field.text = text;
                        field.onEndEdit.Invoke(text);
                        return 0;
                    }
                case "toggle":
                    {
                        var toggle = Find(words[1]).GetComponent<Toggle>();
                        if (toggle == null) throw new ArgumentException(words[1] + " has no Toggle");
                        // No third word, or "on", gives true; any other word, such as "off" or
                        // "yes", gives false.
                        toggle.isOn = words.Length < 3 || words[2] == "on";
                        return 0;
                    }
                // These three share the finger state in s_touched, s_pointer and s_dragging, so
                // their order matters: press, then any drags, then release.
                case "press": case "drag": case "release": Touch(words, o); return 0;
                case "key":
                    {
                        // The name matches a KeyCode ignoring case ("escape" is KeyCode.Escape),
                        // and an unknown name throws and is reported. The key goes down and up
                        // within this one call.
                        var key = (KeyCode)Enum.Parse(typeof(KeyCode), words[1], true);
                        Input.SetKey(key, true);
                        Input.SetKey(key, false);
                        return 0;
                    }
                case "focus": EngineHost.Focus(words.Length < 2 || words[1] == "on"); return 0;
                case "pause": EngineHost.Pause(words.Length < 2 || words[1] == "on"); return 0;
                case "call": Call(Find(words[1]), words[2], words.Skip(3).ToArray(), o); return 0;
                case "show":
                    // Without a component name every component is printed; with one, only those
                    // whose short type name equals it exactly.
                    foreach (var c in Find(words[1]).GetComponents<Component>())
                        if (words.Length < 3 || c.GetType().Name == words[2]) Show(c, o);
                    return 0;
                default: o.WriteLine("unknown command; type 'help'"); return 0;
            }
        }
        catch (Exception ex)
        {
            // Reflection (Call's Invoke, property reads) wraps a handler's own exception in
            // TargetInvocationException; unwrapping it shows the handler's message.
            var inner = ex is TargetInvocationException && ex.InnerException != null ? ex.InnerException : ex;
            // The first stack frame outside System and this class is where game code failed. When
            // every frame is filtered out, only the message is printed.
            var at = (inner.StackTrace ?? "").Split('\n').FirstOrDefault(l => !l.Contains(" System.") && !l.Contains(" Commands."));
            o.WriteLine("error: " + inner.Message + (at != null ? "\n " + at.Trim() : ""));
            return 0;
        }
    }

    /// <summary>An object by its path from a root (/A/B), or the first object of that name anywhere.</summary>
    public static GameObject Find(string path)
    {
        var roots = EngineHost.RootObjects();
        if (path.StartsWith("/"))
        {
            // "/Boot/Main/List/Row#2" splits into [Boot, Main, List, Row#2]: a root named Boot,
            // then one child level per part.
            var names = path.Substring(1).Split('/');
            var root = roots.FirstOrDefault(r => r.name == names[0]);
            var t = root == null ? null : root.transform;
            // A part "name#n" is the n-th child of that name (a list's rows share their name).
            foreach (var part in names.Skip(1))
                if (t != null) t = Enumerable.Range(0, t.childCount).Select(t.GetChild)
                    .Where(c => c.name == part.Split('#')[0]).Skip(part.Contains('#') ? int.Parse(part.Split('#')[1]) - 1 : 0).FirstOrDefault();
            if (t != null) return t.gameObject;
        }
        else
        {
            // A shown object goes before a hidden one of the same name (a dialog's template).
            GameObject hidden = null;
            // The search is breadth-first, so an object near a root is found before a deeper one
            // of the same name. The first active match returns at once; the first inactive one is
            // kept as a fallback.
            var queue = new Queue<Transform>(roots.Select(r => r.transform));
            while (queue.Count > 0)
            {
                var t = queue.Dequeue();
                if (t.name == path && t.gameObject.activeInHierarchy) return t.gameObject;
                if (t.name == path && hidden == null) hidden = t.gameObject;
                for (int i = 0; i < t.childCount; i++) queue.Enqueue(t.GetChild(i));
            }
            if (hidden != null) return hidden;
        }
        throw new ArgumentException("no object " + path);
    }

    static void List(Transform t, int depth, TextWriter o)
    {
        // Transform is left out since every object has one. A child of an inactive parent shows no
        // "(inactive)" mark, because the mark reads activeSelf, the object's own switch.
        var comps = t.GetComponents<Component>().Where(c => !(c is Transform)).Select(c => c.GetType().Name);
        o.WriteLine(new string(' ', depth * 2) + t.name + (t.gameObject.activeSelf ? "" : " (inactive)") + " [" + string.Join(", ", comps) + "]");
        for (int i = 0; i < t.childCount; i++) List(t.GetChild(i), depth + 1, o);
    }

    // The finger on the screen: the object it went down on and its pointer (id 0, one touch).
    static GameObject s_touched;
    /// <summary>
    /// Null when no finger is down: press sets it, release clears it, and drag or release without
    /// it throws below.
    /// </summary>
    static UnityEngine.EventSystems.PointerEventData s_pointer;
    static bool s_dragging;

    /// <summary>press obj x,y / drag x,y / release: a touch's pointer events on the object it went down on.</summary>
    static void Touch(string[] words, TextWriter o)
    {
        // A press while a finger is already down starts over on the new object, and the old one
        // gets no pointer-up.
        if (words[0] == "press")
        {
            s_touched = Find(words[1]);
            s_pointer = new UnityEngine.EventSystems.PointerEventData { pointerId = 0, position = Point(words[2]) };
            s_dragging = false;
            // The touch count stays at 1 from press to release, so code that polls Input sees a
            // finger down in between.
            Input.SetTouchCount(1);
            // A missing down handler is only reported: the finger stays down, and drag and release
            // still go to that object.
            if (!UnityEngine.EventSystems.ExecuteEvents.Execute(s_touched, s_pointer, UnityEngine.EventSystems.ExecuteEvents.pointerDownHandler)) o.WriteLine(words[1] + " takes no press now");
            return;
        }
        if (s_pointer == null) throw new ArgumentException("no finger is down; press first");
        if (words[0] == "drag")
        {
            var to = Point(words[1]);
            // Delta is measured from the last position: a press at 100,200 and then a drag to
            // 130,180 gives delta (30,-20) and position (130,180).
            s_pointer.delta = to - s_pointer.position;
            s_pointer.position = to;
            if (!s_dragging) UnityEngine.EventSystems.ExecuteEvents.Execute(s_touched, s_pointer, UnityEngine.EventSystems.ExecuteEvents.beginDragHandler);
            s_dragging = true;
            UnityEngine.EventSystems.ExecuteEvents.Execute(s_touched, s_pointer, UnityEngine.EventSystems.ExecuteEvents.dragHandler);
            return;
        }
        // Release sends endDrag (only after a drag) before pointerUp, and sends no click; a click
        // comes only from tap.
        if (s_dragging) UnityEngine.EventSystems.ExecuteEvents.Execute(s_touched, s_pointer, UnityEngine.EventSystems.ExecuteEvents.endDragHandler);
        UnityEngine.EventSystems.ExecuteEvents.Execute(s_touched, s_pointer, UnityEngine.EventSystems.ExecuteEvents.pointerUpHandler);
        Input.SetTouchCount(0);
        s_pointer = null;
    }

    static Vector2 Point(string xy)
    {
        var p = xy.Split(',');
        return new Vector2(float.Parse(p[0], CultureInfo.InvariantCulture), float.Parse(p[1], CultureInfo.InvariantCulture));
    }

    static void Call(GameObject go, string target, string[] args, TextWriter o)
    {
        // The component name is what comes before the last dot and the method name what follows.
        // With no dot, Substring(0, -1) throws and Execute reports it.
        var dot = target.LastIndexOf('.');
        var comp = go.GetComponents<Component>().FirstOrDefault(c => c.GetType().Name == target.Substring(0, dot));
        if (comp == null) throw new ArgumentException(go.name + " has no " + target.Substring(0, dot));
        var name = target.Substring(dot + 1);
        // Only public instance methods are searched, chosen by name and argument count. Of
        // overloads with the same count, the first one reflection lists is taken.
        var method = comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
        if (method == null) throw new ArgumentException(comp.GetType().Name + " has no public " + name + " taking " + args.Length + " arguments");
        var values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        var result = method.Invoke(comp, values);
        // A non-void result is printed through its ToString, and a null result prints an empty
        // line.
        if (method.ReturnType != typeof(void)) o.WriteLine(result);
    }

    // What a scene's wiring hands a window: a number, text, null, a tuple of values (a,b), or an
    // object the game holds, by its path from a static member (ObservableUserData.User.guildList[0]).
    static object Convert(string s, Type type)
    {
        if (type == typeof(string)) return s;
        if (s == "null" && !type.IsValueType) return null;
        if (type.IsEnum) return Enum.Parse(type, s);
        // Tuple<int,string> with "3,abc" becomes new Tuple<int,string>(3, "abc"): each comma part
        // is converted to its own type argument, by position.
        if (type.IsGenericType && type.Name.StartsWith("Tuple`"))
            return Activator.CreateInstance(type, s.Split(',').Select((part, i) => Convert(part, type.GetGenericArguments()[i])).ToArray());
        if (!type.IsClass) return System.Convert.ChangeType(s, type, CultureInfo.InvariantCulture);
        var path = s.Split('.');
        // Any other class value is a member path, whose first part names a type, by short name, in
        // the assembly that holds CpsSerializer.
        var owner = typeof(CpsSerializer).Assembly.GetTypes().FirstOrDefault(t => t.Name == path[0]);
        if (owner == null) throw new ArgumentException("no type " + path[0]);
        object value = null;
        foreach (var part in path.Skip(1))
        {
            // The first part after the type reads a static member, because value is still null;
            // each later part reads from the value before it, and GetMember(string) finds public
            // members only.
            var member = owner.GetMember(part.Split('[')[0]).FirstOrDefault() ?? throw new ArgumentException(owner.Name + " has no " + part);
            value = member is FieldInfo f ? f.GetValue(value) : ((PropertyInfo)member).GetValue(value);
            if (part.Contains('[')) value = ((System.Collections.IList)value)[int.Parse(part.Split('[', ']')[1])];
            // The next part is looked up on this value's runtime type, so a null here makes the
            // next lookup throw, which Execute reports. A path that is only a type name returns
            // null.
            owner = value?.GetType();
        }
        return value;
    }

    static void Show(Component c, TextWriter o)
    {
        o.WriteLine(c.GetType().Name + ":");
        // The walk goes from the component's own type up to, but not into, MonoBehaviour or
        // Component. DeclaredOnly lists each level's fields once.
        for (var type = c.GetType(); type != null && type != typeof(MonoBehaviour) && type != typeof(Component); type = type.BaseType)
            foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                var v = f.GetValue(c);
                // Unity objects print their name, or "null" when unset or destroyed, since Unity's
                // == treats a destroyed object as null. Collections print their count, so three
                // items show as [3].
                var text = v is UnityEngine.Object uo ? (uo == null ? "null" : uo.name) : v is System.Collections.ICollection col ? "[" + col.Count + "]" : v;
                o.WriteLine("  " + f.Name + " = " + text);
            }
        // These values are properties, not fields, so the loop above misses them. Only properties
        // declared in UnityEngine.UI are printed, so a game component's own text property is
        // skipped.
        foreach (var p in new[] { "text", "isOn", "interactable", "value" })
        {
            var prop = c.GetType().GetProperty(p);
            if (prop != null && prop.DeclaringType.Namespace == "UnityEngine.UI") o.WriteLine("  " + p + " = " + prop.GetValue(c));
        }
    }
}
