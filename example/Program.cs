// The host: the part of the Unity player that loads the first scene and feeds input. It reads one command
// a line from standard input and echoes what happens (TYPE#N is the Nth live object of that type, as show
// numbers them; TYPE alone is the first):
//   run SECONDS                 advance simulated time
//   show                        print the live hierarchy
//   scene                       print the active scene
//   call TYPE METHOD [ARGS]     call a public method on the live object of that type, as a button does
//   input TYPE FIELD TEXT       type into the InputField held by that field
//   key NAME                    press a key for a frame
//   select TYPE                 tap the object of that type: the event system selects it, as a button press does
//   swipe left|right            a finger swipes across the screen
//   remote join NAME TEAM LEAGUE [FBID]   a remote player joins the current Photon room
//   remote send CODE VALUE|KEY=VALUE...   the remote player sends an event: one value, or byte-keyed values
//   remote leave                the remote player leaves
//   friend online|offline FBID  a Facebook friend comes online or goes offline
//   friend room FBID NAME TEAM LEAGUE     the friend opens the private room of a challenge to this player
//   push TYPE FBID              a remote notification arrives with that payload
//   reminders                   the local notifications scheduled, with their time and text
//   pause on|off                the app goes to the background, or comes back from it
//   quit
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using ExitGames.Client.Photon;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins;

public static class Program {
    public static void Main() {
        GameHost.Register();
        Host.Start("Loading");
        string line;
        while (!Host.HasQuit && (line = Console.ReadLine()) != null) {
            string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) continue;
            try {
                if (!Execute(words)) break;
            } catch (Exception e) {
                Console.WriteLine("! " + e.GetBaseException().Message);
            }
        }
        if (!Host.HasQuit) Host.Quit();
    }

    static bool Execute(string[] words) {
        switch (words[0]) {
            case "run":
                Host.Run(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                Console.WriteLine("> scene " + Host.ActiveScene);
                return true;
            case "show":
                Console.Write(Host.Show(Describe));
                return true;
            case "scene":
                Console.WriteLine("> scene " + Host.ActiveScene);
                return true;
            case "call":
                Call(Live(words[1]), words[2], words.Skip(3).ToArray());
                return true;
            case "input":
                UnityEngine.Object holder = Live(words[1]);
                InputField field = (InputField)holder.GetType().GetField(words[2]).GetValue(holder);
                Host.Call(() => field.text = string.Join(" ", words.Skip(3)));
                Console.WriteLine("> " + words[1] + "." + words[2] + " = \"" + field.text + "\"");
                return true;
            case "key":
                Host.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Host.Step();
                Console.WriteLine("> key " + words[1]);
                return true;
            case "select":
                GameObject tapped = ((Component)Live(words[1])).gameObject;
                Host.Call(() => UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(tapped));
                Console.WriteLine("> selected " + tapped.name);
                return true;
            case "swipe":
                float from = words[1] == "left" ? 0.8f : words[1] == "right" ? 0.2f : throw new ArgumentException("swipe left or right");
                Host.Swipe(new Vector2(Screen.width * from, Screen.height / 2), new Vector2(Screen.width * (1 - from), Screen.height / 2));
                Console.WriteLine("> swiped " + words[1]);
                return true;
            case "remote":
                Remote(words);
                return true;
            case "friend":
                if (words[1] == "room") PhotonNetwork.StandInFriendOpensRoom(words[2], words[2] + "-" + User.idFB, Properties(words.Skip(3).Append(words[2]).ToArray()));
                else PhotonNetwork.StandInFriendOnline(words[2], words[1] == "online");
                Console.WriteLine("> friend " + words[2] + " " + words[1]);
                return true;
            case "push":
                NotificationService.StandInDeliverRemoteNotification(new Dictionary<string, string> { { "type", words[1] }, { "idFB", words.Length > 2 ? words[2] : "" } });
                Host.Step();
                Console.WriteLine("> push type " + words[1]);
                return true;
            case "reminders":
                foreach (CrossPlatformNotification n in NotificationService.StandInScheduledNotifications.OrderBy(n => n.FireDate))
                    Console.WriteLine("  " + n.FireDate.ToString("yyyy-MM-dd HH:mm") + " \"" + n.AlertBody + "\"");
                return true;
            case "pause":
                Host.Pause(words[1] == "on");
                Host.Step();
                Console.WriteLine("> pause " + words[1]);
                return true;
            case "quit":
                return false;
            default:
                Console.WriteLine("! unknown command " + words[0]);
                return true;
        }
    }

    /// <summary>The properties the game reads of a remote player: NAME TEAM LEAGUE [FBID].</summary>
    static Hashtable Properties(string[] words) {
        string fbId = words.Length > 3 ? words[3] : "";
        return new Hashtable { { "name", words[0] }, { "team", int.Parse(words[1]) }, { "league", int.Parse(words[2]) }, { "fbId", fbId }, { "userId", fbId == "" ? words[0] : fbId } };
    }

    static void Remote(string[] words) {
        switch (words[1]) {
            case "join":
                PhotonNetwork.StandInRemotePlayerJoins(words[2], Properties(words.Skip(2).ToArray()));
                break;
            case "send":
                Hashtable values = new Hashtable();
                foreach (string[] kv in words.Skip(3).Select(w => w.Split('=')).Where(kv => kv.Length == 2)) values[byte.Parse(kv[0])] = int.Parse(kv[1]);
                object content = values.Count > 0 ? values : int.Parse(words[3]);
                PhotonNetwork.StandInRemotePlayerSends(byte.Parse(words[2]), content);
                break;
            case "leave":
                PhotonNetwork.StandInRemotePlayerLeaves();
                break;
            default:
                throw new ArgumentException("remote join, send or leave");
        }
        Host.Step();
        Console.WriteLine("> remote " + words[1]);
    }

    /// <summary>A played token: its cell, whose it is and its four values.</summary>
    static string Describe(Component c) {
        if (!(c is PlayerToken token) || token.getData() == null) return null;
        Cell cell = Host.All<Cell>().FirstOrDefault(x => x.getPlayerToken() == token);
        return "cell " + (cell == null ? "-" : cell.row + "," + cell.column) + " " + (token.owner is UserPlayer ? "player" : "rival")
            + " top " + token.getTopAttack() + " left " + token.getLeftAttack() + " bottom " + token.getBottomAttack() + " right " + token.getRightAttack();
    }

    /// <summary>The live object named TYPE or TYPE#N.</summary>
    static UnityEngine.Object Live(string name) {
        string[] parts = name.Split('#');
        Type type = typeof(Home).Assembly.GetType(parts[0]) ?? typeof(Host).Assembly.GetTypes().FirstOrDefault(t => t.Name == parts[0]);
        List<Component> all = type == null ? new List<Component>() : Host.FindAll(type);
        if (parts.Length > 1) all = all.Where(c => c.GetType() == type).Skip(int.Parse(parts[1])).ToList();
        if (all.Count == 0) throw new ArgumentException("no live " + name);
        return all[0];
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
