// The start: the engine's part and no more. It loads the project context and the game scene the way
// Unity would, then forwards a player's input typed on standard input, one command a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program
{
    public static void Main()
    {
        Scenes.LoadProjectContext();
        Scenes.LoadGame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0 || words[0].StartsWith("#")) continue;
            if (words[0] == "quit") break;
            try
            {
                Command(words);
            }
            catch (Exception e)
            {
                Console.WriteLine("! " + (e.InnerException ?? e).Message);
            }
        }
    }

    static void Command(string[] words)
    {
        switch (words[0])
        {
            case "wait": EngineDriver.Run(Number(words[1])); break;
            case "call": Print(Call(words[1], words[2], words.Skip(3).ToArray())); break;
            case "tap": EngineDriver.Tap(Object(words[1])); break;
            case "drag": EngineDriver.Drag(Object(words[1]), new Vector2(Number(words[2]), Number(words[3]))); break;
            case "key": EngineDriver.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); EngineDriver.Frame(); break;
            case "pause": EngineDriver.ApplicationPause(true); break;
            case "resume": EngineDriver.ApplicationPause(false); break;
            case "show": Console.WriteLine(EngineDriver.Describe(Object(words[1]))); break;
            case "load" when words[1] == "login": Scenes.LoadLogin(); break;
            case "load" when words[1] == "game": Scenes.LoadGame(); break;
            default: Console.WriteLine("! unknown command: " + string.Join(" ", words)); break;
        }
    }

    /// <summary>
    /// Invokes a public method the way a UI event or SendMessage does: "Component.Method" on the
    /// object at the path, or on the scene's bound object of that type when the path is "@", each
    /// argument converted to the parameter's type; "@" with a static method calls it on the type.
    /// "GameObject.Method" calls the object itself; a field or property name reads it. An argument
    /// "@" is the scene's bound object of the parameter's type, "new" a new one, "null" none, "$" the last call's
    /// result, a path the component on that object, "a,b,..." an array or the numbers of a Vector2/Color.
    /// </summary>
    public static object Call(string path, string componentAndMethod, params string[] args)
    {
        string[] names = componentAndMethod.Split('.');
        Type type = path == "@" ? typeof(GameInstaller).Assembly.GetTypes().First(t => t.FullName.EndsWith("." + names[0])) : null;
        bool isStatic = type != null && type.GetMethods().Any(m => m.IsStatic && m.Name == names[1]);
        object target = isStatic ? null : path == "@"
            ? Scenes.SceneContainer.Resolve(type)
            : names[0] == "GameObject" ? Object(path) : Object(path).GetComponents<Component>().First(c => c.GetType().Name == names[0]);
        MethodInfo method = (isStatic ? type : target.GetType()).GetMethods().FirstOrDefault(m => m.Name == names[1] && m.GetParameters().Length == args.Length);
        if (method == null)
        {
            FieldInfo field = target.GetType().GetField(names[1], AnyMember);
            return _last = field != null ? field.GetValue(target) : target.GetType().GetProperty(names[1], AnyMember).GetValue(target);
        }
        object[] values = method.GetParameters().Select((p, i) => Convert(args[i], p.ParameterType)).ToArray();
        return _last = method.Invoke(target, values);
    }

    const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
    static object _last;

    // A scene object, or one made by a factory outside the scene.
    static GameObject Object(string path)
    {
        return Scenes.Find(path) ?? GameObject.Find(path);
    }

    static void Print(object result)
    {
        // Saved-data objects print as their JSON.
        bool data = result != null && result.GetType().IsClass && result.GetType().IsSerializable && !(result is string);
        if (result != null) Console.WriteLine("= " + (data ? JsonUtility.ToJson(result) : result));
    }

    static object Convert(string text, Type type)
    {
        if (text == "$") return _last;
        if (text == "@") return Scenes.SceneContainer.Resolve(type);
        if (text == "new") return Activator.CreateInstance(type);
        if (text == "null") return null;
        if (typeof(Component).IsAssignableFrom(type)) return Object(text).GetComponent(type);
        if (type.IsArray)
        {
            string[] items = text.Split(',');
            Array array = Array.CreateInstance(type.GetElementType(), items.Length);
            for (int i = 0; i < items.Length; i++) array.SetValue(Convert(items[i], type.GetElementType()), i);
            return array;
        }
        if (type.IsValueType && text.Contains(",")) return Activator.CreateInstance(type, text.Split(',').Select(n => (object)Number(n)).ToArray());
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return System.Convert.ChangeType(text, type, CultureInfo.InvariantCulture);
    }

    static float Number(string text)
    {
        return float.Parse(text, CultureInfo.InvariantCulture);
    }
}
