// The start: a console host that plays Unity's part for the game's scripts. It builds the scene,
// runs frames and passes on typed input, one command a line (the README lists them). It prints
// what the game logs, what the stand-ins report, and the listing on "look".
using System;
using System.Globalization;
using System.Linq;
using Facebook.Unity;
using UnityEngine;

class Program
{
    static void Main(string[] args)
    {
        SceneBuilder.StartGame(Application.dataPath, args.Contains("tutorial"), args.Contains("timetrial"));
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            bool known;
            try
            {
                known = words.Length == 0 || Run(words);
            }
            catch (Exception)
            {
                known = false;
            }
            if (!known)
                Console.WriteLine("unknown command or object: " + line);
        }
    }

    static bool Run(string[] words)
    {
        GameObject target = words.Length > 1 ? Host.Find(words[1]) : null;
        switch (words[0])
        {
            case "wait":
                Host.Run(Number(words[1]));
                return true;
            case "swipe":
                Host.Swipe(Number(words[1]), Number(words[2]), Number(words[3]), Number(words[4]));
                return true;
            case "key":
                Host.KeyUp((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                return true;
            case "send":
                if (target == null)
                    return false;
                target.SendMessage(words[2], words.Length > 3 ? Argument(words[3]) : null);
                return true;
            case "show":
            case "hide":
                if (target == null)
                    return false;
                target.SetActive(words[0] == "show");
                return true;
            case "level":
                Application.LoadLevel(int.Parse(words[1]));
                return true;
            case "remote":
                SceneBuilder.Remote(words[1]);
                return true;
            case "account":
                SceneBuilder.SetAccount(words[1], words[2], words[3]);
                return true;
            case "decline":
                FB.declineNextLogin = true;
                return true;
            case "net":
                Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                return true;
            case "look":
                Console.Write(Host.Listing());
                return true;
            default:
                return false;
        }
    }

    static float Number(string word)
    {
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    /// <summary>As a button or animation event would pass it: an object, a number or a word.</summary>
    static object Argument(string word)
    {
        int whole;
        float number;
        if (Host.Find(word) != null)
            return Host.Find(word);
        if (int.TryParse(word, out whole))
            return whole;
        if (float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
            return number;
        return word;
    }
}
