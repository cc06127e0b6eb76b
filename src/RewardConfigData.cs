/*
 * Turns one RewardConf into a flat list of RewardData for display. The constructor stores the
 * config and runs init, which clears _arrRD and then fills it in two passes. Resolve expands the
 * three ";"-separated id lists for items, equipment and players, using a lookup delegate per id.
 * After that, the money, exp, rmb, star and energy fields each add one fixed entry when they are
 * non-empty.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

/// <summary>
/// 这是一个奖励的实体类
/// </summary>
public class RewardConfigData {
    public RewardConf _rc;
    public RewardConfigData(RewardConf rc) {
        _rc = rc;
        init();
    }
    public List<RewardData> _arrRD = new List<RewardData>();
    private void init() {
        // The list is cleared first, so calling init again does not duplicate entries.
        _arrRD.Clear();
        Resolve(_rc.itemId, _rc.count, (cid) => {
            ItemConf it = PlayerData.dataConfig.Items[cid];
            return new RewardData(it.resID, it.name, _rc.count, (int)GameMacro.TyDefine.Reward_Item);
        });
        // The equipment counts are taken from _rc.eId.
        Resolve(_rc.equip, _rc.eId, (cid)=>{
            EquipConf equip =PlayerData.dataConfig.Equips[cid];
            return new RewardData(equip.resID, equip.name, _rc.eId, (int)GameMacro.TyDefine.Reward_Item);
        });
        Resolve(_rc.starId, _rc.starCount, (cid)=>{
            PlayerConf config = PlayerData.dataConfig.Players[cid];
            return new RewardData(Tools.CopyData<Players,PlayerConf>(new Players(),config));
        });

        if (_rc.money != string.Empty)
            _arrRD.Add(new RewardData("1001", "金钱", _rc.money + string.Empty,(int)GameMacro.TyDefine.Reward_Item));
        if (_rc.exp != string.Empty)
            _arrRD.Add(new RewardData("1002", "经验", _rc.exp + string.Empty,(int)GameMacro.TyDefine.Reward_Item));
        if (_rc.rmb != string.Empty)
            _arrRD.Add(new RewardData("1003", "钻石", _rc.rmb + string.Empty, (int)GameMacro.TyDefine.Reward_Item));
        // This adds one summary entry carrying starCount, in addition to the per-player entries
        // that Resolve already added.
        if (_rc.starId != string.Empty)
            _arrRD.Add(new RewardData("球员", "球员", _rc.starCount + string.Empty, (int)GameMacro.TyDefine.Reward_Item));
        if (_rc.energy != string.Empty)
            _arrRD.Add(new RewardData("体力道具", "能量", _rc.energy + string.Empty, (int)GameMacro.TyDefine.Reward_Item));
    }
    /// <summary>
    /// 0 rc.itemId,1,rc.count,2:id=>RewardData
    /// </summary>
    private void Resolve(string ids,string cData,Func<string,RewardData> def)
    {        
        // Ids and counts are paired by position, so cData needs at least as many entries as ids.
        string[] arrId = ids.Split(";");
        string[] arrData = cData.Split(";");
        for (int i = 0; i < arrId.Length; i++)
        {
            // Empty ids are skipped but keep their position. For example, ids "5;;7" with counts
            // "2;0;3" give two entries, with counts "2" and "3".
            if (arrId[i] != string.Empty)
            {
                if (null == def)
                {
                    // A null def stops the method before anything is added for this list.
                    return;
                }
                RewardData rd=def(arrId[i]);
                // This replaces whatever count the delegate set with the matching entry from the
                // count list.
                rd.count = arrData[i];
                _arrRD.Add(rd);
            }
        }
    }
}	
