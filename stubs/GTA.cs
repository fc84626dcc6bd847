// A stand-in for the game's script host API (namespace GTA): the game and its .NET script hook
// cannot run here, so this plain version holds only the members the script calls, a small world of
// peds, and the Raise* methods through which a host raises a script's events.
namespace GTA
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using GTA.Math;

    public abstract class Script
    {
        public event EventHandler Tick;

        public event KeyEventHandler KeyDown;

        public event KeyEventHandler KeyUp;

        public int Interval { get; set; }

        public void RaiseTick()
        {
            this.Tick?.Invoke(this, EventArgs.Empty);
        }

        public void RaiseKeyDown(Keys key)
        {
            this.KeyDown?.Invoke(this, new KeyEventArgs(key));
        }

        public void RaiseKeyUp(Keys key)
        {
            this.KeyUp?.Invoke(this, new KeyEventArgs(key));
        }
    }

    public abstract class Entity
    {
        private bool deleted;

        public int Health { get; set; } = 100;

        public bool IsDead => this.Health <= 0;

        public bool IsOnlyDamagedByPlayer { get; set; }

        public static bool Exists(Entity entity)
        {
            return entity != null && !entity.deleted;
        }

        public void Delete()
        {
            this.deleted = true;
            World.Peds.Remove(this as Ped);
        }
    }

    public sealed class Ped : Entity
    {
        internal Ped(string model, Vector3 position, float heading)
        {
            this.Model = model;
            this.Position = position;
            this.Heading = heading;
        }

        public string Model { get; }

        public Vector3 Position { get; }

        public float Heading { get; }

        public WeaponCollection Weapons { get; } = new WeaponCollection();

        public Tasks Task { get; } = new Tasks();

        public int RelationshipGroup { get; internal set; }
    }

    public sealed class WeaponCollection
    {
        public WeaponHash Current { get; private set; } = WeaponHash.Unarmed;

        /// <summary>
        /// Only the equipped weapon is kept: ammo and isAmmoLoaded are ignored, and a weapon given
        /// without equipNow leaves no trace, unlike the game, which adds it to the ped's inventory.
        /// </summary>
        public void Give(WeaponHash weapon, int ammo, bool equipNow, bool isAmmoLoaded)
        {
            if (equipNow)
            {
                this.Current = weapon;
            }
        }
    }

    public sealed class Tasks
    {
        public Ped FightTarget { get; private set; }

        public void FightAgainst(Ped target)
        {
            this.FightTarget = target;
        }
    }

    public enum WeaponHash
    {
        Unarmed,
        Pistol,
        SMG,
    }

    public static class World
    {
        internal static readonly List<Ped> Peds = new List<Ped>();

        public static Ped CreatePed(string model, Vector3 position, float heading)
        {
            var ped = new Ped(model, position, heading);
            Peds.Add(ped);
            return ped;
        }

        /// <summary>The peds in the world, in the order they were created.</summary>
        public static Ped[] GetAllPeds()
        {
            return Peds.ToArray();
        }
    }

    public sealed class Player
    {
        public Ped Character { get; } = new Ped("player_zero", new Vector3(), 0f);
    }

    public static class Game
    {
        public static Player Player { get; } = new Player();
    }

    public static class UI
    {
        public static void ShowSubtitle(string message, int duration)
        {
            // Writes the subtitle to standard output, where the game would draw it on screen for
            // the given number of milliseconds.
            Console.WriteLine("subtitle ({0} ms): {1}", duration, message);
        }
    }
}

namespace GTA.Math
{
    public struct Vector3
    {
        public float X;
        public float Y;
        public float Z;

        public Vector3(float x, float y, float z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }
    }
}

namespace GTA.Native
{
    using System;

    public enum Hash
    {
        GET_HASH_KEY,
        SET_PED_RELATIONSHIP_GROUP_HASH,
    }

    public static class Function
    {
        public static T Call<T>(Hash hash, params object[] arguments)
        {
            // Only GET_HASH_KEY gives a result here; any other native throws, where the game would
            // run it.
            if (hash != Hash.GET_HASH_KEY)
            {
                throw new NotSupportedException(hash + " has no result in this stand-in");
            }

            // Jenkins one-at-a-time over the lower-cased name, as the game hashes names.
            uint value = 0;
            foreach (char c in ((string)arguments[0]).ToLowerInvariant())
            {
                value += (byte)c;
                value += value << 10;
                value ^= value >> 6;
            }

            value += value << 3;
            value ^= value >> 11;
            value += value << 15;
            return (T)(object)unchecked((int)value);
        }

        public static void Call(Hash hash, params object[] arguments)
        {
            if (hash != Hash.SET_PED_RELATIONSHIP_GROUP_HASH)
            {
                throw new NotSupportedException(hash + " is not in this stand-in");
            }

            ((Ped)arguments[0]).RelationshipGroup = (int)arguments[1];
        }
    }
}
