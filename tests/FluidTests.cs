/*
 * Tests the fluid component by running a scene frame by frame. Water builds a fluid whose emitter
 * is capped at 20 particles with an emission of 4. Each test advances the engine by frames or
 * seconds, then checks one of these: the particle pool, the solver each particle gets, the kdTree,
 * plugins, the collision layer matrix, or the captured log text in output. Live reads the first
 * entry of particles, so a test calls it only after a particle has had time to be emitted.
 */
using System.Linq;
using System.Threading;
using BrireTix.Fluvio;
using BrireTix.Fluvio.ObjectModel;
using BrireTix.Fluvio.Plugins;
using BrireTix.Fluvio.Solvers;
using UnityEngine;
using Xunit;

public class FluidTests : World
{
    /// <summary>
    /// Every fluid starts at y = 10, so falling shows as a drop below that height. The axes
    /// argument becomes dimensions, which decides whether particles get the 2D or the 3D solver.
    /// </summary>
    static Fluid Water(string name, FluidAxes axes = FluidAxes.XYZ)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(0f, 10f, 0f);
        Fluid fluid = go.AddComponent<Fluid>();
        fluid.dimensions = axes;
        FluidEmitter emitter = go.AddComponent<FluidEmitter>();
        emitter.maxParticles = 20;
        emitter.emission = 4;
        return fluid;
    }

    /// <summary>
    /// particles is treated as the live set, unlike manager.particlePool, which also keeps dead
    /// slots. The slot-reuse test shows the pool holding one entry while particleCount is 0.
    /// </summary>
    static IFluidParticle Live(IFluid fluid) { return fluid.particles[0]; }

    [Fact]
    public void EmitterFillsThePoolAndTheSolverMovesTheParticles()
    {
        Fluid fluid = Water("Water");
        Engine.RunSeconds(1f);

        // After one second the pool has reached the emitter's cap of 20, and all 20 are counted as
        // live.
        Assert.Equal(20, fluid.manager.particlePool.Count);
        Assert.Equal(20, fluid.particleCount);
        Assert.NotNull(fluid.manager.kdTree);
        Assert.All(fluid.particles, p => Assert.IsType<FluidSolver>(p.solver));
        // Starting from y = 10, an average below 9 means the particles fell by more than one unit
        // during the second.
        Assert.True(fluid.particles.Average(p => p.position.y) < 9f);
        // Gravity and the emitter's push act in y and z; only the solver's pressure spreads them in x.
        Assert.True(fluid.particles.Max(p => p.position.x) - fluid.particles.Min(p => p.position.x) > 0.1f);

        // Multithreading is switched on only after the particles exist, so the next frame runs the
        // threaded path on a full pool.
        fluid.multithreaded = true;
        Engine.Frame();
        // Gives any background solver work 200 ms to write to the log before output is read.
        // Otherwise an exception could land after the check.
        Thread.Sleep(200);
        Assert.Contains("Multithreaded fluids are still under testing", output.ToString());
        Assert.DoesNotContain("Exception", output.ToString());
    }

    [Fact]
    public void ATreeUpdateFrequencyOfZeroDoesNotFreezeTheLoop()
    {
        Fluid fluid = Water("Water");
        Engine.RunSeconds(0.1f);
        // Set after 0.1 s so that a tree already exists. Three more frames must still complete
        // with the value at zero.
        fluid.treeUpdateFrequency = 0;
        // Run on a worker, so that a rebuild loop that never yields fails the test instead of hanging it.
        Assert.True(System.Threading.Tasks.Task.Run(() => Engine.Run(3)).Wait(5000));
    }

    [Fact]
    public void AFluidSwitchedOffAndOnAgainKeepsRebuildingItsTree()
    {
        Fluid fluid = Water("Water");
        Engine.RunSeconds(0.5f);

        fluid.enabled = false;
        Engine.Run(2);
        fluid.enabled = true;
        Engine.Run(2);
        // Disabling the fluid for two frames and then re-enabling it must not freeze the tree. Two
        // further frames have to replace the kdTree object, so comparing references proves a
        // rebuild happened.
        object tree = fluid.manager.kdTree;
        Engine.Run(2);
        Assert.NotSame(tree, fluid.manager.kdTree);

        // Repeats the check by deactivating the whole GameObject instead of only the component.
        fluid.gameObject.SetActive(false);
        Engine.Run(2);
        fluid.gameObject.SetActive(true);
        Engine.Run(2);
        tree = fluid.manager.kdTree;
        Engine.Run(2);
        Assert.NotSame(tree, fluid.manager.kdTree);
    }

    [Fact]
    public void PluginsRegisterPushSettingsAndPlayCollisionSounds()
    {
        Fluid fluid = Water("Water");
        // AdvancedFluidSettings is added to the fluid's own object, and colliderSize is read back
        // through the fluid.
        AdvancedFluidSettings settings = fluid.gameObject.AddComponent<AdvancedFluidSettings>();
        settings.colliderSize = 0.02f;
        settings.rigidbodyInterpolation = RigidbodyInterpolation.Interpolate;
        GameObject floor = new GameObject("Floor");
        settings.excludedColliders = new Collider[] { floor.AddComponent<SphereCollider>() };
        settings.includedColliders = new Collider[0];
        // The collision sound sits on the floor, not on the fluid. It joins the fluid through its
        // fluid field.
        FluidCollisionSound sound = floor.AddComponent<FluidCollisionSound>();
        sound.fluid = fluid;
        sound.collisionSource = floor.AddComponent<AudioSource>();
        sound.highImpactSource = floor.AddComponent<AudioSource>();
        Engine.RunSeconds(0.5f);

        // Two plugins: the settings and the collision sound.
        Assert.Equal(2, fluid.pluginCount);
        Assert.Same(sound, fluid.GetPlugin<FluidCollisionSound>());
        Assert.Equal(0.02f, fluid.colliderSize);
        GameObject particle = Live(fluid).gameObject;
        // The test expects both sources to be playing after an entering hit at 30 units/s
        // downward, followed by twelve stays at 5 units/s.
        floor.SendMessage("OnCollisionEnter", new Collision(particle, new Vector3(0f, -30f, 0f)));
        for (int i = 0; i < 12; i++) floor.SendMessage("OnCollisionStay", new Collision(particle, new Vector3(0f, -5f, 0f)));
        Assert.True(sound.highImpactSource.isPlaying && sound.collisionSource.isPlaying);
        floor.SendMessage("OnCollisionExit", new Collision(particle, Vector3.zero));
        // More than two seconds after the exit, the ordinary collision source must have stopped.
        Engine.RunSeconds(2.1f);
        Assert.False(sound.collisionSource.isPlaying);

        // Reset rebuilds the pool. After two frames, the first pooled particle must already carry
        // the interpolation setting and ignore the excluded collider.
        fluid.Reset();
        Engine.Run(2);
        IFluidParticle first = fluid.manager.particlePool[0];
        Assert.Equal(RigidbodyInterpolation.Interpolate, first.rigidbody.interpolation);
        Assert.True(Physics.GetIgnoreCollision(first.collider, settings.excludedColliders[0]));
        // Destroy takes effect only after the current frame, so one frame runs before the plugin
        // count drops back to 1.
        Object.Destroy(sound);
        Engine.Run(1);
        Assert.Equal(1, fluid.pluginCount);
    }

    [Fact]
    public void ScriptingQueriesFindFluidsAndReadThem()
    {
        Fluid water = Water("Water");
        Water("Water");
        Water("Oil");
        Engine.RunSeconds(0.3f);

        // Find returns the first fluid created with that name. FindAll finds both fluids named
        // Water, and All finds all three fluids whatever their name.
        Assert.Same(water, Fluid.Find("Water"));
        Assert.Equal(2, Fluid.FindAll("Water").Length);
        Assert.Equal(3, Fluid.All().Length);
        Assert.True(water.GetFluidBounds(1f).size.y > 1f);
        Assert.NotNull(water.FindCentroid());
        Material blue = new Material();
        water.SetMaterial(0, blue);
        Assert.Same(blue, water.GetMaterial(0));
        // Only material index 0 exists here, so index 1 throws ArgumentException.
        Assert.Throws<System.ArgumentException>(() => water.GetMaterial(1));
        water.Sleep();
        // Sleep holds only until the next frame wakes the fluid.
        Assert.True(water.isSleeping);
        Engine.Run(1);
        Assert.False(water.isSleeping);
        water.Reset();
        Engine.Run(1);
        // After a reset, one frame emits 4 particles again, the emission set by Water.
        Assert.Equal(4, water.particleCount);
    }

    [Fact]
    public void TrialNoticeIsDrawnOnceAFluidRuns()
    {
        Water("Water");
        Engine.Run(1);

        Assert.NotNull(Object.FindObjectOfType<VersionInfo>());
        // One frame draws the notice label twice. Neither of the link helpers below returns a
        // value here.
        Assert.Equal(new[] { "Fluvio trial version. Not for commercial use.", "Fluvio trial version. Not for commercial use." }, GUI.Labels);
        Assert.Equal("2.0.4", VersionInfo.version);
        Assert.Null(VersionInfo.ContentLink());
        Assert.Null(VersionInfo.ComponentUrl(typeof(Fluid)));
    }

    [Fact]
    public void PlanarFluidsGetThe2DSolverAndOthersThe3DOne()
    {
        Fluid fluid = Water("Water", FluidAxes.XY);
        Engine.RunSeconds(0.1f);
        Assert.IsType<FluidSolver2D>(Live(fluid).solver);
        // Masking with FreezePosition ignores the rotation bits, leaving only the position freeze.
        // For the XY plane that must be Z alone.
        Assert.Equal(RigidbodyConstraints.FreezePositionZ, Live(fluid).rigidbody.constraints & RigidbodyConstraints.FreezePosition);

        fluid.dimensions = FluidAxes.XYZ;
        // Changing dimensions is followed by Reset, and the new particles get the 3D solver.
        fluid.Reset();
        Engine.RunSeconds(0.2f);
        Assert.IsType<FluidSolver>(Live(fluid).solver);
    }

    [Fact]
    public void ADeadParticlesSlotIsReused()
    {
        Fluid fluid = Water("Water");
        FluidEmitter emitter = fluid.GetComponent<FluidEmitter>();
        emitter.maxParticles = 1;
        emitter.emission = 1;
        // With a life of 0.1 s, the one particle is dead by 0.2 s while its slot stays pooled.
        // Emission resumes after 0.3 s, and 0.2 + 0.16 = 0.36 s is past that.
        emitter.particleLife = 0.1f;
        emitter.minEmitTime = 0.3f;
        Engine.RunSeconds(0.2f);
        IFluidParticle slot = fluid.manager.particlePool.Single();
        Assert.Equal(0, fluid.particleCount);

        Engine.RunSeconds(0.16f);
        Assert.Same(slot, Live(fluid));
        Assert.Same(slot, fluid.manager.particlePool.Single());
    }

    [Fact]
    public void CollisionTypeSetsTheLayerMatrix()
    {
        Fluid fluid = Water("Water");
        fluid.layer = 9;

        fluid.collisionType = FluidCollisionType.None;
        // With the fluid on layer 9, None ignores both layer 0 and itself, and also turns
        // collision messages off. Self keeps only 9 with 9. Others keeps only 9 with 0. All
        // ignores neither.
        Assert.True(Physics.GetIgnoreLayerCollision(9, 0) && Physics.GetIgnoreLayerCollision(9, 9));
        Assert.False(fluid.sendCollisionMessages);
        fluid.collisionType = FluidCollisionType.Self;
        Assert.True(Physics.GetIgnoreLayerCollision(9, 0) && !Physics.GetIgnoreLayerCollision(9, 9));
        fluid.collisionType = FluidCollisionType.Others;
        Assert.True(!Physics.GetIgnoreLayerCollision(9, 0) && Physics.GetIgnoreLayerCollision(9, 9));
        fluid.collisionType = FluidCollisionType.All;
        Assert.True(!Physics.GetIgnoreLayerCollision(9, 0) && !Physics.GetIgnoreLayerCollision(9, 9));
    }

    [Fact]
    public void CollisionsAreRelayedOnlyForThePluginsOwnFluid()
    {
        Fluid water = Water("Water");
        Fluid oil = Water("Oil");
        GameObject floor = new GameObject("Floor");
        FluidCollisionSound sound = floor.AddComponent<FluidCollisionSound>();
        sound.fluid = water;
        sound.highImpactSource = floor.AddComponent<AudioSource>();
        Engine.RunSeconds(0.2f);
        Vector3 fast = new Vector3(0f, -30f, 0f);

        // Hits from an oil particle and from the floor itself must not play the sound. Only a
        // particle of the fluid the plugin was given does.
        floor.SendMessage("OnCollisionEnter", new Collision(Live(oil).gameObject, fast));
        floor.SendMessage("OnCollisionEnter", new Collision(floor, fast));
        Assert.False(sound.highImpactSource.isPlaying);
        floor.SendMessage("OnCollisionEnter", new Collision(Live(water).gameObject, fast));
        Assert.True(sound.highImpactSource.isPlaying);
    }
}
