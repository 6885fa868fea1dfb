/*
 * Sends a police officer on foot to the player's car when it lies upside down and nearly still,
 * plays a sound file once the officer comes within reach, then retires the officer on a timer. All
 * work runs in the per-tick handler, which moves one spawned pedestrian through stages held in
 * shared fields: walking to the car, a timed wait, and removal.
 */
using System;
using System.Windows.Forms;
using System.Media;
using GTA;
using GTA.UI;
using GTA.Math;

namespace Getaway
{
    public class Main : Script // class must be public and inherit from Script
    {
        /// <summary>
        /// Set together with timeToWait, which holds Game.GameTime in milliseconds when the wait
        /// starts; the 5000 and 30000 offsets below count from it.
        /// </summary>
        bool waitingAgain = false;
        int timeToWait;
        /// <summary>
        /// At most one officer exists at a time, because a non-null value blocks any new spawn
        /// until the 30-second delete clears it.
        /// </summary>
        Ped ped;
        /// <summary>
        /// A relative path, so it resolves against the process working directory.
        /// </summary>
        string theSound = System.IO.Path.Combine("scripts", "YouCantParkThere.wav");
        public Main()
        {
            Tick += onTick;
            KeyDown += onKeyDown;
        }

        void onTick(object sender, EventArgs e)
        {
            if (Game.Player.Character.IsInVehicle())
            {
                Vehicle theCar = Game.Player.Character.CurrentVehicle;
                if (theCar.IsUpsideDown)
                {
                    // A car still sliding on its roof faster than 3 gets no officer yet.
                    if (theCar.Speed <= 3.0f)
                    {
                        if (ped == null)
                        {
                            ped = World.CreatePed(PedHash.Cop01SMY, theCar.Position.Around(15f));
                            ped.Task.GoTo(theCar);
                        }
                    }
                }
            }

            // Only checks for arrival while no timer is running, and only while the player is
            // still in an upside-down car, so leaving the car or righting it stops the sound from
            // playing but starts the timer, as a dead officer does.
            if (ped != null && !waitingAgain)
            {
                if (Game.Player.Character.IsInVehicle())
                {
                    if (Game.Player.Character.CurrentVehicle.IsUpsideDown)
                    {
                        if (ped.Position.DistanceTo(Game.Player.Character.Position) <= 2f)
                        {
                            ped.Task.LookAt(Game.Player.Character.CurrentVehicle, 5000);
                            PlaySound(theSound);
                            waitingAgain = true;
                            timeToWait = Game.GameTime;
                        }
                    }
                }
                // With no vehicle the null-conditional yields null, which is not equal to true, so
                // leaving the car also starts the timer.
                if (ped.IsDead || Game.Player.Character.CurrentVehicle?.IsUpsideDown != true)
                {
                    waitingAgain = true;
                    timeToWait = Game.GameTime;
                }
            }

            if (waitingAgain)
            {
                // Example: a timer started at 100000 passes here from 105000 on, and the call
                // repeats every tick until the delete.
                if (Game.GameTime >= timeToWait + 5000)
                {
                    if (ped != null)
                    {
                        ped.MarkAsNoLongerNeeded();
                    }
                }

                // At 130000 in that example the officer is deleted and the stages reset, so the
                // next upside-down stop spawns a fresh one.
                if (Game.GameTime >= timeToWait + 30000)
                {
                    if (ped != null)
                    {
                        ped.Delete();
                        ped = null;
                        waitingAgain = false;
                    }
                }
            }
        }


        void onKeyDown(object sender, KeyEventArgs e)
        {
        }

        private void PlaySound(string soundFileName)
        {
            // A missing file only shows a 2.5-second subtitle instead of throwing, and Play
            // returns without waiting for the sound to finish, so the tick is not held up.
            if (System.IO.File.Exists(soundFileName))
            {
                SoundPlayer player = new SoundPlayer(soundFileName);
                player.Play();
            }
            else
            {
                GTA.UI.Screen.ShowSubtitle("Sound file not found: " + soundFileName, 2500);
            }
        }
    }
}
