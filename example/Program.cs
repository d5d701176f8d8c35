// The host's part for the game's scripts: loads the scenes through the Unity stand-in and runs one
// frame after each command read from standard input, and more while they load scenes (see README).
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

// Parsing and printing use the invariant culture, so "0.5" reads as a half and numbers print with
// a dot whatever the machine's culture.
CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Host.scenes = Scenes.build_order;
// This only asks for scene 0. The frame loop below does the load, and Frame keeps returning true
// while each frame ends in a load, so chained loads settle before any input is read.
Application.LoadLevel(0);
while (Host.Frame()) { }
string line;
while (!Host.quit && (line = Console.ReadLine()) != null)
{
    try
    {
        Command(line.Trim());
    }
    catch (Exception e)
    {
        // A failing command only prints its message; the loop goes on and still runs frames.
        Console.WriteLine("cannot run '" + line + "': " + e.Message);
    }
    while (Host.Frame()) { }
}

void Command(string command)
{
    string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0)
        return;
    // The whole command must be exactly show; "show x" falls through to the member lookup.
    if (command == "show")
        foreach (GameObject root in Host.roots)
            Show(root, 0);
    else if (words[0] == "wait")
        Host.Run(float.Parse(words[1]));
    else if (words[0] == "move")
    {
        // The name is every word between the command and the last two words, which give x and y.
        // "move other car 5 3" finds "other car" and sets x 5 and y 3, keeping z.
        string name = string.Join(" ", words[1..^2]);
        GameObject moved = Host.roots.Select(root => Find(root, name)).FirstOrDefault(found => found != null) ?? throw new Exception("no active object " + name);
        moved.transform.localPosition = new Vector3(float.Parse(words[^2]), float.Parse(words[^1]), moved.transform.localPosition.z);
    }
    else
    {
        // The first word is a dotted member path and the rest, if any, is its value.
        // "DataStorage.Cash 500" gives the names DataStorage and Cash and the value "500".
        object result = Member(words[0].Split('.'), words.Length > 1 ? string.Join(" ", words[1..]) : null);
        if (result != null)
            Console.WriteLine(result);
    }
}

void Show(GameObject shown, int depth)
{
    // An inactive object is skipped together with its whole subtree; each level of depth indents
    // two spaces.
    if (!shown.activeSelf)
        return;
    string line = new string(' ', depth * 2) + shown.name;
    if (shown.GetComponent<Image>() != null)
        line += " [sprite " + shown.GetComponent<Image>().sprite + "]";
    if (shown.GetComponent<Renderer>() != null)
        line += " [material " + shown.GetComponent<Renderer>().material + "]";
    if (shown.GetComponent<Text>() != null)
        line += " [text " + shown.GetComponent<Text>().text + "]";
    if (shown.GetComponent<Slider>() != null)
        line += " [value " + shown.GetComponent<Slider>().value + "]";
    Console.WriteLine(line);
    for (int i = 0; i < shown.transform.childCount; i++)
        Show(shown.transform.GetChild(i).gameObject, depth + 1);
}

GameObject Find(GameObject root, string name)
{
    // The search is depth-first in child order and the first match wins; an inactive object hides
    // its subtree.
    if (!root.activeSelf)
        return null;
    if (root.name == name)
        return root;
    for (int i = 0; i < root.transform.childCount; i++)
    {
        GameObject found = Find(root.transform.GetChild(i).gameObject, name);
        if (found != null)
            return found;
    }
    return null;
}

// Type.member[.member…] [VALUE]: an instance member works on the first active component of the type.
object Member(string[] names, string value)
{
    // Looks in the game's assembly and then the engine's, by simple name; the first type with that
    // name is used.
    Type type = new[] { typeof(GameManager).Assembly, typeof(GameObject).Assembly }.SelectMany(assembly => assembly.GetTypes())
        .FirstOrDefault(t => t.Name == names[0]) ?? throw new Exception("no type " + names[0]);
    object target = null;
    for (int i = 1; i < names.Length; i++)
    {
        string given = i == names.Length - 1 ? value : null;
        MemberInfo[] members = type.GetMember(names[i], BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        // Fields and properties always match. A method must take no parameter without a value and
        // one parameter with a value, so DataStorage.Cash alone reads the cash and
        // DataStorage.Cash 500 sets it.
        MemberInfo member = members.FirstOrDefault(m => m is not MethodInfo method || method.GetParameters().Length == (given == null ? 0 : 1))
            ?? throw new Exception(type.Name + " has no member " + names[i] + (given == null ? "" : " that takes a value"));
        bool is_static = member is FieldInfo field_info ? field_info.IsStatic : member is PropertyInfo property_info ? property_info.GetMethod.IsStatic : ((MethodInfo)member).IsStatic;
        // target is null only at the first step, so an instance member there acts on the first
        // active component of the type.
        if (target == null && !is_static)
            target = UnityEngine.Object.FindObjectOfType(type) ?? throw new Exception("no active " + type.Name);
        if (member is FieldInfo field)
        {
            if (given != null)
                field.SetValue(target, Convert(given, field.FieldType));
            // After a set, the value is read back, so the printed result is the new value; a null
            // anywhere ends the chain and prints nothing.
            target = field.GetValue(target);
        }
        else if (member is PropertyInfo property)
        {
            if (given != null)
                property.SetValue(target, Convert(given, property.PropertyType));
            target = property.GetValue(target);
        }
        else
        {
            MethodInfo method = (MethodInfo)member;
            object[] arguments = given == null ? null : new[] { Convert(given, method.GetParameters()[0].ParameterType) };
            target = method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, arguments, null);
        }
        if (target == null)
            return null;
        type = target.GetType();
    }
    return target;
}

object Convert(string given, Type type)
{
    // Enums parse from their member name; other types convert from the text with the invariant
    // culture.
    return type.IsEnum ? Enum.Parse(type, given) : System.Convert.ChangeType(given, type, CultureInfo.InvariantCulture);
}
