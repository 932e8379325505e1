using System;
using System.IO;
using System.Windows.Forms;
using GTA;
using Xunit;

// The stand-in world is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class BodyguardModTests
{
    private readonly Player player;
    private readonly dorlalin.BodyguardMod script;

    public BodyguardModTests()
    {
        // xUnit builds a new instance for each test, so every test gets a new player with no
        // money, no group members and health 100.
        Game.LocalPlayer = player = new Player();
        script = new dorlalin.BodyguardMod();
    }

    /// <summary>Raises each key with a tick after it, as the host does, and returns what the next frame draws.</summary>
    private string Press(params Keys[] keys)
    {
        foreach (Keys key in keys)
        {
            script.RaiseKeyDown(key);
            script.RaiseTick();
        }
        // Only what this single frame draws is returned; a closed menu draws nothing, which gives
        // "".
        var frame = new StringWriter();
        script.RaisePerFrameDrawing(frame);
        return frame.ToString();
    }

    /// <summary>The messages that the script shows through its native call while the keys are pressed.</summary>
    private string Messages(params Keys[] keys)
    {
        // The native call writes to Console.Out, so output is captured by swapping the writer; the
        // finally block restores it even when an assertion or the script throws.
        TextWriter console = Console.Out;
        var messages = new StringWriter();
        Console.SetOut(messages);
        try { Press(keys); } finally { Console.SetOut(console); }
        return messages.ToString();
    }

    [Fact]
    public void F10_OpensTheMenuWithTheSelectedRowInRed_AndClosesIt()
    {
        string frame = Press(Keys.F10);
        Assert.Contains("(125,100) Silver: Spawn bodyguard:", frame);
        Assert.Contains("(100,125) Red: How many bodyguards?", frame);
        Assert.Contains("(100,150) White: Which weapon?", frame);
        Assert.Contains("(100,185) White: Total price: 10025!", frame);
        Assert.Equal("", Press(Keys.F10));
    }

    [Fact]
    public void Order_ChangesCountAndWeapon_PricesTheTotal_AndTheSelectionWraps()
    {
        // NumPad6 raises the selected value and NumPad2 moves the selection down: count becomes 2,
        // then the weapon row moves from the bat to the knife.
        string frame = Press(Keys.F10, Keys.NumPad6, Keys.NumPad2, Keys.NumPad6);
        Assert.Contains("(575,125) White: 2", frame);
        Assert.Contains("(400,150) Red: (50$ each)", frame);
        Assert.Contains("(575,150) Red: Knife", frame);
        // Rows go count, weapon, total; one more NumPad2 from the total row wraps back to the
        // count row.
        Assert.Contains("Red: Total price: 20100!", Press(Keys.NumPad2));
        Assert.Contains("Red: How many bodyguards?", Press(Keys.NumPad2));
    }

    [Fact]
    public void Buy_SpawnsArmedGuardsIntoTheGroup_TakesTheTotal_AndResetsTheMenu()
    {
        player.Money = 50000;
        Assert.Equal("", Press(Keys.F10, Keys.NumPad6, Keys.NumPad2, Keys.NumPad6, Keys.NumPad2, Keys.NumPad5));
        // 50000 − 20100 for two guards with knives leaves 29900.
        Assert.Equal(29900, player.Money);
        Assert.Equal(2, player.Group.MemberCount);
        foreach (Ped guard in player.Group.Members)
        {
            Assert.Equal(Weapon.Melee_Knife, guard.Weapons.Current.Type);
            Assert.Equal(guard.Weapons.Current.MaxAmmoInClip, guard.Weapons.Current.AmmoInClip);
            Assert.Equal(guard.Weapons.Current.MaxAmmo, guard.Weapons.Current.Ammo);
            Assert.Equal(50, guard.Armor);
            Assert.True(guard.BlockWeaponSwitching && guard.AlwaysDiesOnLowHealth && guard.CowerInsteadOfFleeing
                && guard.DuckWhenAimedAtByGroupMember && !guard.CanSwitchWeapons && guard.Task.AlwaysKeepTask && guard.IsMissionCharacter);
            Assert.Equal(0, guard.Position.Z);
            // The player stands at the origin, so each guard must be on the ground within 5 units
            // of it.
            Assert.InRange(Math.Sqrt(guard.Position.X * guard.Position.X + guard.Position.Y * guard.Position.Y), 0, 5);
        }
        string frame = Press(Keys.F10);
        // After a purchase the menu opens again on the count row with the first weapon.
        Assert.Contains("Red: How many bodyguards?", frame);
        Assert.Contains("White: Baseball Bat", frame);
    }

    [Fact]
    public void NumPad9_TellsTheGroupSize_WhileTheMenuIsOpen()
    {
        player.Group.AddMember(new Ped());
        player.Group.AddMember(new Ped());
        // With the menu closed NumPad9 prints nothing; once F10 opens it, the count of two added
        // members is shown.
        Assert.Equal("", Messages(Keys.NumPad9));
        Assert.Contains("You have 2 bodyguards!", Messages(Keys.F10, Keys.NumPad9));
    }

    [Fact]
    public void Tick_SetsFormationSpacingByCombat()
    {
        player.Character.isInCombat = true;
        script.RaiseTick();
        Assert.Equal(10f, player.Group.FormationSpacing);
        player.Character.isInCombat = false;
        script.RaiseTick();
        Assert.Equal(4f, player.Group.FormationSpacing);
    }

    [Fact]
    public void WeaponCycling_WrapsBothWays()
    {
        // From the first weapon, NumPad4 wraps to the last one.
        string frame = Press(Keys.F10, Keys.NumPad2, Keys.NumPad4);
        Assert.Contains("Red: Rocket Launcher", frame);
        Assert.Contains("Red: (15000$ each)", frame);
        Assert.Contains("Red: Baseball Bat", Press(Keys.NumPad6));
    }

    [Fact]
    public void Total_ForThreeGuardsWithAPistol_Is31800()
    {
        Assert.Contains("Total price: 31800!", Press(Keys.F10, Keys.NumPad6, Keys.NumPad6, Keys.NumPad2, Keys.NumPad6, Keys.NumPad6));
    }

    [Fact]
    public void F10_InAVehicle_DoesNotOpenTheMenu()
    {
        player.Character.InVehicle = true;
        Assert.Equal("", Press(Keys.F10));
    }

    [Theory]
    [InlineData("vehicle")]
    [InlineData("water")]
    [InlineData("dead")]
    public void Tick_ClosesAnOpenMenu(string state)
    {
        Press(Keys.F10);
        if (state == "vehicle") player.Character.InVehicle = true;
        if (state == "water") player.Character.isInWater = true;
        if (state == "dead") player.Character.Health = 0;
        script.RaiseTick();
        // Press with no keys raises no tick and draws one frame, so an empty string means the tick
        // above closed the menu.
        Assert.Equal("", Press());
    }

    [Fact]
    public void Buy_WithTooLittleMoney_ShowsItsMessage_SpawnsNobody_AndTakesNothing()
    {
        // One below the 10025 total, so the purchase must be refused.
        player.Money = 10024;
        Assert.Contains("you don't have enough money", Messages(Keys.F10, Keys.NumPad2, Keys.NumPad2, Keys.NumPad5));
        Assert.Equal(0, player.Group.MemberCount);
        Assert.Equal(10024, player.Money);
    }

    [Fact]
    public void Buy_StopsAtSevenGuards_ChargesOnlyTheGuardsAdded_AndAFullGroupShowsItsMessage()
    {
        player.Money = 50000;
        for (int i = 0; i < 6; i++) player.Group.AddMember(new Ped());
        // Six members plus two ordered stops at seven: one guard is added and only 10025 is
        // charged.
        string messages = Messages(Keys.F10, Keys.NumPad6, Keys.NumPad2, Keys.NumPad2, Keys.NumPad5);
        Assert.Contains("Your group is already full", messages);
        Assert.Equal(7, player.Group.MemberCount);
        Assert.Equal(50000 - 10025, player.Money);
        // With seven members a further order adds nobody and the money stays unchanged.
        Assert.Contains("max amount of bodyguards (7)", Messages(Keys.F10, Keys.NumPad2, Keys.NumPad2, Keys.NumPad5));
        Assert.Equal(50000 - 10025, player.Money);
    }
}
