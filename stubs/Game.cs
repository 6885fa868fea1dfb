// Stand-in for the game and its script host.
using System;
using System.Collections.Generic;
using GTA.Math;
using static System.Math;

namespace GTA
{
    public class Script
    {
        public EventHandler Tick;
        public System.Windows.Forms.KeyEventHandler KeyDown;

        public void OnTick() => Tick(this, null);
    }

    public static class Game
    {
        public static int GameTime;
        public static class Player
        {
            public static Ped Character = new Ped();
        }

        public static void Log(string text) => Console.WriteLine(GameTime + " ms: " + text);

        static void Main()
        {
            Script script = new Getaway.Main();
            Vehicle car = new Vehicle();
            for (string line; (line = Console.ReadLine()) != null;)
            {
                string[] move = line.Split(' ');
                switch (move[0])
                {
                    case "in": Player.Character.CurrentVehicle = car; break;
                    case "out": Player.Character.CurrentVehicle = null; break;
                    case "flip": car.IsUpsideDown ^= true; break;
                    case "speed": car.Speed = float.Parse(move[1]); break;
                    case "wait":
                        for (int i = 0; i < float.Parse(move[1]) * 10; i++)
                        {
                            GameTime += 100;
                            World.Peds.ForEach(ped => ped.Walk());
                            script.OnTick();
                        }
                        break;
                }
            }
        }
    }

    public class Entity
    {
        public Vector3 Position;
    }

    public class Vehicle : Entity
    {
        public bool IsUpsideDown;
        public float Speed;
    }

    public enum PedHash
    {
        Cop01SMY
    }

    public class Ped : Entity
    {
        public Vehicle CurrentVehicle;
        public Entity GoToTarget, LookAtTarget;
        public bool NoLongerNeeded, IsDead;
        public Ped Task => this;

        public bool IsInVehicle() => CurrentVehicle != null;

        public void MarkAsNoLongerNeeded()
        {
            if (!NoLongerNeeded)
            {
                Game.Log("ped no longer needed");
            }
            NoLongerNeeded = true;
        }

        public void Walk() => Position.X += Max(-0.2, Min(0.2, GoToTarget.Position.X - Position.X));

        public void GoTo(Entity target) => GoToTarget = target;

        public void LookAt(Entity target, int duration)
        {
            LookAtTarget = target;
            Game.Log("ped looks at the " + target.GetType().Name + " for " + duration + " ms");
        }

        public void Delete()
        {
            World.Peds.Remove(this);
            Game.Log("ped deleted");
        }
    }

    public static class World
    {
        public static List<Ped> Peds = new List<Ped>();

        public static Ped CreatePed(PedHash hash, Vector3 position)
        {
            Peds.Add(new Ped { Position = position });
            Game.Log(hash + " created " + position.DistanceTo(Game.Player.Character.Position) + " away");
            return Peds[Peds.Count - 1];
        }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
        public double X;

        /// <summary>
        /// Distance here uses only X, unlike the game's Vector3, which measures across all three
        /// axes.
        /// </summary>
        public double DistanceTo(Vector3 other) => Abs(X - other.X);

        /// <summary>
        /// Offsets only along positive X by the full distance, unlike the game's Around, which
        /// picks a random direction.
        /// </summary>
        public Vector3 Around(float distance) => new Vector3 { X = X + distance };
    }
}

namespace GTA.UI
{
    public static class Screen
    {
        public static void ShowSubtitle(string message, int duration) => Game.Log("subtitle: " + message);
    }
}
