// The fluid plug-in's example: a host joins a Fluid and its emitter on one GameObject, runs the engine stand-in's
// loop and prints, every second of simulated time, the live particles, where the fluid is and the texts that the
// frame's OnGUI drew.
using System;
using BrireTix.Fluvio;
using UnityEngine;

static class FluidExample
{
    public static void Run(bool planar)
    {
        Engine.Reset();
        GameObject water = new GameObject("Water");
        water.transform.position = new Vector3(0f, 10f, 0f);
        water.transform.rotation = Quaternion.Euler(0f, 90f, 0f); // the emitter pushes along +x
        Fluid fluid = water.AddComponent<Fluid>();
        fluid.dimensions = planar ? FluidAxes.XY : FluidAxes.XYZ;
        fluid.speedOfSound = 300f; // a softer fluid than the default, so its spread reads at this scale
        FluidEmitter emitter = water.AddComponent<FluidEmitter>();
        emitter.maxParticles = 40;
        emitter.emission = 4;
        emitter.forceMultiplier = 100f;
        Console.WriteLine("fluid " + fluid.dimensions + ", emitter at " + emitter.emissionCenter + ", " + emitter.maxParticles + " particles at most");
        for (int second = 1; second <= 5; second++)
        {
            Engine.RunSeconds(1f);
            Bounds bounds = fluid.GetFluidBounds();
            Console.WriteLine("t=" + second + "s live particles " + fluid.particleCount + ", bounds center " + bounds.center + " size " + bounds.size + ", labels: " + string.Join(" | ", GUI.Labels));
        }
    }
}
