// The engine's and the screen's part of a run: the scene holds a GameObject with Basketball.Launch,
// the player loop runs it, the visible UI is printed whenever it changes, and each input line acts on
// a visible object by name once that object is visible:
//   click NAME | toggle NAME | row LIST INDEX | type NAME TEXT | page CONTROLLER INDEX
// The run ends when the application quits.
using System;
using System.Collections.Generic;
using System.Threading;
using FairyGUI;
using UnityEngine;

static class Program
{
    static readonly Queue<string> input = new Queue<string>();

    static void Main()
    {
        new Thread(() =>
        {
            string line;
            while ((line = Console.ReadLine()) != null)
                lock (input)
                    input.Enqueue(line);
        }) { IsBackground = true }.Start();

        Player.Reset();
        string shown = null;
        Player.AfterFrame += () =>
        {
            var screen = GRoot.inst.Describe();
            if (screen != shown)
                Console.WriteLine("---- screen ----\n" + (shown = screen));
            lock (input)
                if (input.Count > 0 && Act(input.Peek()))
                    Console.WriteLine("> " + input.Dequeue());
        };
        new GameObject("Launch").AddComponent<Basketball.Launch>();
        Player.Run();
    }

    /// <summary>False while the object that the line names is not visible yet.</summary>
    static bool Act(string line)
    {
        var parts = line.Trim().Split(new[] { ' ' }, 3);
        if (parts.Length < 2)
            return true;
        if (parts[0] == "page")
        {
            var controller = GRoot.inst.FindController(parts[1]);
            if (controller != null && parts.Length > 2)
                controller.selectedIndex = int.Parse(parts[2]);
            return controller != null;
        }
        var target = GRoot.inst.FindVisible(parts[1]);
        if (target == null)
            return false;
        switch (parts[0])
        {
            case "row":
                return target.asList.SimulateClickItem(int.Parse(parts[2]));
            case "type":
                target.text = parts.Length > 2 ? parts[2] : "";
                return true;
            default:
                return target.SimulateClick();
        }
    }
}
