// The host: does the engine's part for the game. It starts the stand-in servers of stubs/GameServer,
// builds the scene, runs frames, and carries out typed lines:
//   <object> <method> [arg]        a click or an SDK callback, by SendMessage
//   <Type>.<Method> [args]         a call, e.g. NetLogicFunc.RequestAccountLogin (a field or property
//                                  named so prints its value)
//   <Type>.<path> = <value>        e.g. FishGameApp.Instance.DataLogin.Account = tester01
//                                  (or <object>.<Component>.<path>, e.g. input0.UIInput.value = 1)
//   show [object]                  the UI state, open dialogs and the active labels and sprites
//   quit
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Every reflective lookup in the host uses these flags, so a typed line reaches only public
    /// static and instance members; a private field or method is simply not found.
    /// </summary>
    private const BindingFlags PUBLIC = BindingFlags.Public | BindingFlags.Static | BindingFlags.Instance;

    public static int Main(string[] args)
    {
        int port = FishGameApp.GameServerPort;
        int accountPort = 7501;
        // Arguments are read as name/value pairs, and the loop stops when fewer than two words
        // remain, so a trailing flag without a value is ignored and an unknown name skips its
        // value too. For example "--port 7600 --prefs p.txt" gives port 7600, account port 7501
        // and the prefs file p.txt; a non-numeric port makes int.Parse throw before anything
        // starts.
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
            {
                port = int.Parse(args[i + 1]);
            }
            if (args[i] == "--account-port")
            {
                accountPort = int.Parse(args[i + 1]);
            }
            if (args[i] == "--prefs")
            {
                PlayerPrefs.FilePath = args[i + 1];
            }
        }
        // The server starts before the game's settings are pointed at it and before the scene is
        // built, so anything that wakes during Scene.Build already sees the final port and account
        // address; with --port 7600 both the server and FishGameApp.GameServerPort end up at 7600.
        new GameServer(port, accountPort).Start();
        FishGameApp.GameServerPort = port;
        FishGameApp.AccountServer = "http://127.0.0.1:" + accountPort + "/";
        Scene.Build();

        // Console input is read on its own thread into this queue, so the main loop keeps running
        // frames while nobody types. CompleteAdding at end of input lets IsCompleted turn true
        // once every queued line has been taken, which ends the loop.
        BlockingCollection<string> lines = new BlockingCollection<string>();
        Thread reader = new Thread(delegate ()
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                lines.Add(line);
            }
            lines.CompleteAdding();
        });
        // A background thread does not keep the process alive, so Main can return while that
        // thread is still blocked in ReadLine.
        reader.IsBackground = true;
        reader.Start();

        // Half a second of frames before the first command lets the freshly built scene run its
        // first updates.
        Frames(0.5);
        while (!Application.QuitRequested && !lines.IsCompleted)
        {
            string line;
            // When no line arrives within 16 ms, a single frame runs (Frames always runs at least
            // one) and the queue is polled again, so the game keeps ticking between commands.
            if (!lines.TryTake(out line, 16))
            {
                Frames(0);
                continue;
            }
            // Piped input is echoed with a prompt so that a transcript shows each command above
            // its output; typed input is already visible on the console.
            if (Console.IsInputRedirected)
            {
                Console.WriteLine("> " + line);
            }
            if (line.Trim() == "quit")
            {
                break;
            }
            // A failing command only prints an error. Reflection wraps exceptions thrown inside
            // invoked game code in TargetInvocationException, so the inner exception is shown to
            // name the game's own error.
            try
            {
                Execute(line.Trim());
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                Console.WriteLine("error: " + inner.GetType().Name + ": " + inner.Message);
            }
            // Each command is followed by half a second of frames, so the game can react before
            // the next line is taken.
            Frames(0.5);
            // As a person would, it waits while a loading screen is up (at most 5 s).
            for (int i = 0; i < 10 && (UILoadingWidget.Instance.gameObject.activeSelf || UISceneLoadingWidget.Instance.gameObject.activeSelf); i++)
            {
                Frames(0.5);
            }
        }
        // This message tells a quit requested by the game apart from the quit command or the end
        // of input.
        Console.WriteLine(Application.QuitRequested ? "The game quit." : "Bye.");
        if (GameServer.Instance != null)
        {
            GameServer.Instance.Stop();
        }
        return 0;
    }

    /// <summary>
    /// Time of the previous frame, kept across calls to Frames, so the delta handed to the engine
    /// includes time spent between calls; a command that takes 200 ms makes the next frame's delta
    /// about 0.216 s.
    /// </summary>
    private static DateTime s_last = DateTime.Now;

    /// <summary>
    /// Runs frames for that long (at least one), each with the real time since the last one.
    /// </summary>
    private static void Frames(double seconds)
    {
        // The do-while runs at least one frame even for zero seconds, each after a 16 ms sleep, so
        // 0.5 s gives about 30 frames; a quit request from the game ends the batch early.
        DateTime end = DateTime.Now.AddSeconds(seconds);
        do
        {
            Thread.Sleep(16);
            DateTime now = DateTime.Now;
            Engine.RunFrame((float)(now - s_last).TotalSeconds);
            s_last = now;
        }
        while (DateTime.Now < end && !Application.QuitRequested);
    }

    private static void Execute(string line)
    {
        if (line.Length == 0)
        {
            return;
        }
        // The line splits at its first space only: for "UIHuafei OnClick a b", words[0] is
        // "UIHuafei" and rest is "OnClick a b". The branches are tried in order: show, then any
        // line containing " = ", then a dotted first word as a call, then a plain object name for
        // SendMessage.
        string[] words = line.Split(new char[] { ' ' }, 2);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        if (words[0] == "show")
        {
            Show(rest);
        }
        else if (line.Contains(" = "))
        {
            // The member name is the text after the last dot of the left side, and everything
            // before it is resolved. "FishGameApp.Instance.DataLogin.Account = tester01" resolves
            // FishGameApp.Instance.DataLogin and sets Account to "tester01" parsed to its type. A
            // resolved Type means a static member, set with a null instance. A field wins over a
            // property of the same name, and a left side with no dot makes Substring throw.
            int at = line.IndexOf(" = ");
            string path = line.Substring(0, at).Trim();
            int dot = path.LastIndexOf('.');
            object target = Resolve(path.Substring(0, dot));
            Type type = target as Type ?? target.GetType();
            string name = path.Substring(dot + 1);
            FieldInfo field = type.GetField(name, PUBLIC);
            if (field != null)
            {
                field.SetValue(target is Type ? null : target, Parse(line.Substring(at + 3).Trim(), field.FieldType));
            }
            else
            {
                PropertyInfo property = type.GetProperty(name, PUBLIC);
                property.SetValue(target is Type ? null : target, Parse(line.Substring(at + 3).Trim(), property.PropertyType));
            }
        }
        else if (words[0].Contains('.'))
        {
            int dot = words[0].LastIndexOf('.');
            object target = Resolve(words[0].Substring(0, dot));
            Type type = target as Type ?? target.GetType();
            string name = words[0].Substring(dot + 1);
            if (name == "SetPaid" || name == "SetPurchasePaid")
            {
                // The billing stand-ins answer unpaid: only a test's own call may set them paid.
                Console.WriteLine("Only a test may set a purchase paid.");
                return;
            }
            // A push is refused in the same way when its first argument word names the purchase
            // verification result.
            if (name == "Push" && rest.Split(' ')[0] == "PurchaseVerificationResult")
            {
                Console.WriteLine("Only the server's own check answers a purchase verification.");
                return;
            }
            // An empty rest gives zero arguments rather than one empty word.
            string[] parts = rest.Length == 0 ? new string[0] : rest.Split(' ');
            // An overload is chosen by its name plus an exact count of words; failing that, the
            // first method found with that name is used. When no method has the name, the last
            // segment is read as a field or property and its value is printed, which is how
            // "Type.Field" shows a value.
            MethodInfo method = type.GetMethods(PUBLIC).FirstOrDefault(delegate (MethodInfo candidate) { return candidate.Name == name && candidate.GetParameters().Length == parts.Length; })
                ?? type.GetMethods(PUBLIC).FirstOrDefault(delegate (MethodInfo candidate) { return candidate.Name == name; });
            if (method == null)
            {
                Console.WriteLine("= " + Describe(Resolve(words[0])));
                return;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] values = new object[parameters.Length];
            // Arguments map to parameters by position. Missing ones take the parameter's default
            // or null, and the last parameter takes all remaining words joined by spaces. With
            // M(int a, string b) and "5 hello there", a is 5 and b is "hello there".
            for (int i = 0; i < parameters.Length; i++)
            {
                if (i >= parts.Length)
                {
                    values[i] = parameters[i].HasDefaultValue ? parameters[i].DefaultValue : null;
                }
                else if (i == parameters.Length - 1)
                {
                    values[i] = Parse(string.Join(" ", parts.Skip(i)), parameters[i].ParameterType);
                }
                else
                {
                    values[i] = Parse(parts[i], parameters[i].ParameterType);
                }
            }
            object result = method.Invoke(target is Type ? null : target, values);
            // Void methods print nothing; a returned value is printed with ToString, not with
            // Describe.
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine("= " + result);
            }
        }
        else
        {
            // With no dot and no " = ", the line sends a message: the first word of rest is the
            // method name, and the remainder (or null) is its one argument. "UIHuafei OnClick"
            // calls OnClick with null, and the object name may be a slash path such as those Print
            // shows.
            GameObject obj = GameObject.Find(words[0]);
            if (obj == null)
            {
                Console.WriteLine("No active object " + words[0]);
                return;
            }
            if (obj.GetComponent<Qihu360SdkMgr>() != null)
            {
                Console.WriteLine("The SDK's answers come only from its stand-in.");
                return;
            }
            obj.SendMessage(rest.Split(' ')[0], rest.Contains(' ') ? rest.Substring(rest.IndexOf(' ') + 1) : null);
        }
    }

    /// <summary>
    /// A value as text; a list item by item, and an object of the game's with public fields, with them.
    /// </summary>
    private static string Describe(object value)
    {
        // Strings are enumerable too, so they are excluded here and fall through to ToString.
        // Every element of any other collection is described recursively.
        if (value is System.Collections.IEnumerable && !(value is string))
        {
            return "[" + string.Join(", ", ((System.Collections.IEnumerable)value).Cast<object>().Select(Describe)) + "]";
        }
        // Null, types outside the game's assembly, enums and types without public fields print
        // with ToString. Only the game's own types with public fields are expanded, as {name=value
        // ...}, with each value described recursively.
        if (value == null || value.GetType().Assembly != typeof(FishGameApp).Assembly || value.GetType().IsEnum || value.GetType().GetFields().Length == 0)
        {
            return value == null ? "null" : value.ToString();
        }
        return "{" + string.Join(" ", value.GetType().GetFields().Select(delegate (FieldInfo field) { return field.Name + "=" + Describe(field.GetValue(value)); })) + "}";
    }

    /// <summary>
    /// A type name (with its namespace, if it has one) followed by static or instance members, e.g.
    /// FishGameApp.Instance.DataLogin or NetBox.ClientNetWork.Instance.
    /// </summary>
    private static object Resolve(string path)
    {
        // The dotted path is resolved in two stages: first the shortest leading run of segments
        // that names a type, then each remaining segment as a member.
        string[] names = path.Split('.');
        Func<string, Type> find = delegate (string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                // Each loaded assembly is tried with the bare name and then with the UnityEngine
                // prefix, so Camera finds UnityEngine.Camera; the first assembly that has either
                // one wins.
                Type found = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        };
        object target = null;
        int first = 0;
        // Segments are added one at a time until a type matches. For
        // "FishGameApp.Instance.DataLogin", the first try, FishGameApp, matches, so first is 1 and
        // Instance, then DataLogin, are walked as members.
        while (target == null && first < names.Length)
        {
            first++;
            target = find(string.Join(".", names, 0, first));
        }
        // When no prefix names a type but the first segment is an active object, the second
        // segment is taken as a component type and fetched through the generic GetComponent, and
        // first becomes 2. If that type is not found, MakeGenericMethod throws.
        if (target == null && GameObject.Find(names[0]) != null && names.Length > 1)
        {
            // An object of the scene and one of its components, e.g. UIHuafei/inputObj/input0.UIInput.
            target = typeof(GameObject).GetMethod("GetComponent", Type.EmptyTypes).MakeGenericMethod(find(names[1])).Invoke(GameObject.Find(names[0]), null);
            first = 2;
        }
        if (target == null)
        {
            throw new ArgumentException("No type or object " + names[0]);
        }
        // Each step reads a field if one exists, else a property; a Type target reads static
        // members with a null instance. A missing member leaves GetProperty null and the call
        // throws, which Main prints as an error.
        for (int i = first; i < names.Length; i++)
        {
            Type type = target as Type ?? target.GetType();
            object instance = target is Type ? null : target;
            FieldInfo field = type.GetField(names[i], PUBLIC);
            target = field != null ? field.GetValue(instance) : type.GetProperty(names[i], PUBLIC).GetValue(instance);
        }
        return target;
    }

    /// <summary>
    /// A typed value as the type: numbers, enum names, text, or for a class, field=value pairs.
    /// </summary>
    private static object Parse(string text, Type type)
    {
        // The order matters: string and object take the text as it is, then enums by name, classes
        // as field=value pairs, types with an implicit conversion, and last Convert.ChangeType.
        if (type == typeof(string) || type == typeof(object))
        {
            return text;
        }
        if (type.IsEnum)
        {
            return Enum.Parse(type, text);
        }
        // A class is built with its parameterless constructor, and each space-separated name=value
        // pair sets one public field, parsed recursively to that field's type. "m_account=a
        // m_password=b" fills those two fields of RequestLogin.Account and leaves m_channel as
        // initialized; a value cannot contain a space here.
        if (type.IsClass)
        {
            object value = Activator.CreateInstance(type);
            foreach (string pair in text.Split(' ', StringSplitOptions.RemoveEmptyEntries))
            {
                FieldInfo field = type.GetField(pair.Split('=')[0], PUBLIC);
                field.SetValue(value, Parse(pair.Substring(pair.IndexOf('=') + 1), field.FieldType));
            }
            return value;
        }
        // A type with an implicit conversion to itself is parsed as the operator's parameter type
        // and then converted, so any text that type accepts works.
        MethodInfo implicitFrom = type.GetMethods().FirstOrDefault(delegate (MethodInfo candidate) { return candidate.Name == "op_Implicit" && candidate.ReturnType == type; });
        if (implicitFrom != null)
        {
            return implicitFrom.Invoke(null, new object[] { Parse(text, implicitFrom.GetParameters()[0].ParameterType) });
        }
        // The invariant culture makes "1.5" parse as one and a half whatever the machine's locale.
        return Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    private static void Show(string name)
    {
        Console.WriteLine("UI state: " + UIStateManage.Instance.CurState + (FishGameApp.Instance.DataLogin.IsLogin
            ? "   logged in as " + FishGameApp.Instance.DataLogin.Account + " (id " + FishGameApp.Instance.DataLogin.AccountID
              + "), gold " + FishGameApp.Instance.DataCenter.GetPlayerGoldCoin() + ", vouchers " + FishGameApp.Instance.DataCenter.HuafeiCard
            : "   not logged in"));
        // With a name, only that active object's subtree prints; otherwise every active root
        // prints.
        if (name.Length > 0)
        {
            GameObject obj = GameObject.Find(name);
            if (obj == null)
            {
                Console.WriteLine("No active object " + name);
                return;
            }
            Print(obj.transform, obj.name);
            return;
        }
        foreach (GameObject root in Engine.Roots.ToList())
        {
            if (root.activeSelf)
            {
                Print(root.transform, root.name);
            }
        }
    }

    private static void Print(Transform node, string path)
    {
        // Walks depth-first and builds paths with slashes, so a printed path can be typed back as
        // an object name. Inactive children and everything below them are skipped.
        UILabel label = node.GetComponent<UILabel>();
        if (label != null && !string.IsNullOrEmpty(label.text))
        {
            Console.WriteLine("  " + path + ": " + label.text.Replace("\n", " / "));
        }
        UISprite sprite = node.GetComponent<UISprite>();
        if (sprite != null && sprite.enabled && !string.IsNullOrEmpty(sprite.spriteName))
        {
            // Alpha appears only when it is below 1, e.g. [fade alpha 0.50] for a half-faded
            // sprite; disabled sprites and sprites without a name print nothing.
            Console.WriteLine("  " + path + ": [" + sprite.spriteName + (sprite.color.a < 1 ? " alpha " + sprite.color.a.ToString("0.00") : "") + "]");
        }
        UIInput input = node.GetComponent<UIInput>();
        if (input != null)
        {
            Console.WriteLine("  " + path + ": input \"" + input.value + "\"");
        }
        for (int i = 0; i < node.childCount; i++)
        {
            Transform child = node.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                Print(child, path + "/" + child.name);
            }
        }
    }
}
