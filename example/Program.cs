// The host: the part of the Unity player that loads the first scene and feeds input. It reads one command
// a line from standard input and echoes what happens:
//   run SECONDS                 advance simulated time
//   show                        print the live hierarchy
//   scene                       print the active scene
//   call TYPE METHOD [ARGS]     call a public method on the live object of that type, as a button does
//   input TYPE FIELD TEXT       type into the InputField held by that field
//   key NAME                    press a key for a frame
//   quit
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program {
    public static void Main() {
        GameHost.Register();
        Host.Start("Loading");
        string line;
        while ((line = Console.ReadLine()) != null) {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try {
                if (!Execute(words)) break;
            } catch (Exception e) {
                Console.WriteLine("! " + e.GetBaseException().Message);
            }
        }
        Host.Quit();
    }

    static bool Execute(string[] words) {
        switch (words[0]) {
            case "run":
                Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                Console.WriteLine("> scene " + Host.ActiveScene);
                return true;
            case "show":
                Console.Write(Host.Show());
                return true;
            case "scene":
                Console.WriteLine("> scene " + Host.ActiveScene);
                return true;
            case "call":
                Call(Live(words[1]), words[2], words.Skip(3).ToArray());
                return true;
            case "input":
                InputField field = (InputField)Live(words[1]).GetType().GetField(words[2]).GetValue(Live(words[1]));
                Host.Call(() => field.text = string.Join(" ", words.Skip(3)));
                Console.WriteLine("> " + words[1] + "." + words[2] + " = \"" + field.text + "\"");
                return true;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Host.Step();
                Console.WriteLine("> key " + words[1]);
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("! unknown command " + words[0]);
                return true;
        }
    }

    static UnityEngine.Object Live(string typeName) {
        Type type = typeof(Home).Assembly.GetType(typeName) ?? typeof(Host).Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
        UnityEngine.Object found = type == null ? null : Host.Find(type);
        if (found == null) throw new ArgumentException("no live " + typeName);
        return found;
    }

    static void Call(UnityEngine.Object target, string methodName, string[] args) {
        MethodInfo method = target.GetType().GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length
            && m.GetParameters().Skip(args.Length).All(p => p.HasDefaultValue));
        if (method == null) throw new ArgumentException("no method " + methodName + " with " + args.Length + " arguments");
        ParameterInfo[] parameters = method.GetParameters();
        object[] values = parameters.Select((p, i) => i < args.Length ? Convert.ChangeType(args[i], p.ParameterType, System.Globalization.CultureInfo.InvariantCulture) : p.DefaultValue).ToArray();
        Host.Call(() => method.Invoke(target, values));
        Console.WriteLine("> called " + target.GetType().Name + "." + methodName);
    }
}
