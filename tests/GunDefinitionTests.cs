/*
 * Checks the shared static GunDefinition table: lookup by name, activation, ammo refills, reserve
 * top-ups, upgrades and the reset to starting values. Every test changes the same table, so each
 * one starts by resetting it, and parallel runs are switched off for the whole assembly.
 */
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GunDefinitionTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one and gives it the
	/// starting table with magazines and reserves full.
	/// </summary>
	public GunDefinitionTests() { GunDefinition.ResetAllStates(); GunDefinition.FullAmmo(); GunDefinition.AddKlipToAll(); }

	[Fact]
	public void TableLooksUpActivatesAndListsByName()
	{
		// Lookup is case-sensitive: "knife" finds nothing, although "Knife" exists.
		Assert.Null(GunDefinition.FindByName("knife"));
		GunDefinition.ActivateByName("AWP");
		GunDefinition.ActivateByName("Nothing");
		Assert.True(GunDefinition.FindByName("AWP").Activate);
		// The two listings hold the same three active guns in opposite orders, and the unknown
		// name "Nothing" activated nothing.
		Assert.Equal(new[] { "AWP", "Glock", "Knife" }, GunDefinition.AllActivateGuns().Select(g => g.Name));
		Assert.Equal(new[] { "Knife", "Glock", "AWP" }, GunDefinition.AllActivateGunsName());
	}

	[Fact]
	public void FullAmmoRefillsUnlockedOnlyAndTheAwpKeepsOneRound()
	{
		GunDefinition awp = GunDefinition.FindByName("AWP"), ak = GunDefinition.FindByName("AK47"), glock = GunDefinition.FindByName("Glock");
		awp.Activate = true;
		// AK47 is locked, so FullAmmo leaves its emptied magazine alone, while the active AWP gets
		// one round and a reserve of 10.
		awp.BulletsNow = 0; awp.BulletsMax = 0; ak.BulletsNow = 0; glock.BulletsNow = 0;
		GunDefinition.FullAmmo();
		Assert.Equal(1, awp.BulletsNow);
		Assert.Equal(10, awp.BulletsMax);
		Assert.Equal(12, glock.BulletsNow);
		Assert.Equal(0, ak.BulletsNow);
	}

	[Fact]
	public void AddKlipAddsItsPercentageBelowTheDefaultAndClamps()
	{
		GunDefinition ak = GunDefinition.FindByName("AK47");
		ak.BulletsMax = 0;
		// Over the three calls the reserve goes 0 → 15 → 21 → 30 and stops at 30. The Knife's
		// reserve stays 0.
		GunDefinition.AddKlip("AK47", 5);
		Assert.Equal(15, ak.BulletsMax);
		GunDefinition.AddKlip("AK47", 9);
		Assert.Equal(21, ak.BulletsMax);
		GunDefinition.AddKlip("AK47", 6);
		Assert.Equal(30, ak.BulletsMax);
		GunDefinition knife = GunDefinition.FindByName("Knife");
		knife.BulletsMax = 0;
		GunDefinition.AddKlip("Knife", 6);
		Assert.Equal(0, knife.BulletsMax);
	}

	[Fact]
	public void UpgradesAndResetAllStatesReturnsTheStartingTable()
	{
		GunDefinition awp = GunDefinition.FindByName("AWP");
		GunDefinition.UpgradeByName("AWP", 1);
		GunDefinition.ActivateByName("AWP");
		Assert.Equal(1, awp.GunLevel);
		// DefaultStats and ResetAllStates give the AWP different reserves, 12 and 10.
		GunDefinition.DefaultStats();
		Assert.Equal(12, awp.BulletsMax);
		GunDefinition.ResetAllStates();
		Assert.Equal(0, awp.GunLevel);
		Assert.False(awp.Activate);
		Assert.Equal(79, awp.Cost);
		Assert.Equal(10, awp.BulletsMax);
		Assert.Equal(30, GunDefinition.FindByName("AK47").BulletsNow);
		Assert.True(GunDefinition.FindByName("Knife").Activate);
	}

	[Fact]
	public void AddKlipToAllRefillsLockedReservesAndUpgradeLevelZeroKeepsTheLevel()
	{
		GunDefinition ak = GunDefinition.FindByName("AK47"), knife = GunDefinition.FindByName("Knife");
		ak.BulletsMax = 0;
		knife.BulletsMax = 0;
		GunDefinition.AddKlipToAll();
		Assert.Equal(30, ak.BulletsMax);
		Assert.Equal(0, knife.BulletsMax);
		GunDefinition.UpgradeByName("AK47", 2);
		// An upgrade to level 0 leaves the AK47 at level 2. UpgradeByName ignores an unknown name,
		// but AddKlip throws on one.
		GunDefinition.UpgradeByName("AK47", 0);
		Assert.Equal(2, ak.GunLevel);
		Assert.Equal(new[] { 24, 30, 30 }, new[] { ak.Cost, ak.BulletsMax, ak.BulletsNow });
		GunDefinition.UpgradeByName("Nothing", 1);
		Assert.Throws<System.NullReferenceException>(() => GunDefinition.AddKlip("Nothing", 2));
	}
}
