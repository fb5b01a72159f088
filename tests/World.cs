using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Base of the tests: the engine stand-in is one static world, cleared before each test.</summary>
public abstract class World : IDisposable
{
    readonly TextWriter originalOut = Console.Out;
    protected readonly StringWriter output = new StringWriter();

    protected World()
    {
        Engine.Reset();
        Engine.PersistentDataPath = Path.Combine(Path.GetTempPath(), "tests-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(output);
    }

    public virtual void Dispose()
    {
        Console.SetOut(originalOut);
        Engine.Reset();
        if (Directory.Exists(Engine.PersistentDataPath)) Directory.Delete(Engine.PersistentDataPath, true);
    }
}
