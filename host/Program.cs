/*
 * The host example: plays the engine's part for the game's scripts on the UnityEngine stand-in. It
 * loads the boot scene, steps frames and runs the player's commands, from its arguments or, when
 * there are none, from standard input, one a line:
 *   wait SECONDS   let the game run that long
 *   click PATH     pointer down, up and click on a UI node
 *   toggle PATH    the same click on a toggle, which flips it
 *   tap PATH       a touch on the screen point over a scene object (a building, a lock icon)
 *   drag DX DY     a one-finger drag over the map
 *   pinch DELTA    two fingers apart (zoom in) or together (zoom out)
 *   network off|on the device's network: not reachable, or reachable by local area network
 *   show [PATH]    each active node under the canvas (or PATH) with its text, fill and colour,
 *                  then the player's coins, diamonds and the game time
 *   quit           the app quits, so the game saves (also done at the end of the commands)
 * The save folder is GAME_SAVE_DIR, so a second run resumes the first.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

static class Program
{
    static int Main(string[] args)
    {
        EngineHost.PersistentDataPath = Environment.GetEnvironmentVariable("GAME_SAVE_DIR")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "firestation-game");
        EngineHost.RegisterAssembly(typeof(GameMain).Assembly);
        EngineHost.LoadBootScene("Boot");
        EngineHost.Step();
        foreach (string line in args.Length > 0 ? args : Lines())
        {
            if (!Run(line.Trim()))
                return 0;
        }
        EngineHost.Quit();
        return 0;
    }

    static IEnumerable<string> Lines()
    {
        string line;
        while ((line = Console.ReadLine()) != null)
            yield return line;
    }

    static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

    static bool Run(string line)
    {
        string[] words = line.Split(' ', 2);
        string rest = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words[0])
        {
            case "":
                break;
            case "wait":
                EngineHost.Wait(Number(rest));
                break;
            case "click":
            case "toggle":
                Console.WriteLine(EngineHost.Click(rest) ? "clicked " + rest : "cannot click " + rest);
                break;
            case "tap":
                Console.WriteLine(EngineHost.Tap(rest) ? "tapped " + rest : "cannot tap " + rest);
                break;
            case "drag":
                string[] delta = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                EngineHost.Drag(Number(delta[0]), Number(delta[1]));
                break;
            case "pinch":
                EngineHost.Pinch(Number(rest));
                break;
            case "network":
                EngineHost.InternetReachability = rest == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
                break;
            case "show":
                Show(rest.Length > 0 ? rest : "Canvas_AlwaysUI");
                break;
            case "quit":
                EngineHost.Quit();
                return false;
            default:
                Console.WriteLine("unknown command: " + line);
                break;
        }
        return true;
    }

    static void Show(string path)
    {
        GameObject root = EngineHost.Find(path);
        if (root == null)
            Console.WriteLine("nothing active at " + path);
        else
            Show(root.transform);
        CLocalPlayerData player = CPlayerController.GetInstance().PlayerData;
        CGameTimeManger.GameTimeManger.ConvertSecondsToLoaclGameTime(0, out int hour, out int minute);
        Console.WriteLine($"coins {player.PlayerCoin}  diamonds {player.PlayerDiamond}  time {hour:00}:{minute:00}");
    }

    static void Show(Transform node)
    {
        if (!node.gameObject.activeSelf)
            return;
        string line = EngineHost.PathOf(node.gameObject);
        Text text = node.GetComponent<Text>();
        if (text != null)
            line += "  \"" + text.text + "\"";
        Image image = node.GetComponent<Image>();
        if (image != null)
            line += "  fill " + image.fillAmount.ToString("0.##", CultureInfo.InvariantCulture) + "  " + image.color;
        Toggle toggle = node.GetComponent<Toggle>();
        if (toggle != null)
            line += toggle.isOn ? "  on" : "  off";
        Console.WriteLine(line);
        foreach (Transform child in node)
            Show(child);
    }
}
