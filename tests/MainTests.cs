/*
 * Tests drive Getaway.Main by calling its tick handler directly and then reading the stub world.
 * xUnit builds a new instance for each test, so the constructor resets the shared ped list and
 * game time and seats the player in an upside-down vehicle at speed 3.
 */
using System;
using System.IO;
using GTA;
using Xunit;

public class MainTests
{
    Ped player = Game.Player.Character;
    Script main = new Getaway.Main();

    public MainTests()
    {
        World.Peds.Clear();
        Game.GameTime = 0;
        player.CurrentVehicle = new Vehicle { IsUpsideDown = true, Speed = 3 };
    }

    /// <summary>
    /// The first tick spawns the officer, and moving it 1.9 units from the player lets the second
    /// tick see it as arrived.
    /// </summary>
    Ped Arrive()
    {
        main.OnTick();
        World.Peds[0].Position = player.Position.Around(1.9f);
        main.OnTick();
        return World.Peds[0];
    }

    [Fact]
    public void OfficerIsCalled()
    {
        main.OnTick();
        main.OnTick();
        Ped officer = Assert.Single(World.Peds);
        Assert.Equal(15, officer.Position.DistanceTo(player.Position), 3);
        Assert.Same(player.CurrentVehicle, officer.Task.GoToTarget);
    }

    [Fact]
    public void OfficerArrives()
    {
        // Game.Log writes to the console, so redirecting it captures the missing sound-file
        // message.
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        Assert.Same(player.CurrentVehicle, Arrive().Task.LookAtTarget);
        Assert.Contains("not found: " + Path.Combine("scripts", "YouCantParkThere.wav"), output.ToString());
    }

    [Fact]
    public void OfficerLeaves()
    {
        Ped officer = Arrive();
        Game.GameTime = 5000;
        main.OnTick();
        Assert.True(officer.NoLongerNeeded);
        Game.GameTime = 30000;
        main.OnTick();
        main.OnTick();
        Assert.NotSame(officer, Assert.Single(World.Peds));
        player.CurrentVehicle = null;
        main.OnTick();
        Game.GameTime = 60000;
        main.OnTick();
        Assert.Empty(World.Peds);
    }

    [Fact]
    public void NoOfficerOtherwise()
    {
        // Speed 3.1, an upright car and being on foot must each spawn no officer.
        player.CurrentVehicle.Speed = 3.1f;
        main.OnTick();
        player.CurrentVehicle = new Vehicle();
        main.OnTick();
        player.CurrentVehicle = null;
        main.OnTick();
        Assert.Empty(World.Peds);
    }
}
