// The start program: it does the host's part. It fills the scene table with the game's scenes, loads "logo", runs
// the engine stand-in's loop, and passes typed input to it: one key name a line, pressed for one frame, or
// "click <path>", a click on the object GameObject.Find(path) finds; after each line the loop runs one second.
// It ends at the end of input or on Application.Quit.
using System;
using UnityEngine;

static class Program
{
    static int Main(string[] args)
    {
        if (args.Length > 0 && args[0] == "fluid")
        {
            FluidExample.Run(args.Length > 1 && args[1] == "2d");
            return 0;
        }
        Engine.Reset();
        GameScenes.Fill();
        Application.LoadLevel("logo");
        Engine.Run(50);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            KeyCode key;
            if (line.StartsWith("click "))
            {
                if (!UICamera.Click(GameObject.Find(line.Substring(6).Trim()))) Console.WriteLine("unknown line: " + line);
            }
            else if (line.Length > 0)
            {
                if (Enum.TryParse(line, true, out key)) Engine.Press(key);
                else Console.WriteLine("unknown line: " + line);
            }
            Engine.RunSeconds(1f);
        }
        return 0;
    }
}
