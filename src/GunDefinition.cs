/*
 * Keeps one shared, mutable table of weapon records and the static operations that unlock,
 * upgrade, reset and refill them. Every method works on the entries of AllGuns in place, finding
 * single weapons by exact Name, so a change made anywhere is seen by every caller for the life of
 * the process. DefaultStats and UpgradeByName rewrite Cost, Damage and clip size from hard-coded
 * per-level values and then refill ammo, while FullAmmo, AddKlipToAll and AddKlip only restore
 * ammo counts. ResetAllStates zeroes the levels before calling DefaultStats, because DefaultStats
 * picks its values by each entry's current GunLevel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One weapon's stats and ammo state; the static methods below read and mutate the entries of
/// AllGuns directly rather than copies.
/// </summary>
public class GunDefinition
{
	/// <summary>
	/// Lookup key for FindByName, ActivateByName, DefaultStats, UpgradeByName and AddKlip; matched
	/// with case-sensitive ordinal ==, so a caller's spelling must match the table exactly,
	/// including spaces as in "Desert Eagle".
	/// </summary>
	public string Name;
	public int Cost;
	/// <summary>
	/// Unlocked flag; FullAmmo, AllActivateGuns and AllActivateGunsName consider only entries where
	/// it is true, and ResetAllStates restores it from the table's starting values.
	/// </summary>
	public bool Activate = false;
	public int RechargeNumber = 0;
	/// <summary>
	/// Category code read by the ammo methods: Type 10 (Knife and Blockalibur in the table) is
	/// skipped by every refill, and Type 4 (the AWP) is refilled with a single loaded round.
	/// </summary>
	public int Type = 0;
	public string Description = "";
	/// <summary>
	/// Upgrade level; the per-level switches handle 0, 1 and 2, and any other value matches no
	/// case, so stats stay as they are.
	/// </summary>
	public int GunLevel = 0;
    /// <summary>
    /// Rounds per refill; DefaultStats and UpgradeByName copy it into BulletsNow, BulletsMax and
    /// BulletsMaxDefault, except that the AWP's BulletsNow is set to 1.
    /// </summary>
    public int BulletsInClip;
    /// <summary>
    /// Reserve count; AddKlip raises it toward BulletsMaxDefault and caps it there, and
    /// AddKlipToAll and FullAmmo set it to that ceiling.
    /// </summary>
    public int BulletsMax;
    /// <summary>
    /// Loaded count; FullAmmo and the per-level methods reset it to BulletsInClip, or to 1 for the
    /// AWP.
    /// </summary>
    public int BulletsNow;
	/// <summary>
	/// Ceiling for BulletsMax and the base that AddKlip takes its percentage of.
	/// </summary>
	public int BulletsMaxDefault;
	public float Pause;
	public int Damage;

	/// <summary>
	/// Shared weapon table built once when the type initializes; only Knife and Glock start
	/// unlocked, which StartActivated records. Frag_Grenade has no case in DefaultStats or
	/// UpgradeByName, so its Cost, Damage and clip size keep these table values.
	/// </summary>
	public static GunDefinition[] AllGuns = new GunDefinition[] {
	new GunDefinition() {Name="Knife",Cost=14,Activate=true,Type=10,BulletsInClip=1,BulletsMax=1,BulletsNow=1,BulletsMaxDefault=1,Pause=.3f,Damage=10}, 
	new GunDefinition() {Name="Glock",Cost=15,Activate=true,Type=1,BulletsInClip=12,BulletsMax=12,BulletsNow=12,BulletsMaxDefault=12,Pause=.3f,Damage=10}, 
	new GunDefinition() {Name="Blockalibur", Cost=14,Type=10,BulletsInClip=1,BulletsMax=1,BulletsNow=1,BulletsMaxDefault=1,Pause=.3f,Damage=40}, 
	new GunDefinition() {Name="AK47",Cost=39,Type=3,BulletsInClip=30,BulletsMax=30,BulletsNow=30,BulletsMaxDefault=30,Pause=.1f,Damage=20}, 
	new GunDefinition() {Name="M5",Cost=29,Type=3,BulletsInClip=25,BulletsMax=25,BulletsNow=25,BulletsMaxDefault=25,Pause=.1f,Damage=13}, 
	new GunDefinition() {Name="Desert Eagle", Cost=20,Type=1,BulletsInClip=7,BulletsMax=7,BulletsNow=7,BulletsMaxDefault=7, Pause=.9f,Damage=25}, 
	new GunDefinition() {Name="Frag_Grenade",Cost=9,Type=6,BulletsInClip=3,BulletsNow=3,BulletsMaxDefault=3,Pause=.3f,Damage=40}, 
	new GunDefinition() {Name="Machine Gun",Cost=99,Type=7,BulletsInClip=50,BulletsMax=50,BulletsNow=50,BulletsMaxDefault=50,Pause=.1f,Damage=8}, 
	new GunDefinition() {Name="M4",Cost=39,Type=3,BulletsInClip=30,BulletsMax=30,BulletsNow=30,BulletsMaxDefault=30,Pause=.1f,Damage=18}, 
	new GunDefinition() {Name="Shotgun",Cost=35,Type=2,BulletsMax=6,BulletsInClip=6,BulletsNow=6,BulletsMaxDefault=6,Pause=.7f,Damage=6}, 
	new GunDefinition() {Name="AWP",Cost=79,Type=4,BulletsInClip=1,BulletsMax=10,BulletsNow=1,BulletsMaxDefault=10,Pause=.9f,Damage=110}, 
};

	/// <summary>
	/// Linear search returning the first entry whose Name equals the argument, or null when none
	/// does; a caller that dereferences the result needs a name from the table.
	/// </summary>
	internal static GunDefinition FindByName(string Name)
	{
		return AllGuns.FirstOrDefault(g=>g.Name == Name);
    }

    /// <summary>
    /// Unlocks the named weapon; a name not in the table is ignored without error, and unlocking an
    /// already unlocked weapon changes nothing.
    /// </summary>
    internal static void ActivateByName(string Name)
    {
        var gun = AllGuns.FirstOrDefault(g => g.Name == Name);
        if (gun != null)
        {
            gun.Activate = true;
        }
    }

    /// <summary>
    /// Refills unlocked weapons only and leaves Type 10 entries untouched. Example: an unlocked
    /// level-0 Glock (BulletsInClip 12, BulletsMaxDefault 12) holding 3 loaded and 0 in reserve
    /// ends with 12 loaded and 12 in reserve.
    /// </summary>
    internal static void FullAmmo()
    {
        var guns = AllGuns.Where(g => g.Activate == true).ToArray();
        for (int i = 0; i < guns.Length; i++)
        {
            if (guns[i].Type != 10)
            {
                // Type 4 gets one loaded round instead of a full clip while its reserve still
                // refills; e.g. the level-0 AWP ends with 1 loaded and 10 in reserve.
                if (guns[i].Type != 4) //snaiperska puska
                {
                    guns[i].BulletsNow = guns[i].BulletsInClip;
                    guns[i].BulletsMax = guns[i].BulletsMaxDefault;
                }
                else
                {
                    guns[i].BulletsNow = 1;
                    guns[i].BulletsMax = guns[i].BulletsMaxDefault;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes Cost, Damage and clip size for every named weapon from its current GunLevel, then
    /// refills its ammo to match, whether or not it is unlocked. Names with no case, such as
    /// Frag_Grenade, are skipped; a GunLevel outside 0 to 2 leaves the stats unchanged but still
    /// refills ammo from the current clip size.
    /// </summary>
    public static void DefaultStats()
    {
        foreach (GunDefinition item in GunDefinition.AllGuns)
        {
            switch (item.Name)
            {
                case "Knife":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 7;
                            item.Damage = 10;
                            item.BulletsInClip = 1;
                            break;
                        case 1:
                            item.Cost = 7;
                            item.Damage = 15;
                            item.BulletsInClip = 1;
                            break;
                        // Level 2 sets no Cost, so it keeps its previous value.
                        case 2:
                            item.Damage = 20;
                            item.BulletsInClip = 1;
                            break;
                    }
                   
                    // The chained assignment runs right to left, so all three counts end equal to
                    // the clip size just chosen; e.g. AK47 at level 2 gets 40 loaded, 40 in
                    // reserve and a ceiling of 40.
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "Blockalibur":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 14;
                            item.Damage = 40;
                            item.BulletsInClip = 1;
                            break;
                        case 1:
                            item.Cost = 10;
                            item.Damage = 45;
                            item.BulletsInClip = 1;
                            break;
                        case 2:
                            item.Cost = 6;
                            item.Damage = 50;
                            item.BulletsInClip = 1;
                            break;
                    }
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "AK47":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 39;
                            item.Damage = 20;
                            item.BulletsInClip = 30;
                            break;
                        case 1:
                            item.Cost = 24;
                            item.Damage = 25;
                            item.BulletsInClip = 35;
                            break;
                        case 2:
                            item.Cost = 19;
                            item.Damage = 30;
                            item.BulletsInClip = 40;
                            break;
                    }
                    
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "M5":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 29;
                            item.Damage = 13;
                            item.BulletsInClip = 25;
                            break;
                        case 1:
                            item.Cost = 19;
                            item.Damage = 15;
                            item.BulletsInClip = 30;
                            break;
                        case 2:
                            item.Cost = 14;
                            item.Damage = 20;
                            item.BulletsInClip = 35;
                            break;
                    }
                   
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "Desert Eagle":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 20;
                            item.Damage = 25;
                            item.BulletsInClip = 7;
                            break;
                        case 1:
                            item.Cost = 14;
                            item.Damage = 30;
                            item.BulletsInClip = 8;
                            break;
                        case 2:
                            item.Cost = 9;
                            item.Damage = 35;
                            item.BulletsInClip = 10;
                            break;
                    }
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "Glock":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 15;
                            item.Damage = 10;
                            item.BulletsInClip = 12;
                            break;
                        case 1:
                            item.Cost = 8;
                            item.Damage = 14;
                            item.BulletsInClip = 15;
                            break;
                        case 2:
                            item.Cost = 6;
                            item.Damage = 18;
                            item.BulletsInClip = 20;
                            break;
                    }
                  
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "Machine Gun":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 99;
                            item.Damage = 8;
                            item.BulletsInClip = 50;
                            break;
                        case 1:
                            item.Cost = 49;
                            item.Damage = 12;
                            item.BulletsInClip = 70;
                            break;
                        case 2:
                            item.Cost = 39;
                            item.Damage = 20;
                            item.BulletsInClip = 100;
                            break;
                    }
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "M4":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 39;
                            item.Damage = 18;
                            item.BulletsInClip = 30;
                            break;
                        case 1:
                            item.Cost = 24;
                            item.Damage = 23;
                            item.BulletsInClip = 35;
                            break;
                        case 2:
                            item.Cost = 19;
                            item.Damage = 28;
                            item.BulletsInClip = 40;
                            break;
                    }
                    
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "Shotgun":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 35;
                            item.Damage = 6;
                            item.BulletsInClip = 6;
                            break;
                        case 1:
                            item.Cost = 19;
                            item.Damage = 7;
                            item.BulletsInClip = 8;
                            break;
                        case 2:
                            item.Cost = 9;
                            item.Damage = 7;
                            item.BulletsInClip = 10;
                            break;
                    }
                  
                    item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                    break;
                case "AWP":
                    switch (item.GunLevel)
                    {
                        case 0:
                            item.Cost = 79;
                            item.Damage = 110;
                            item.BulletsInClip = 10;
                            break;
                        case 1:
                            item.Cost = 49;
                            item.Damage = 110;
                            item.BulletsInClip = 12;
                            break;
                        // Level 2 sets no Damage, so it keeps its previous value.
                        case 2:
                            item.Cost = 29;
                            item.BulletsInClip = 15;
                            break;
                    }
                    // The AWP is the one weapon here whose loaded rounds stay at 1 while its
                    // reserve and ceiling take the clip size, matching the Type 4 rule in
                    // FullAmmo; e.g. level 1 gives 1 loaded and 12 in reserve.
                    item.BulletsNow = 1;
                    item.BulletsMaxDefault = item.BulletsMax = item.BulletsInClip;
                    break;
            }
        }
    }

    /// <summary>
    /// Restores every reserve to its ceiling, unlocked or not, skipping Type 10; unlike FullAmmo it
    /// leaves the loaded count alone.
    /// </summary>
    public static void AddKlipToAll()
    {
        foreach (GunDefinition item in GunDefinition.AllGuns)
        {
            if (item.Type != 10)
            {
                item.BulletsMax = item.BulletsMaxDefault;
            }
        }
    }

    /// <summary>
    /// Adds a share of BulletsMaxDefault to the named weapon's reserve: value 2 to 6 means 20% to
    /// 60%, and any other value means 20%. GunName must name a table entry, since gun is read
    /// straight after FindByName.
    /// </summary>
    public static void AddKlip(string GunName, int value)
    {
        GunDefinition gun = FindByName(GunName);
  
        int amount = 0;
        switch (value)
        {
            case 2:
                // The product is divided as ints before FloorToInt sees it, so the share is
                // truncated; e.g. Glock 12 * 20 / 100 = 2, and a ceiling of 1 gives 0.
                amount = Mathf.FloorToInt(gun.BulletsMaxDefault * 20 / 100);
                break;
            case 3:
                amount = Mathf.FloorToInt( gun.BulletsMaxDefault * 30 / 100);
                break;
            case 4:
                amount = Mathf.FloorToInt( gun.BulletsMaxDefault * 40 / 100);
                break;
            case 5:
                amount = Mathf.FloorToInt(gun.BulletsMaxDefault * 50 / 100);
                break;
            case 6:
                amount = Mathf.FloorToInt(gun.BulletsMaxDefault * 60 / 100);
                break;
            default:
                amount = Mathf.FloorToInt(gun.BulletsMaxDefault * 20 / 100);
                break;
        }
        // Type 10 weapons never gain reserve.
        if (gun.Type != 10)
        {
            // A reserve already at or above its ceiling gets nothing; below it, the amount is
            // added and then capped. Example: M4 ceiling 30, reserve 25, value 5: amount 15, 25 +
            // 15 = 40, capped to 30.
            if (gun.BulletsMax < gun.BulletsMaxDefault)
            {
                gun.BulletsMax += amount;
            }
            if (gun.BulletsMax > gun.BulletsMaxDefault)
            {
                gun.BulletsMax = gun.BulletsMaxDefault;
            }
        }
      
    }

    /// <summary>
    /// Names unlocked in the table, captured when the type initializes and so before any method can
    /// change Activate. Static initializers run in textual order, so this field must stay below
    /// AllGuns or it would read a null array.
    /// </summary>
    private static readonly string[] StartActivated = AllGuns.Where(g => g.Activate).Select(g => g.Name).ToArray();

    /// <summary>
    /// Every weapon back to level 0 with its default stats, unlocked only if the table starts it
    /// unlocked.
    /// </summary>
    public static void ResetAllStates()
    {
        foreach (GunDefinition item in AllGuns)
        {
            item.GunLevel = 0;
            item.Activate = StartActivated.Contains(item.Name);
        }
        // Must follow the loop: DefaultStats chooses values by GunLevel, which is now 0 for every
        // entry.
        DefaultStats();
    }

    /// <summary>
    /// Unlocked entries sorted by Name in a new list; the entries themselves are the shared ones,
    /// so edits to them change AllGuns.
    /// </summary>
    internal static List<GunDefinition> AllActivateGuns()
    {
        return GunDefinition.AllGuns.Where(g=>g.Activate==true).OrderBy(g=>g.Name).ToList();
    }

    /// <summary>
    /// Names of unlocked entries in table order, not sorted, so index i here need not match index i
    /// of AllActivateGuns; at start this gives Knife, Glock, while AllActivateGuns gives Glock,
    /// Knife.
    /// </summary>
    internal static List<string> AllActivateGunsName()
    {
        return GunDefinition.AllGuns.Where(g => g.Activate).Select(n => n.Name).ToList();
    }

    /// <summary>
    /// Sets one weapon's stats for gunLevel and refills its ammo. Only levels 1 and 2 store
    /// GunLevel, so level 0 leaves the stored level as it is. A name with no case does nothing, so
    /// the null that FindByName returns for it is never used. A gunLevel outside 0 to 2 changes no
    /// stats but still refills ammo from the current clip size.
    /// </summary>
    internal static void UpgradeByName(string name, int gunLevel)
    {
        GunDefinition item = GunDefinition.FindByName(name);
        // At levels 0 and 1 the Cost set here equals the Cost DefaultStats gives the next level,
        // except for Knife level 1; e.g. AK47 gets 24 at level 0, DefaultStats' level-1 AK47 cost.
        // Level 2 sets no Cost for any weapon, so the previous Cost stays.
        switch (name)
        {
            case "Knife":
                if (gunLevel == 0)
                {
                    item.Cost = 7;
                    item.Damage = 10;
                    item.BulletsInClip = 1;
                }
                else if (gunLevel == 1)
                {
                    item.Cost = 5;
                    item.GunLevel = gunLevel;
                    item.Damage = 15;
                    item.BulletsInClip = 1;
                }
                else if (gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 20;
                    item.BulletsInClip = 1;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "Blockalibur":
                if (gunLevel == 0)
                {
                    item.Cost = 10;
                    item.Damage = 40;
                    item.BulletsInClip = 1;
                }
                else if (gunLevel == 1)
                {
                    item.Cost = 6;
                    item.GunLevel = gunLevel;
                    item.Damage = 45;
                    item.BulletsInClip = 1;
                }
                else if (gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 50;
                    item.BulletsInClip = 1;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "AK47":
                if (gunLevel == 0)
                {
                    item.Cost = 24;
                    item.BulletsInClip = 30;
                    item.Damage = 20;
                }
                else if (gunLevel == 1)
                {
                    item.Cost = 19;
                    item.GunLevel = gunLevel;
                    item.Damage = 25;
                    item.BulletsInClip = 35;
                }
                else if (gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 30;
                    item.BulletsInClip = 40;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "M5":
                if (gunLevel == 0)
                {
                    item.Cost = 19;
                    item.Damage = 13;
                    item.BulletsInClip = 25;
                }
                else if (gunLevel == 1)
                {
                    item.Cost = 14;
                    item.GunLevel = gunLevel;
                    item.Damage = 15;
                    item.BulletsInClip = 30;
                }
                else if (gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 20;
                    item.BulletsInClip = 35;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "Desert Eagle":
                if (gunLevel == 0)
                {
                    item.Cost = 14;
                    item.Damage = 25;
                    item.BulletsInClip = 7;
                }
                else if(gunLevel == 1)
                {
                    item.Cost = 9;
                    item.GunLevel = gunLevel;
                    item.Damage = 30;
                    item.BulletsInClip = 8;
                }
                else if(gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 35;
                    item.BulletsInClip = 10;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "Glock":
                if (gunLevel == 0)
                {
                    item.Cost = 8;
                    item.Damage = 10;
                    item.BulletsInClip = 12;
                 }
                else  if (gunLevel == 1)
                {
                    item.Cost = 6;
                    item.GunLevel = gunLevel;
                    item.Damage = 14;
                    item.BulletsInClip = 15;
                }
                else  if (gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 18;
                    item.BulletsInClip = 20;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "Machine Gun":
                if (gunLevel == 0)
                {
                    item.Cost = 49;
                    item.Damage = 8;
                    item.BulletsInClip = 50;
                }
                else if(gunLevel == 1)
                {
                    item.Cost = 39;
                    item.GunLevel = gunLevel;
                    item.Damage = 12;
                    item.BulletsInClip = 70;
                }
                else if(gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 20;
                    item.BulletsInClip = 100;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "M4":
                if (gunLevel == 0)
                {
                    item.Cost = 24;
                    item.Damage = 18;
                    item.BulletsInClip = 30;
                }
                else if(gunLevel == 1)
                {
                    item.Cost = 19;
                    item.GunLevel = gunLevel;
                    item.Damage = 23;
                    item.BulletsInClip = 35;
                }
                else if(gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 28;
                    item.BulletsInClip = 40;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            // Shotgun and AWP are the only weapons whose Pause this method changes; DefaultStats
            // does not set Pause.
            case "Shotgun":
                if (gunLevel == 0)
                {
                    item.Cost = 19;
                    item.Damage = 6;
                    item.BulletsInClip = 6;
                    item.Pause = .7f;
                }
                else if(gunLevel == 1)
                {
                    item.Cost = 9;
                    item.GunLevel = gunLevel;
                    item.Damage = 7;
                    item.BulletsInClip = 9;
                    item.Pause = .6f;
                }
                else if(gunLevel == 2)
                {
                    item.GunLevel = gunLevel;
                    item.Damage = 7;
                    item.BulletsInClip = 12;
                    item.Pause = .5f;
                }

                item.BulletsMaxDefault = item.BulletsNow = item.BulletsMax = item.BulletsInClip;
                break;
            case "AWP":
                if (gunLevel == 0)
                {
                    item.Cost = 49;
                    item.Damage = 110;
                    item.BulletsInClip = 10;
                    item.Pause = .9f;
                }
                else if(gunLevel == 1)
                {
                    item.Cost = 29;
                    item.GunLevel = gunLevel;
                    item.Damage = 110;
                    item.BulletsInClip = 12;
                    item.Pause = .7f;
                }
                else if(gunLevel == 2)
                {
                    // Level 2 sets neither Cost nor Damage, so both keep their previous values.
                    item.GunLevel = gunLevel;
                    item.BulletsInClip = 15;
                    item.Pause = .5f;
                }
                // As in DefaultStats, the AWP keeps one loaded round while its reserve and ceiling
                // take the clip size; e.g. level 2 gives 1 loaded and 15 in reserve.
                item.BulletsNow = 1;
                item.BulletsMaxDefault = item.BulletsMax = item.BulletsInClip;
                break;
        }
    }
}
