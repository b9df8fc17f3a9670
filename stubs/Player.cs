// Stand-in for the Unity player, the program's start: loads IndexScene and reads one command a
// line (tap, hold, release, drag, wait, key, show, quit; see README.md). Every command but wait
// and show is followed by one frame, and a scene loaded then shows its first frame too.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using HedgehogTeam.EasyTouch;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Player
{
    static int Main(string[] args)
    {
        Console.OutputEncoding = Encoding.UTF8;
        Run(Console.In, Console.Out);
        return 0;
    }

    public static void Run(TextReader input, TextWriter output)
    {
        Engine.Reset(output);
        Engine.LoadScene("IndexScene");
        Frame();
        string line;
        while (!Engine.s_bQuit && (line = input.ReadLine()) != null)
        {
            line = line.Trim();
            if (line == "") continue;
            int iSpace = line.IndexOf(' ');
            string cmd = iSpace < 0 ? line : line.Substring(0, iSpace);
            string rest = iSpace < 0 ? "" : line.Substring(iSpace + 1).Trim();
            if (cmd == "quit") break;
            if (!Command(cmd, rest, output)) Engine.Print("error: cannot do '" + line + "'");
        }
        Engine.Flush();
    }

    static GameObject Find(string path)
    {
        GameObject go = path == "" ? null : GameObject.Find(path);
        if (go == null) Engine.Print("error: no active object at '" + path + "'");
        return go;
    }

    static bool Command(string cmd, string rest, TextWriter output)
    {
        string[] args = rest.Split(new char[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
        float f;
        switch (cmd)
        {
            case "tap":
                GameObject go = Find(rest);
                if (go == null) return true;
                Tap(go);
                break;
            case "hold":
                EasyTouch.TouchStart(new Gesture());
                break;
            case "release":
                EasyTouch.TouchUp(new Gesture());
                break;
            case "drag":
                float dx, dy;
                if (args.Length < 2 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out dx)
                    || !float.TryParse(args[1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy)) return false;
                // The picked object comes only from the optional path. EasyTouch would find it by
                // raycasting under the finger.
                GameObject picked = args.Length == 3 ? Find(args[2]) : null;
                if (args.Length == 3 && picked == null) return true;
                EasyTouch.Drag(new Gesture { deltaPosition = new Vector2(dx, dy), pickedObject = picked });
                break;
            case "wait":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return false;
                for (int i = Engine.FramesOf(f); i > 0 && !Engine.s_bQuit; i--) Engine.Frame();
                return true;
            case "key":
                KeyCode key;
                if (!Enum.TryParse(rest, out key)) return false;
                Engine.s_keys.Add(key);
                break;
            case "show":
                Engine.Flush();
                if (rest == "")
                {
                    foreach (GameObject root in Engine.s_roots.ToArray()) Engine.Show(root, 0, output);
                }
                else
                {
                    GameObject shown = Find(rest);
                    if (shown != null) Engine.Show(shown, 0, output);
                }
                return true;
            default:
                return false;
        }
        Frame();
        return true;
    }

    /// <summary>
    /// One frame; a scene loaded at its end also shows its first frame before the next command.
    /// </summary>
    static void Frame()
    {
        Engine.Frame();
        while (Engine.s_bNewScene)
        {
            Engine.s_bNewScene = false;
            Engine.Frame();
        }
    }

    /// <summary>
    /// Clicks a UI object: its Button's listeners, or pointer down then up on its handlers.
    /// </summary>
    static void Tap(GameObject go)
    {
        // Here a button's listeners run even when it is not interactable. Unity's Button ignores a
        // click unless it is active and interactable.
        Button btn = go.GetComponent<Button>();
        if (btn != null)
        {
            btn.onClick.Invoke();
            return;
        }
        // Only pointer down and pointer up handlers are called. Unity's event system would also
        // send a click to IPointerClickHandler components.
        PointerEventData data = new PointerEventData { pointerPress = go };
        foreach (IPointerDownHandler h in go.GetComponents<IPointerDownHandler>()) Engine.Run(() => h.OnPointerDown(data));
        foreach (IPointerUpHandler h in go.GetComponents<IPointerUpHandler>()) Engine.Run(() => h.OnPointerUp(data));
    }
}
