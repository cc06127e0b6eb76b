/*
 * Checks the string helpers and the role's caps by writing PlayerData's statics directly and
 * reading what Limit answers. Role rebuilds the role, lineup "11" and an empty lease list before
 * each case, so each check sees only the role just built.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The string helpers and the role's caps that the screens rest on.</summary>
public class RulesTests
{
    [Fact]
    public void SplitDropsEmptyEntriesOnAWholeSeparator()
    {
        // The trailing separator's empty entry is dropped, and a multi-character separator splits
        // as a whole: "CT_btn3" leaves "3".
        Assert.Equal(new[] { "1", "12" }, ExtString.Split("1;12;", ";"));
        Assert.Empty(ExtString.Split("", ";"));
        Assert.Equal(new[] { "3" }, ExtString.Split("CT_btn3", "CT_btn"));
    }

    [Fact]
    public void EncryptGivesTheWholeMd5Digest()
    {
        // The well-known MD5 of "abc", as all 32 lowercase hex digits.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", Tools.Encrypt("abc"));
    }

    static Players Player(string id, int tid) => new Players { id = id, tid = tid, name = "P" + id };

    /// <summary>
    /// The role holds player "me" plus the given substitutes (tids from 100) and empty items; VIP
    /// level 1 takes its caps from the entry set here.
    /// </summary>
    static void Role(int level, int vip, int bagLimit, int items, int substitutes)
    {
        PlayerData.dataConfig.Vip["1"] = new VipConf { tid = "1", player = "2", rank = "3", friend = "5", starcraft = "1" };
        var lineup = new UseTeam();
        lineup.players["FW"] = Player("me", 1);
        PlayerData.playersFormation["11"] = lineup;
        PlayerData.leaseResp = new LeaseResp();
        PlayerData.roleInfo = new RoleInfoResp
        {
            rid = "me", level = level, vip = vip, bagLimit = bagLimit,
            items = Enumerable.Range(0, items).Select(i => new Item()).ToList(),
            equips = new List<Equip>(), playerCards = new List<CardPlayer>(),
            players = new[] { Player("me", 1) }.Concat(Enumerable.Range(0, substitutes).Select(i => Player("s" + i, 100 + i))).ToList(),
        };
    }

    [Fact]
    public void BagIsFullAtTheBagOrTheBenchLimit()
    {
        // 1 + 11 = 12 players and 4 of 5 items: neither limit is reached.
        Role(level: 10, vip: 0, bagLimit: 5, items: 4, substitutes: 11);
        Assert.False(Limit.BagFull());
        Role(level: 10, vip: 0, bagLimit: 5, items: 5, substitutes: 0);
        Assert.True(Limit.BagFull());
        Role(level: 10, vip: 0, bagLimit: 5, items: 0, substitutes: 12);
        Assert.True(Limit.BagFull());
        // The same 13 players that fill the bench at VIP 0 fit at VIP 1.
        Role(level: 10, vip: 1, bagLimit: 5, items: 0, substitutes: 12);
        Assert.False(Limit.BagFull());
    }

    [Fact]
    public void LimitsGrowWithLevelAndVip()
    {
        Role(level: 10, vip: 0, bagLimit: 5, items: 0, substitutes: 0);
        Assert.Equal(29, Limit.energy);
        Assert.Equal(12, Limit.bagPerson);
        Assert.Equal(5, Limit.rankMax);
        // Between levels 11 and 12 the energy cap rises by 1.
        Assert.Equal(1, Limit.GetEnergy(12) - Limit.GetEnergy(11));
        Role(level: 15, vip: 1, bagLimit: 5, items: 0, substitutes: 0);
        Assert.Equal(15, Limit.levelMax);
        Assert.Equal(15, Limit.bagPerson);
        Assert.Equal(8, Limit.rankMax);
        Assert.Equal(25, Limit.friends);
    }

    [Fact]
    public void LeasedPlayersLimitSellingAndCupEntry()
    {
        Role(level: 10, vip: 0, bagLimit: 5, items: 0, substitutes: 1);
        Assert.True(Limit.isSellPlayer(100));
        // The leased player shares id "me" with the lineup's player "Pme"; with leaseNum 4 cup
        // entry names him, and at 5 it gives an empty string.
        var leased = new Players { id = "me", tid = 1, name = "Hired", lease = true, leaseNum = 4 };
        PlayerData.leaseResp.players.Add(leased);
        Assert.False(Limit.isSellPlayer(100));
        Assert.Equal("Pme", Limit.isRegistCup);
        leased.leaseNum = 5;
        Assert.Equal(string.Empty, Limit.isRegistCup);
    }
}
