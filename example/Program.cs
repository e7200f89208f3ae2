// The engine's part of starting the game: registers the build list, builds each scene from the
// game's real classes, starts the game-server stand-in and reads commands from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        // The using block disposes the server when Main returns, whether by quit or by the end of
        // standard input.
        using (var server = new GameServer(0))
        {
            // Set before Register and the first LoadLevel, so scene scripts can use the server's
            // address from their start.
            WWW.Server = server.Url;
            Host.Output = Console.WriteLine;
            Scenes.Register();
            // The first argument picks the start level: "3" loads index 3, "MainMenu" loads by
            // name, and no argument loads index 0.
            string start = args.Length > 0 ? args[0] : "0";
            if (int.TryParse(start, out int index))
                Host.LoadLevel(index);
            else
                Host.LoadLevel(start);
            // One Step runs after loading and before the first command is read.
            Host.Step();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                // Trimming and RemoveEmptyEntries make runs of spaces harmless; a blank line gives
                // no words and is skipped.
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0)
                    continue;
                switch (words[0])
                {
                    case "click":
                        Host.Click(Number(words[1]), Number(words[2]));
                        Host.Step();
                        break;
                    case "touch":
                        Host.Touch(Number(words[1]), Number(words[2]));
                        Host.Step();
                        break;
                    case "button":
                        Host.Button(words[1]);
                        Host.Step();
                        break;
                    case "key":
                        // The key name is matched ignoring case, so "space" and "Space" both give
                        // KeyCode.Space.
                        Host.Key(Enum.Parse<KeyCode>(words[1], true));
                        Host.Step();
                        break;
                    case "tilt":
                        Host.Tilt(Number(words[1]), Number(words[2]));
                        Host.Step();
                        break;
                    case "wait":
                        // Unlike the input commands, wait is not followed by a Step.
                        Host.Run(Number(words[1]));
                        break;
                    case "screen":
                        Console.WriteLine(Host.Screenshot());
                        break;
                    case "quit":
                        return;
                    default:
                        // Any other first word prints the usage line.
                        Console.WriteLine("commands: click X Y, touch X Y, button NAME, key NAME, tilt X Y, wait SECONDS, screen, quit");
                        break;
                }
            }
        }
    }

    private static float Number(string word)
    {
        // The invariant culture reads "0.5" with a decimal point, whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }
}
