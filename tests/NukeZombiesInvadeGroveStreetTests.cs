/*
 * Checks the wave's life cycle: nothing spawns until B is released, one release spawns sixteen
 * armed enemies at fixed points with 3000 health, set to fight the player, and a tick deletes them
 * only once all of them are dead, after which B spawns a fresh wave. Each test reads its results
 * from World.GetAllPeds, which lists peds in creation order, so index i lines up with Points[i]
 * and Weapons[i].
 */
namespace NukeZombiesInvadeGroveStreet.Tests
{
    using System;
    using System.IO;
    using System.Windows.Forms;
    using GTA;
    using GTA.Math;
    using GTA.Native;
    using Xunit;

    /// <summary>
    /// Drives the script as the host does, through its key and tick events, and reads the stand-in
    /// world. The world is shared, so every test starts from an empty one.
    /// </summary>
    public class NukeZombiesInvadeGroveStreetTests
    {
        /// <summary>
        /// Spawn points in creation order; the spawn test compares them with exact float equality,
        /// so each must match the script's coordinates digit for digit.
        /// </summary>
        private static readonly Vector3[] Points =
        {
            new Vector3(76.233f, -1906.173f, 21.571f), new Vector3(87.334f, -1912.099f, 20.927f),
            new Vector3(92.488f, -1917.278f, 20.752f), new Vector3(102.042f, -1922.266f, 20.748f),
            new Vector3(112.438f, -1925.631f, 20.751f), new Vector3(118.025f, -1931.306f, 20.751f),
            new Vector3(119.249f, -1941.700f, 20.693f), new Vector3(116.803f, -1950.573f, 20.751f),
            new Vector3(112.324f, -1954.065f, 20.751f), new Vector3(104.520f, -1956.270f, 20.750f),
            new Vector3(94.715f, -1953.653f, 20.748f), new Vector3(90.198f, -1948.158f, 20.747f),
            new Vector3(85.667f, -1939.129f, 20.749f), new Vector3(78.341f, -1929.773f, 20.778f),
            new Vector3(69.223f, -1921.892f, 21.270f), new Vector3(94.847f, -1926.528f, 20.707f),
        };

        // S for an SMG, P for a pistol, enemy by enemy.
        private const string Weapons = "SPSPSPSPSPPSPSPP";

        /// <summary>
        /// xUnit builds a new instance of this class for each test, so each test gets its own
        /// script, but the peds live on in the static world list.
        /// </summary>
        private readonly NukeZombiesInvadeGroveStreet script;

        public NukeZombiesInvadeGroveStreetTests()
        {
            // Delete removes each ped from that list, and looping over the array copy keeps the
            // removal from disturbing the loop.
            foreach (Ped ped in World.GetAllPeds())
            {
                ped.Delete();
            }

            this.script = new NukeZombiesInvadeGroveStreet();
        }

        [Fact]
        public void Start_sets_the_interval_and_spawns_nothing()
        {
            Assert.Equal(10, this.script.Interval);
            // A tick with no wave must neither spawn anything nor throw.
            this.script.RaiseTick();
            Assert.Empty(World.GetAllPeds());
        }

        [Fact]
        public void Releasing_B_spawns_an_armed_hostile_wave_and_shows_the_subtitle()
        {
            // The stub prints subtitles to standard output, so Console.Out is swapped for a buffer
            // and restored in finally, so that a failing handler cannot leave later tests writing
            // into it.
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                this.script.RaiseKeyUp(Keys.B);
            }
            finally
            {
                Console.SetOut(console);
            }

            Ped[] peds = World.GetAllPeds();
            Assert.Equal(16, peds.Length);
            // Computed through the same stub hash the script uses, so the test does not depend on
            // the number itself.
            int hatesPlayer = Function.Call<int>(Hash.GET_HASH_KEY, "HATES_PLAYER");
            for (int i = 0; i < peds.Length; i++)
            {
                Assert.Equal("mp_m_freemode_01", peds[i].Model);
                Assert.Equal(Points[i], peds[i].Position);
                Assert.Equal(28.856f, peds[i].Heading);
                // For example, enemy 11 (index 10) reads 'P' and must hold a pistol.
                Assert.Equal(Weapons[i] == 'S' ? WeaponHash.SMG : WeaponHash.Pistol, peds[i].Weapons.Current);
                Assert.Equal(hatesPlayer, peds[i].RelationshipGroup);
                Assert.Same(Game.Player.Character, peds[i].Task.FightTarget);
                Assert.Equal(3000, peds[i].Health);
                Assert.True(peds[i].IsOnlyDamagedByPlayer);
            }

            Assert.Contains("(10000 ms): Nuke Town Zombies Are Invading Grove Street!", output.ToString());
        }

        [Fact]
        public void Only_releasing_B_while_no_wave_lives_spawns()
        {
            // Neither a key press nor the release of another key may spawn anything.
            this.script.RaiseKeyDown(Keys.B);
            this.script.RaiseKeyUp(Keys.N);
            Assert.Empty(World.GetAllPeds());

            this.script.RaiseKeyUp(Keys.B);
            Ped[] wave = World.GetAllPeds();
            // Ped does not override Equals, so the arrays are compared ped by ped by reference: a
            // second release while the wave lives must not add or replace anyone.
            this.script.RaiseKeyUp(Keys.B);
            Assert.Equal(wave, World.GetAllPeds());
        }

        [Fact]
        public void A_tick_deletes_the_wave_once_all_sixteen_are_dead_and_B_spawns_the_next()
        {
            this.script.RaiseKeyUp(Keys.B);
            Ped[] wave = World.GetAllPeds();
            // Fifteen of the sixteen die; the one still alive must keep the whole wave in place on
            // the next tick.
            for (int i = 0; i < 15; i++)
            {
                wave[i].Health = 0;
            }

            this.script.RaiseTick();
            Assert.Equal(wave, World.GetAllPeds());

            wave[15].Health = 0;
            this.script.RaiseTick();
            Assert.Empty(World.GetAllPeds());
            // Exists is false after Delete, so every handle from the old wave is stale.
            Assert.All(wave, ped => Assert.False(Entity.Exists(ped)));

            this.script.RaiseKeyUp(Keys.B);
            Ped[] next = World.GetAllPeds();
            Assert.Equal(16, next.Length);
            // Peds start at the stub's default of 100 health, so 3000 shows that the script set
            // the health again for the new wave.
            Assert.All(next, ped => Assert.Equal(3000, ped.Health));
        }
    }
}
