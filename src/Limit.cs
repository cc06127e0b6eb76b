using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The role's caps, worked out from roleInfo, the team level and the VIP table. VIP columns add
/// to a base only when vip is above 0, as DialogEnergy does for energyCount.
/// </summary>
public static class Limit
{
    /// <summary>
    /// Shown when the bag or the substitutes are full (also for the server's
    /// TEAM_PACKAGE_FULL and TEAM_IDLE_PLAYERS_FULL).
    /// </summary>
    public static string FullMessage
    {
        get { return "背包或替补球员已满，请整理后再试！"; }
    }

    /// <summary>
    /// Players can not be raised above the team level.
    /// </summary>
    public static int levelMax
    {
        get { return PlayerData.roleInfo.level; }
    }

    /// <summary>
    /// Energy cap at the current team level.
    /// </summary>
    public static int energy
    {
        get { return GetEnergy(PlayerData.roleInfo.level); }
    }

    /// <summary>
    /// Energy cap of a team level: level + 19, as RoleInfoResp.energyMax.
    /// </summary>
    public static int GetEnergy(int level)
    {
        return level + 19;
    }

    /// <summary>
    /// Bag size, as the server sends it in the role (bagLimit).
    /// </summary>
    public static int bagMax
    {
        get { return PlayerData.roleInfo.bagLimit; }
    }

    /// <summary>
    /// Substitute cap: the level's cap plus the VIP "player" column.
    /// </summary>
    public static int bagPerson
    {
        get { return GetBagPerson(PlayerData.roleInfo.level) + Vip(v => v.player); }
    }

    /// <summary>
    /// Substitute cap of a team level: 10, one more every 5 levels.
    /// </summary>
    public static int GetBagPerson(int level)
    {
        return 10 + level / 5;
    }

    /// <summary>
    /// Ladder challenges: 5 plus the VIP "rank" column.
    /// </summary>
    public static int rankMax
    {
        get { return 5 + Vip(v => v.rank); }
    }

    /// <summary>
    /// Friends: 20 plus the VIP "friend" column.
    /// </summary>
    public static int friends
    {
        get { return 20 + Vip(v => v.friend); }
    }

    /// <summary>
    /// Daily star-alliance lineup changes: 3 plus the VIP "starcraft" column.
    /// </summary>
    public static int startCraftChangePlayer
    {
        get { return 3 + Vip(v => v.starcraft); }
    }

    /// <summary>
    /// Full when the bag holds bagMax entries (items, equips and player cards, counted as
    /// BagView counts them) or the substitutes reach bagPerson.
    /// </summary>
    public static bool BagFull()
    {
        RoleInfoResp role = PlayerData.roleInfo;
        int bag = (role.items != null ? role.items.Count : 0) + (role.equips != null ? role.equips.Count : 0) + (role.playerCards != null ? role.playerCards.Count : 0);
        return bag >= bagMax || Substitutes().Count >= bagPerson;
    }

    /// <summary>
    /// A substitute of this tid may be sold while the other substitutes (not the role, not
    /// leased) still hold at least as many different tids as there are leased players, the
    /// rule UpgradeLevel.isAlternate uses for level-up material.
    /// </summary>
    public static bool isSellPlayer(int tid)
    {
        List<Players> rest = Substitutes().Where(n => n.id != PlayerData.roleInfo.rid && n.leaseNum == null).ToList();
        Players sold = rest.FirstOrDefault(n => n.tid == tid);
        if (sold != null)
        {
            rest.Remove(sold);
        }
        int leased = PlayerData.leaseResp.players.Count(n => n.lease);
        return rest.Select(n => n.tid).Distinct().Count() >= leased;
    }

    /// <summary>
    /// Name of a leased player in lineup "11" with fewer than 5 matches left, else empty.
    /// </summary>
    public static string isRegistCup
    {
        get
        {
            foreach (Players p in PlayerData.playersFormation["11"].players.Values)
            {
                Players lease = PlayerData.leaseResp.players.FirstOrDefault(n => n.lease && n.id == p.id);
                if (lease != null && lease.leaseNum < 5)
                {
                    return p.name;
                }
            }
            return string.Empty;
        }
    }

    /// <summary>
    /// Players not in lineup "11".
    /// </summary>
    static List<Players> Substitutes()
    {
        HashSet<string> lineup = new HashSet<string>(PlayerData.playersFormation["11"].players.Values.Select(n => n.id));
        return PlayerData.roleInfo.players.Where(n => !lineup.Contains(n.id)).ToList();
    }

    /// <summary>
    /// A column of the VIP row of the role's vip level, 0 without VIP.
    /// </summary>
    static int Vip(System.Func<VipConf, string> column)
    {
        if (PlayerData.roleInfo.vip <= 0)
        {
            return 0;
        }
        return int.Parse(column(PlayerData.dataConfig.Vip[PlayerData.roleInfo.vip.ToString()]));
    }
}
