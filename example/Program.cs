// An example host: it plays the part of the game's script host on the stand-in API in stubs/.
// It constructs the script, then for each line of standard input presses and releases the key it
// names (B, N, ...) or, for "kill N" / "kill all", brings those enemies to 0 health as the player's
// shots would; after each line it raises one Tick and prints what the world holds.
namespace Example
{
    using System;
    using System.Globalization;
    using System.Windows.Forms;
    using GTA;

    internal static class Program
    {
        private static void Main()
        {
            var script = new NukeZombiesInvadeGroveStreet.NukeZombiesInvadeGroveStreet();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                Ped[] peds = World.GetAllPeds();
                int number;
                if (line == "kill all")
                {
                    foreach (Ped ped in peds)
                    {
                        ped.Health = 0;
                    }
                }
                else if (line.StartsWith("kill ") && int.TryParse(line.Substring(5), out number) && number >= 1 && number <= peds.Length)
                {
                    peds[number - 1].Health = 0;
                }
                else if (Enum.TryParse(line, out Keys key))
                {
                    script.RaiseKeyDown(key);
                    script.RaiseKeyUp(key);
                }
                else
                {
                    Console.WriteLine("not a key or a kill: " + line);
                }

                script.RaiseTick();
                Print(line);
            }
        }

        private static void Print(string line)
        {
            Ped[] peds = World.GetAllPeds();
            Console.WriteLine("> {0}: {1} peds", line, peds.Length);
            for (int i = 0; i < peds.Length; i++)
            {
                Ped ped = peds[i];
                Console.WriteLine(string.Format(
                    CultureInfo.InvariantCulture,
                    "  {0,2} {1} at ({2:0.000}, {3:0.000}, {4:0.000}) heading {5:0.000} {6} group {7} fights player {8} health {9} only damaged by player {10}",
                    i + 1,
                    ped.Model,
                    ped.Position.X,
                    ped.Position.Y,
                    ped.Position.Z,
                    ped.Heading,
                    ped.Weapons.Current,
                    ped.RelationshipGroup,
                    ped.Task.FightTarget == Game.Player.Character,
                    ped.Health,
                    ped.IsOnlyDamagedByPlayer));
            }
        }
    }
}
