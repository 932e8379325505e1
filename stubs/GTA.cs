// Stand-in for the game and its script host (namespaces GTA and GTA.Native). The game can't be had
// here, so this is no engine: it holds a plain, flat world (ground at Z = 0) with just the members
// that the script calls, plus the calls that the host's part (example/ and tests/) uses to set the
// world up and raise the script's events.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace GTA
{
    /// <summary>Base class of a script. The host creates the script and raises its events.</summary>
    public class Script
    {
        public int Interval { get; set; }
        public event EventHandler Tick;
        public event EventHandler<KeyEventArgs> KeyDown;
        public event EventHandler<GraphicsEventArgs> PerFrameDrawing;
        public Player Player => Game.LocalPlayer;

        // Host side.
        public void RaiseTick() => Tick?.Invoke(this, EventArgs.Empty);
        public void RaiseKeyDown(Keys key) => KeyDown?.Invoke(this, new KeyEventArgs(key));
        public void RaisePerFrameDrawing(TextWriter output) =>
            PerFrameDrawing?.Invoke(this, new GraphicsEventArgs(new Graphics(output)));
    }

    public class KeyEventArgs : EventArgs
    {
        public KeyEventArgs(Keys key) { Key = key; }
        public Keys Key { get; }
    }

    public class GraphicsEventArgs : EventArgs
    {
        public GraphicsEventArgs(Graphics graphics) { Graphics = graphics; }
        public Graphics Graphics { get; }
    }

    /// <summary>The stand-in renderer: each text drawn is one line on the host's writer.</summary>
    public class Graphics
    {
        private readonly TextWriter output;
        public Graphics(TextWriter output) { this.output = output; }
        public void DrawText(string text, int x, int y, System.Drawing.Color color) =>
            output.WriteLine("(" + x + "," + y + ") " + color.Name + ": " + text);
    }

    public static class Game
    {
        /// <summary>The host may put a fresh player in its place.</summary>
        public static Player LocalPlayer { get; set; } = new Player();
    }

    public class Player
    {
        public Ped Character { get; } = new Ped();
        public int Money { get; set; }
        public Group Group { get; } = new Group();
    }

    public class Group
    {
        public List<Ped> Members { get; } = new List<Ped>();
        public float FormationSpacing { get; set; }
        public int MemberCount => Members.Count;
        public void AddMember(Ped ped) => Members.Add(ped);
    }

    public class Ped
    {
        // Set by the host.
        public bool InVehicle { get; set; }
        public bool isInVehicle() => InVehicle;
        public bool isInWater { get; set; }
        public bool isInCombat { get; set; }

        public int Health { get; set; } = 100;
        public int Armor { get; set; }
        public Vector3 Position { get; set; }
        public WeaponCollection Weapons { get; } = new WeaponCollection();
        public PedTasks Task { get; } = new PedTasks();
        public bool BlockWeaponSwitching { get; set; }
        public bool AlwaysDiesOnLowHealth { get; set; }
        public bool CowerInsteadOfFleeing { get; set; }
        public bool DuckWhenAimedAtByGroupMember { get; set; }
        public bool CanSwitchWeapons { get; set; } = true;
        public bool IsMissionCharacter { get; private set; }
        public void BecomeMissionCharacter() => IsMissionCharacter = true;
    }

    public class PedTasks
    {
        public bool AlwaysKeepTask { get; set; }
    }

    public class WeaponCollection
    {
        public HeldWeapon Current { get; private set; } = new HeldWeapon(Weapon.Unarmed);
        public void Select(Weapon weapon) => Current = new HeldWeapon(weapon);
    }

    /// <summary>The weapon a ped holds. Clip and ammo start empty; every weapon has the same maximums.</summary>
    public class HeldWeapon
    {
        public HeldWeapon(Weapon type) { Type = type; }
        public Weapon Type { get; }
        public int AmmoInClip { get; set; }
        public int MaxAmmoInClip => 30;
        public int Ammo { get; set; }
        public int MaxAmmo => 300;
    }

    public enum Weapon
    {
        Unarmed, Melee_BaseballBat, Melee_Knife, Handgun_Glock, Handgun_DesertEagle, Shotgun_Basic, Shotgun_Baretta,
        SMG_Uzi, SMG_MP5, Rifle_AK47, Rifle_M4, SniperRifle_Basic, SniperRifle_M40A1, Heavy_RocketLauncher
    }

    public struct Vector3
    {
        private static readonly Random random = new Random();
        public Vector3(float x, float y, float z) { X = x; Y = y; Z = z; }
        public float X, Y, Z;

        /// <summary>A random point on the ground plane within radius of this one.</summary>
        public Vector3 Around(float radius)
        {
            double angle = random.NextDouble() * 2 * Math.PI, distance = random.NextDouble() * radius;
            return new Vector3(X + (float)(Math.Cos(angle) * distance), Y + (float)(Math.Sin(angle) * distance), Z);
        }

        public Vector3 ToGround() => new Vector3(X, Y, 0);
    }

    public static class World
    {
        public static Ped CreatePed(string model, Vector3 position) => new Ped { Position = position };
    }
}

namespace GTA.Native
{
    public class Parameter
    {
        public object Value { get; private set; }
        public static implicit operator Parameter(string value) => new Parameter { Value = value };
        public static implicit operator Parameter(int value) => new Parameter { Value = value };
    }

    public static class Function
    {
        /// <summary>Knows the one native the script calls: ("STRING", text, time in ms, 1) shows the text on the console.</summary>
        public static void Call(string name, params Parameter[] args)
        {
            if (name != "PRINT_STRING_WITH_LITERAL_STRING_NOW")
                throw new NotSupportedException("Native not in the stand-in: " + name);
            Console.WriteLine("[message, " + args[2].Value + " ms] " + args[1].Value);
        }
    }
}
