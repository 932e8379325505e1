/*
 * Runs an in-game bodyguard shop menu. Key presses move a row selection and change the guard count
 * and the weapon. A 100 ms tick recomputes the weapon price and the total cost, and closes the
 * menu when the player is in a vehicle, in water or dead. A per-frame draw handler paints the menu
 * while it is open. The three handlers share the class fields as their only state, so the price
 * shown and the price charged are whatever the last tick computed. Buying spawns peds near the
 * player and adds them to the player's group with the chosen weapon, then charges the money and
 * resets the menu.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using GTA;
using GTA.Native;

namespace dorlalin
{
    public class BodyguardMod : Script
    {

        /// <summary>
        /// Gates the drawing and the NumPad5 and NumPad9 actions; the tick forces it off in a
        /// vehicle, in water or on death.
        /// </summary>
        private Boolean MenuOpen;
        /// <summary>
        /// Holds one of three exact strings, "AmountOfBodyguards", "ChooseWeapon" or
        /// "BuyBodyguards", which NumPad2 cycles and every handler compares literally.
        /// </summary>
        private String CurrentSelectedItem = "AmountOfBodyguards";
        /// <summary>
        /// Must match one of the thirteen names used alike by the price switch, both stepping
        /// switches and the spawn switch; a name missing from a switch falls through that switch
        /// unchanged.
        /// </summary>
        private String CurrentWeapon = "Baseball Bat";
        private int AmountOfBodyguards = 1;
        /// <summary>
        /// Overwritten from CurrentWeapon by the first tick, so the starting value is shown only
        /// until that tick runs.
        /// </summary>
        private int CurrentWeaponPrice = 5;
        /// <summary>
        /// Recomputed each tick, but during a purchase the loop lowers it for guards that could not
        /// be added before it is charged.
        /// </summary>
        private int TotalPrice;

        public BodyguardMod()
        {
            // Sets the tick to about every 100 ms; drawing runs separately on every frame through
            // PerFrameDrawing.
            Interval = 100;
            Tick += testTick;
            KeyDown += ifKeyDown;
            PerFrameDrawing += drawText;
        }
        public void testTick(object sender, System.EventArgs e)
        {
            // Maps the selected weapon name to its price per guard; a name not listed keeps the
            // previous price.
            switch (CurrentWeapon) {
                case "Baseball Bat": CurrentWeaponPrice = 25;
                    break;
                case "Knife": CurrentWeaponPrice = 50;
                    break;
                case "Pistol": CurrentWeaponPrice = 600;
                    break;
                case "Combat Pistol": CurrentWeaponPrice = 1500;
                    break;
                case "Pump Shotgun": CurrentWeaponPrice = 1200;
                    break;
                case "Combat Shotgun": CurrentWeaponPrice = 2500;
                    break;
                case "Micro-SMG": CurrentWeaponPrice = 1200;
                    break;
                case "SMG": CurrentWeaponPrice = 2500;
                    break;
                case "Assault Rifle": CurrentWeaponPrice = 3500;
                    break;
                case "Carbine Rifle": CurrentWeaponPrice = 5000;
                    break;
                case "Sniper Rifle": CurrentWeaponPrice = 6000;
                    break;
                case "Combat Sniper": CurrentWeaponPrice = 8500;
                    break;
                case "Rocket Launcher": CurrentWeaponPrice = 15000;
                    break;
            }
            if (Player.Character.isInVehicle() || Player.Character.isInWater)
            {
                MenuOpen = false;
            }
            // Widens the group formation to 10 while the player fights and returns it to 4
            // otherwise, on every tick.
            if (Player.Character.isInCombat) { 
                Game.LocalPlayer.Group.FormationSpacing = 10.0f;
            } else
            {
                Game.LocalPlayer.Group.FormationSpacing = 4.0f;
            }
            if (Player.Character.Health <= 0)
            {
                MenuOpen = false;
            }
            // Each guard costs 10000 plus the weapon price. For example, 3 guards with "Pistol"
            // give 3 * 10000 + 600 * 3 = 31800.
            TotalPrice = AmountOfBodyguards * 10000 + CurrentWeaponPrice * AmountOfBodyguards;
        }
        public void ifKeyDown(object sender, GTA.KeyEventArgs e)
        {
            // F10 opens the menu only when the player is on foot, and closes it from any state;
            // both paths reset the count to 1.
            if (Keys.F10 == e.Key && MenuOpen == false && Player.Character.isInVehicle() == false)
            {
                MenuOpen = true;
                AmountOfBodyguards = 1;
            }
            else if (Keys.F10 == e.Key && MenuOpen == true)
            {
                MenuOpen = false;
                AmountOfBodyguards = 1;
            }
            //Amount of bodyguards-menu items
            if (Keys.NumPad4 == e.Key && CurrentSelectedItem == "AmountOfBodyguards" && AmountOfBodyguards > 0)
            {
                // Decrements only while the count is above zero, so it bottoms out at 0.
                AmountOfBodyguards--;
            }
            if (Keys.NumPad6 == e.Key && CurrentSelectedItem == "AmountOfBodyguards" && AmountOfBodyguards <= 6)
            {
                // Allowed while the count is 6 or less, so 7 is the highest it reaches, the same
                // as the 7-member group limit checked when buying.
                AmountOfBodyguards++;
            }
            //Choose weapon menu item
            if (Keys.NumPad4 == e.Key && CurrentSelectedItem == "ChooseWeapon")
            {
                // Steps backward through the same order that NumPad6 steps forward, wrapping from
                // "Baseball Bat" to "Rocket Launcher"; the two lists must stay mirrored.
                switch (CurrentWeapon)
                {
                    case "Rocket Launcher": CurrentWeapon = "Combat Sniper";
                        break;
                    case "Combat Sniper": CurrentWeapon = "Sniper Rifle";
                        break;
                    case "Sniper Rifle": CurrentWeapon = "Carbine Rifle";
                        break;
                    case "Carbine Rifle": CurrentWeapon = "Assault Rifle";
                        break;
                    case "Assault Rifle": CurrentWeapon = "SMG";
                        break;
                    case "SMG": CurrentWeapon = "Micro-SMG";
                        break;
                    case "Micro-SMG": CurrentWeapon = "Combat Shotgun";
                        break;
                    case "Combat Shotgun": CurrentWeapon = "Pump Shotgun";
                        break;
                    case "Pump Shotgun": CurrentWeapon = "Combat Pistol";
                        break;
                    case "Combat Pistol": CurrentWeapon = "Pistol";
                        break;
                    case "Pistol": CurrentWeapon = "Knife";
                        break;
                    case "Knife": CurrentWeapon = "Baseball Bat";
                        break;
                    case "Baseball Bat": CurrentWeapon = "Rocket Launcher";
                        break;
                }
            }
            if (Keys.NumPad6 == e.Key && CurrentSelectedItem == "ChooseWeapon")
            {
                // Steps forward through the weapon list, wrapping from "Rocket Launcher" back to
                // "Baseball Bat".
                switch (CurrentWeapon)
                {
                    case "Baseball Bat": CurrentWeapon = "Knife";
                        break;
                    case "Knife": CurrentWeapon = "Pistol";
                        break;
                    case "Pistol": CurrentWeapon = "Combat Pistol";
                        break;
                    case "Combat Pistol": CurrentWeapon = "Pump Shotgun";
                        break;
                    case "Pump Shotgun": CurrentWeapon = "Combat Shotgun";
                        break;
                    case "Combat Shotgun": CurrentWeapon = "Micro-SMG";
                        break;
                    case "Micro-SMG": CurrentWeapon = "SMG";
                        break;
                    case "SMG": CurrentWeapon = "Assault Rifle";
                        break;
                    case "Assault Rifle": CurrentWeapon = "Carbine Rifle";
                        break;
                    case "Carbine Rifle": CurrentWeapon = "Sniper Rifle";
                        break;
                    case "Sniper Rifle": CurrentWeapon = "Combat Sniper";
                        break;
                    case "Combat Sniper": CurrentWeapon = "Rocket Launcher";
                        break;
                    case "Rocket Launcher": CurrentWeapon = "Baseball Bat";
                        break;
                }
            }
            //Spawn bodyguards when buy item is in menu
            if (Keys.NumPad5 == e.Key && CurrentSelectedItem == "BuyBodyguards" && MenuOpen && Player.Money >= TotalPrice && Game.LocalPlayer.Group.MemberCount <= 6)
            {
                // Checks the group size again for each guard because every AddMember raises
                // MemberCount. With 5 members and 3 guards bought, two are added, and the third
                // shows the message and has its cost taken off TotalPrice.
                for (int i = 1; i <= AmountOfBodyguards; i++)
                {
                    if (Game.LocalPlayer.Group.MemberCount < 7)
                    {
                        // Spawns the ped at a point within 5 units of the player, moved down to
                        // ground level.
                        Ped bodyguard = World.CreatePed("ig_anthony", Player.Character.Position.Around(5.0f).ToGround());
                        Game.LocalPlayer.Group.AddMember(bodyguard);
                        // Turns the menu name into a game weapon; this mapping must list the same
                        // names as the price switch.
                        switch (CurrentWeapon)
                        {
                            case "Baseball Bat": bodyguard.Weapons.Select(Weapon.Melee_BaseballBat);
                                break;
                            case "Knife": bodyguard.Weapons.Select(Weapon.Melee_Knife);
                                break;
                            case "Pistol": bodyguard.Weapons.Select(Weapon.Handgun_Glock);
                                break;
                            case "Combat Pistol": bodyguard.Weapons.Select(Weapon.Handgun_DesertEagle);
                                break;
                            case "Pump Shotgun": bodyguard.Weapons.Select(Weapon.Shotgun_Basic);
                                break;
                            case "Combat Shotgun": bodyguard.Weapons.Select(Weapon.Shotgun_Baretta);
                                break;
                            case "Micro-SMG": bodyguard.Weapons.Select(Weapon.SMG_Uzi);
                                break;
                            case "SMG": bodyguard.Weapons.Select(Weapon.SMG_MP5);
                                break;
                            case "Assault Rifle": bodyguard.Weapons.Select(Weapon.Rifle_AK47);
                                break;
                            case "Carbine Rifle": bodyguard.Weapons.Select(Weapon.Rifle_M4);
                                break;
                            case "Sniper Rifle": bodyguard.Weapons.Select(Weapon.SniperRifle_Basic);
                                break;
                            case "Combat Sniper": bodyguard.Weapons.Select(Weapon.SniperRifle_M40A1);
                                break;
                            case "Rocket Launcher": bodyguard.Weapons.Select(Weapon.Heavy_RocketLauncher);
                                break;
                        }
                        // Fills the clip and the reserve of whatever weapon Select just made
                        // current, so it depends on the switch above running first.
                        bodyguard.Weapons.Current.AmmoInClip = bodyguard.Weapons.Current.MaxAmmoInClip;
                        bodyguard.Weapons.Current.Ammo = bodyguard.Weapons.Current.MaxAmmo;
                        // Locks the guard onto the chosen weapon and keeps its assigned task, so
                        // it does not drop the weapon that was paid for.
                        bodyguard.BlockWeaponSwitching = true;
                        bodyguard.AlwaysDiesOnLowHealth = true;
                        bodyguard.CowerInsteadOfFleeing = true;
                        bodyguard.DuckWhenAimedAtByGroupMember = true;
                        bodyguard.CanSwitchWeapons = false;
                        bodyguard.Task.AlwaysKeepTask = true;
                        bodyguard.BecomeMissionCharacter();
                        bodyguard.Armor = 50;
                    } else
                    {
                        msg("Your group is already full, some bodyguards are not added.", 5000);
                        // Takes one guard's cost, 10000 plus the weapon price, back off the total
                        // so the skipped guard is not charged.
                        TotalPrice -= 10000 + CurrentWeaponPrice;
                    }
                }
                // The money is taken once, after the loop, as the TotalPrice of the guards that
                // were added, and the menu state goes back to its defaults.
                Player.Money -= TotalPrice;
                // Leaves the count at 0, not 1; it returns to 1 the next time F10 opens or closes
                // the menu.
                MenuOpen = false;
                CurrentSelectedItem = "AmountOfBodyguards";
                CurrentWeapon = "Baseball Bat";
                AmountOfBodyguards = 0;
            } else if (Keys.NumPad5 == e.Key && CurrentSelectedItem == "BuyBodyguards" && MenuOpen && Game.LocalPlayer.Group.MemberCount == 7)
            {
                // Reached only when the purchase branch failed; a full group is checked before
                // money, so with both problems only this message shows.
                msg("Sorry, you already have the max amount of bodyguards (7)!", 5000);
            } else if (Keys.NumPad5 == e.Key && CurrentSelectedItem == "BuyBodyguards" && MenuOpen && Player.Money < TotalPrice)
            {
                // Uses the TotalPrice from the last tick, the same value shown in the menu.
                msg("Sorry, you don't have enough money to perfom this action!", 5000);
            }
            if (Keys.NumPad2 == e.Key)
            {
                // Moves the highlight down one row, wrapping from the buy row back to the count
                // row.
                switch (CurrentSelectedItem)
                {
                    case "AmountOfBodyguards": CurrentSelectedItem = "ChooseWeapon";
                        break;
                    case "ChooseWeapon": CurrentSelectedItem = "BuyBodyguards";
                        break;
                    case "BuyBodyguards": CurrentSelectedItem = "AmountOfBodyguards";
                        break;
                }
            }
            if (Keys.NumPad9 == e.Key && MenuOpen)
            {
                // Reports the group's MemberCount, which can include members that were not bought
                // through this menu.
                msg("You have " + Game.LocalPlayer.Group.MemberCount.ToString() + " bodyguards!", 5000);
            }
        }
        public void drawText(object sender, GraphicsEventArgs e)
        {
            if (MenuOpen)
            {
                e.Graphics.DrawText("Spawn bodyguard:", 125, 100, Color.Silver);
                // Draws the selected row in red and the others in white; the rows sit at fixed
                // screen positions with columns at x 100, 400 and 575.
                if (CurrentSelectedItem == "AmountOfBodyguards")
                {
                    e.Graphics.DrawText("How many bodyguards?", 100, 125, Color.Red);
                    e.Graphics.DrawText("(10000$ each)", 400, 125, Color.Red);
                    e.Graphics.DrawText(AmountOfBodyguards.ToString(), 575, 125, Color.Red);
                } else
                {
                    e.Graphics.DrawText("How many bodyguards?", 100, 125, Color.White);
                    e.Graphics.DrawText("(10000$ each)", 400, 125, Color.White);
                    e.Graphics.DrawText(AmountOfBodyguards.ToString(), 575, 125, Color.White);
                }
                if (CurrentSelectedItem == "ChooseWeapon")
                {
                    e.Graphics.DrawText("Which weapon?", 100, 150, Color.Red);
                    // Shows the per-guard weapon price computed by the tick, not a total.
                    e.Graphics.DrawText("(" + CurrentWeaponPrice.ToString() + "$ each)", 400, 150, Color.Red);
                    e.Graphics.DrawText(CurrentWeapon, 575, 150, Color.Red);
                }
                else
                {
                    e.Graphics.DrawText("Which weapon?", 100, 150, Color.White);
                    e.Graphics.DrawText("(" + CurrentWeaponPrice.ToString() + "$ each)", 400, 150, Color.White);
                    e.Graphics.DrawText(CurrentWeapon, 575, 150, Color.White);
                }
                if (CurrentSelectedItem == "BuyBodyguards")
                {
                    // Shows the total from the last tick, so a change made by a key press appears
                    // here within about 100 ms.
                    e.Graphics.DrawText("Total price: " + TotalPrice.ToString() + "! Press NumPad5 to buy them.", 100, 185, Color.Red);
                }
                else
                {
                    e.Graphics.DrawText("Total price: " + TotalPrice.ToString() + "! Press NumPad5 to buy them.", 100, 185, Color.White);
                }
            }
        }
        private void msg(string smsg, int time)
        {
            // Shows smsg on screen through a native print call, passing time as the display
            // duration; the existing 5000 values are used as milliseconds.
            Function.Call("PRINT_STRING_WITH_LITERAL_STRING_NOW", new Parameter[] { "STRING", smsg, time, 1 });
        }
    }
}
