// The start: the engine's part and no more. It loads the project context and the game scene the way
// Unity would, then forwards a player's input typed on standard input, one command a line.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Scenes.LoadProjectContext(!args.Contains("--no-dev"));
        Scenes.LoadGame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words; 'quoted text' is one word with its spaces.
            string[] words = Regex.Matches(line, "'[^']*'|\\S+").Select(m => m.Value.Trim('\'')).ToArray();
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
            case "make": Print(_kept[words[1]] = _last = Make(words[2], words.Skip(3).ToArray())); break;
            case "keep": _kept[words[1]] = _last; break;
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
    /// object at the path, on the scene's bound object of that type when the path is "@", or on a
    /// kept object ("$NAME", "$" the last result), each argument converted to the parameter's type
    /// (optional ones may be left out);
    /// "@" with a static method calls it on the type. "GameObject.Method" calls the object itself;
    /// a field or property name reads it, or sets it to the one argument given.
    /// </summary>
    public static object Call(string path, string componentAndMethod, params string[] args)
    {
        string[] names = componentAndMethod.Split('.');
        Type type = path == "@" ? FindType(names[0]) : null;
        bool isStatic = type != null && type.GetMember(names[1], BindingFlags.Static | BindingFlags.Public).Length > 0;
        object target = isStatic ? null : path == "@" ? Scenes.SceneContainer.Resolve(type)
            : path.StartsWith("$") ? Kept(path)
            : names[0] == "GameObject" ? Object(path) : Object(path).GetComponents<Component>().First(c => c.GetType().Name == names[0]);
        Type owner = isStatic ? type : target.GetType();
        MethodInfo method = owner.GetMethods().Where(m => m.Name == names[1]).OrderBy(m => m.GetParameters().Length).FirstOrDefault(m => Takes(m, args.Length));
        if (method != null) return _last = method.Invoke(target, Arguments(method.GetParameters(), args));
        FieldInfo field = owner.GetField(names[1], AnyMember);
        PropertyInfo property = field == null ? owner.GetProperty(names[1], AnyMember) ?? throw new MissingMemberException(owner.Name, names[1]) : null;
        Type memberType = field?.FieldType ?? property.PropertyType;
        if (args.Length == 1)
        {
            if (field != null) field.SetValue(target, Convert(args[0], memberType));
            else property.SetValue(target, Convert(args[0], memberType));
        }
        return _last = field != null ? field.GetValue(target) : property.GetValue(target);
    }

    /// <summary>
    /// A new object of the named type (any loaded type, "Name&lt;Arg&gt;" for a generic one) from the
    /// constructor that takes that many arguments, else one whose optional ones are left out.
    /// </summary>
    static object Make(string typeName, string[] args)
    {
        string[] parts = typeName.TrimEnd('>').Split('<');
        Type type = parts.Length == 1 ? FindType(parts[0]) : FindType(parts[0] + "`1").MakeGenericType(FindType(parts[1]));
        ConstructorInfo constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Count(p => !p.IsOptional) == args.Length ? 0 : 1)
            .First(c => Takes(c, args.Length));
        return constructor.Invoke(Arguments(constructor.GetParameters(), args));
    }

    // Takes that many arguments, its optional parameters left out.
    static bool Takes(MethodBase method, int count)
    {
        ParameterInfo[] parameters = method.GetParameters();
        return count <= parameters.Length && count >= parameters.Count(p => !p.IsOptional);
    }

    static object[] Arguments(ParameterInfo[] parameters, string[] args)
    {
        return parameters.Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : p.DefaultValue).ToArray();
    }

    // The game's, the stand-ins' or the example's type of that name, else the system's.
    static Type FindType(string name)
    {
        return new[] { typeof(GameInstaller), typeof(GameObject), typeof(Program) }.SelectMany(t => t.Assembly.GetTypes())
            .FirstOrDefault(t => ("." + t.FullName).EndsWith("." + name)) ?? Type.GetType("System." + name, true);
    }

    static object Kept(string name)
    {
        return name == "$" ? _last : _kept[name.Substring(1)];
    }

    const BindingFlags AnyMember = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
    static object _last;
    static readonly Dictionary<string, object> _kept = new Dictionary<string, object>();

    // A scene object, or one made by a factory outside the scene.
    static GameObject Object(string path)
    {
        return Scenes.Find(path) ?? GameObject.Find(path) ?? throw new ArgumentException("no object at " + path);
    }

    // Saved-data objects print as their JSON, others as their public data, a list an item a line.
    static void Print(object result)
    {
        if (result is IEnumerable items && !(result is string))
            foreach (object item in items) Print(item);
        else if (result != null) Console.WriteLine("= " + Text(result));
    }

    static string Text(object value)
    {
        if (value is string || value is UnityEngine.Object || !value.GetType().IsClass) return value.ToString();
        if (value.GetType().IsDefined(typeof(SerializableAttribute), false)) return JsonUtility.ToJson(value);
        return JsonConvert.SerializeObject(value, new JsonSerializerSettings { ContractResolver = new DataOnly() });
    }

    // Leaves out handlers, engine objects and the computed properties of values (a vector's normalized).
    class DataOnly : DefaultContractResolver
    {
        protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);
            property.Ignored |= typeof(Delegate).IsAssignableFrom(property.PropertyType) || typeof(UnityEngine.Object).IsAssignableFrom(property.PropertyType)
                || member is PropertyInfo && member.DeclaringType.IsValueType;
            return property;
        }
    }

    // A handler that prints what it gets.
    static Delegate Printer(Type type)
    {
        ParameterExpression[] parameters = type.GetMethod("Invoke").GetParameters().Select(p => Expression.Parameter(p.ParameterType, p.Name)).ToArray();
        Expression values = Expression.NewArrayInit(typeof(object), parameters.Select(p => Expression.Convert(p, typeof(object))));
        return Expression.Lambda(type, Expression.Call(typeof(Program).GetMethod(nameof(Handled), BindingFlags.Static | BindingFlags.NonPublic), values), parameters).Compile();
    }

    static void Handled(object[] values)
    {
        Console.WriteLine("handler got:");
        foreach (object value in values) Console.WriteLine("  " + (value == null ? "null" : Text(value)));
    }

    static object Convert(string text, Type type)
    {
        if (text.StartsWith("$")) return Kept(text);
        if (text == "print" && typeof(Delegate).IsAssignableFrom(type)) return Printer(type);
        if (type == typeof(byte[])) return Encoding.UTF8.GetBytes(text);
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
