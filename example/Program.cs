// The start: does the Unity player's part and no more. It opens the "Login" scene holding one object with the game's
// start component, runs frames, and reads the typed commands of the README from standard input.
using System;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    static void Main()
    {
        Console.OutputEncoding = System.Text.Encoding.UTF8;
        Runtime.Boot("Login", typeof(Model.Init));
        Runtime.Frame();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // Words split on spaces; a "quoted path" may hold spaces.
            string[] a = Regex.Matches(line, "\"[^\"]*\"|\\S+").Select(m => m.Value.Trim('"')).ToArray();
            if (a.Length == 0)
            {
                continue;
            }
            try
            {
                switch (a[0])
                {
                    case "wait": Runtime.Step(F(a[1]), true); break;
                    case "show": Console.Write(Runtime.Show(a.Length > 1 ? a[1] : null)); break;
                    case "click": Runtime.Click(a[1]); break;
                    case "down": Runtime.Down(a[1], a.Length > 3 ? F(a[2]) : 0, a.Length > 3 ? F(a[3]) : 0); break;
                    case "up": Runtime.Up(); break;
                    case "drag": Runtime.Drag(a[1], F(a[2]), F(a[3])); break;
                    case "key": Runtime.Key(a[1]); break;
                    case "spawn": Runtime.Spawn(a[1], new Vector3(F(a[2]), F(a[3]), F(a[4])), a.Length > 5 ? a[5] : null, a.Skip(6).ToArray()); break;
                    case "scene": SceneManager.LoadScene(a[1]); break;
                    case "place": Runtime.AddToScene(a[1], a[2], new Vector3(F(a[3]), F(a[4]), F(a[5])), a.Length > 6 ? a[6] : null, a.Skip(7).ToArray()); break;
                    case "quit": return;
                    default: Console.WriteLine("unknown command: " + a[0]); break;
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                Console.WriteLine("bad command: " + line + " (" + e.Message + ")");
            }
        }
    }
}
