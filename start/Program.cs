// The start program: it does the host's part. It builds the root objects that a scene would hold (through the
// scene table), runs the engine stand-in's loop, and passes typed input to it: one key name a line, pressed for
// one frame, after which the loop runs one second. It ends at the end of input or on Application.Quit.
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
        Engine.Run(50);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            KeyCode key;
            if (line.Length > 0)
            {
                if (Enum.TryParse(line, true, out key)) Engine.Press(key);
                else Console.WriteLine("unknown key: " + line);
            }
            Engine.RunSeconds(1f);
        }
        Console.WriteLine("ended after " + Time.frameCount + " frames");
        return 0;
    }
}
