// Plays the script host's part: creates the script, turns each line of standard input into a key
// press or a change to the stand-in world, then raises one tick and one frame and prints the state.
using System;
using System.Linq;
using System.Windows.Forms;
using GTA;

class Program
{
    static void Main()
    {
        var script = new dorlalin.BodyguardMod();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            Ped character = Game.LocalPlayer.Character;
            string[] words = line.Split(' ');
            if (Enum.IsDefined(typeof(Keys), line)) script.RaiseKeyDown((Keys)Enum.Parse(typeof(Keys), line));
            else if (words.Length == 2 && words[0] == "money" && int.TryParse(words[1], out int money)) Game.LocalPlayer.Money = money;
            else if (words.Length == 2 && words[0] == "health" && int.TryParse(words[1], out int health)) character.Health = health;
            else if (line == "vehicle") character.InVehicle = !character.InVehicle;
            else if (line == "water") character.isInWater = !character.isInWater;
            else if (line == "combat") character.isInCombat = !character.isInCombat;
            else
            {
                Console.WriteLine("unknown input: " + line);
                continue;
            }
            script.RaiseTick();
            script.RaisePerFrameDrawing(Console.Out);
            Group group = Game.LocalPlayer.Group;
            Console.WriteLine("money " + Game.LocalPlayer.Money + ", group " + group.MemberCount + " (spacing " + group.FormationSpacing + ")"
                + string.Concat(group.Members.Select(ped => "; " + ped.Weapons.Current.Type + " clip " + ped.Weapons.Current.AmmoInClip
                    + " ammo " + ped.Weapons.Current.Ammo + " armour " + ped.Armor)));
        }
    }
}
