/*
 * Resolves one player's part in a match fragment. FightPlayers holds the player's AI step lists,
 * both UseTeam objects and the controller fC. Its contest methods (headOff, tackle, save) first
 * bump the fragment's triggerNum. They then either follow the scripted auto-battle outcome or roll
 * Random.value against the attacker's success chance from getE. getE mixes attributes read by
 * reflection, tactic points from getTL, formation scaling, equipment bonuses from getEquipPre, and
 * buff percentages from the extraRate helpers. Results shift morale, power and per-player
 * statistics on both teams, and the remaining classes are data holders plus a lazily cached
 * localized text table.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;



/// <summary>
/// 战斗人员信息
/// </summary>
public class FightPlayers
{
    /// <summary>
    /// Outer index is a step and inner list holds that step's AI entries; getProcessAI reads one
    /// step while getAI flattens all of them in step order.
    /// </summary>
    public List<List<AIData>> ais;
    public Players players;
    //坐标
    public string position;
    /// <summary>
    /// Grid coordinates; GetInitV scales them into scene units.
    /// </summary>
    public Vector3Double initV = new Vector3Double();
    public UseTeam myTeam;
    public UseTeam rivalTeam;
    /// <summary>
    /// Next step read by getProcessAI when no index is passed; it keeps increasing past ais.Count,
    /// after which empty lists come back.
    /// </summary>
    public int curPos;

    /// <summary>
    /// Read in save when a shot beats the keeper: if set, the entry before the shooter in
    /// playersProcess is credited with the assist.
    /// </summary>
    public bool isAssist;

    public FightCtor fC;

    /// <summary>
    /// Spread constant shared by both unequal-ability formulas in getE.
    /// </summary>
    float P = 0.38f;
    /// <summary>
    /// 获得此人所有ai
    /// </summary>
    /// <returns>The a.</returns>
    public List<AIData> getAI()
    {
        List<AIData> l = new List<AIData>();
        foreach (List<AIData> ld in this.ais)
        {
            // Each pass builds a new list with the next step appended, so the result keeps step
            // order.
            l = l.Concat(ld).ToList<AIData>();
        }
        return l;
    }
    /// <summary>
    /// 是否有穿插跑位
    /// </summary>
    /// <returns><c>true</c>, if through ai was ised, <c>false</c> otherwise.</returns>
    public bool isThroughAi()
    {
        bool isT1 = false;
        List<AIData> l = new List<AIData>();
        foreach (List<AIData> ld in this.ais)
        {
            l = l.Concat(ld).ToList<AIData>();
        }
        // Substring test, so any AI code containing "T1" anywhere counts; tackle calls this on the
        // attacker.
        IEnumerable<AIData> withT1 = from n in l where n.ai.IndexOf("T1")!=-1 select n;
        if (withT1.Any())
        {
            isT1 = true;
        }
        return isT1;
    }
    /// <summary>
    /// 是否有扑救跑位
    /// </summary>
    /// <returns><c>true</c>, if through ai was ised, <c>false</c> otherwise.</returns>
    public bool isSaveAi()
    {
        bool isK = false;
        List<AIData> l = new List<AIData>();
        foreach (List<AIData> ld in this.ais)
        {
            l = l.Concat(ld).ToList<AIData>();
        }
        // Same substring test with two codes; save calls it on the keeper itself, and a false
        // result makes the save fail.
        IEnumerable<AIData> withT1 = from n in l where n.ai.IndexOf("K1") != -1 || n.ai.IndexOf("K5") != -1 select n;
        if (withT1.Any())
        {
            isK = true;
        }
        return isK;
    }
    /// <summary>
    /// 获取当前的AI并扣除体力
    /// </summary>
    /// <returns>The process A.</returns>
    /// <param name="n">N.</param>
    public List<AIData> getProcessAI(int n=-1)
    {


        // An explicit n reads that step without moving curPos; the default reads curPos and then
        // advances it.
        int c;
        if (n != -1)
        {
            c = n;

        }
        else
        {
            c = curPos;
            
            curPos++;
        }
        List<AIData> l = new List<AIData>();
        // An out-of-range step gives an empty list, so nothing is deducted below.
        if (c < ais.Count) 
        {

            // The stored inner list is returned by reference, so callers that change it change
            // ais.
            l = ais[c];
        }
        // Energy is charged only in manual play and only while the team is not flagged isNoEnergy.
        if (!fC.autoFlag)
        {
            if (!myTeam.isNoEnergy)
            {

                // Deducts from the team dictionary entry whose id matches this player; First
                // throws if no entry matches.
                IEnumerable<KeyValuePair<string, Players>> a = from p in myTeam.players where p.Value.id == players.id select p;
                Players p2 = a.First().Value;
                for (int i = 0; i < l.Count; i++)
                {
                    // One deduction per AI in the step, each being that AI's minusStrength config
                    // value parsed as an int.
                    p2.energy -= int.Parse(PlayerData.dataConfig.AILib[l[i].ai].minusStrength);
                }
            }
        }

        return l;
    }
    /// <summary>
    /// 额外的能力加成或减成
    /// </summary>
    /// <param name="prop">Property.</param>
    /// <param name="fp">Fp.</param>
    int extraRate(string prop,FightPlayers fp)
    {
        // Sums percentage offsets from the rival team's buffs and fp's own buffs. Each config
        // field is read by name as text such as "1.2f", the f is stripped and the value converted
        // to whole percent: 1.2 gives round(120)-100 = 20, and 0.9 gives -10.
        int ex = 0;
        foreach (Buff b in rivalTeam.buffs)
        {
            BufferConf bc = PlayerData.dataConfig.Buffer[b.tid.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;

        }
        foreach (Buff b in fp.players.buffs)
        {
            BufferConf bc = PlayerData.dataConfig.Buffer[b.tid.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;
        }
        return ex;
    }
    /// <summary>
    /// 额外的能力加成或减成
    /// </summary>
    /// <param name="prop">Property.</param>
    int extraRateMy(string prop)
    {
        // Same conversion as extraRate, but over this side's team buffs and this player's buffs.
        int ex = 0;
        foreach (Buff b in myTeam.buffs)
        {
            BufferConf bc = PlayerData.dataConfig.Buffer[b.tid.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;

        }
        foreach (Buff b in players.buffs)
        {
            BufferConf bc = PlayerData.dataConfig.Buffer[b.tid.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;
        }
        return ex;
    }
    /// <summary>
    /// Same conversion, but the keys come from the int cbuffs lists and are looked up in the
    /// Contact config.
    /// </summary>
    int extraRateC(string prop, FightPlayers fp)
    {
        int ex = 0;
        foreach (int b in rivalTeam.cbuffs)
        {
            ContactConf bc = PlayerData.dataConfig.Contact[b.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;

        }
        foreach (int b in fp.players.cbuffs)
        {
            ContactConf bc = PlayerData.dataConfig.Contact[b.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;
        }
        return ex;

    }
    /// <summary>
    /// Contact-config counterpart of extraRateMy, for this side.
    /// </summary>
    int extraRateMyC(string prop)
    {
        int ex = 0;
        foreach (int b in myTeam.cbuffs)
        {
            ContactConf bc = PlayerData.dataConfig.Contact[b.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;

        }
        foreach (int b in players.cbuffs)
        {
            ContactConf bc = PlayerData.dataConfig.Contact[b.ToString()];
            string rate=bc.GetType().GetField(prop).GetValue(bc).ToString();
            rate = rate.Replace("f", string.Empty);
            ex += (int)Math.Round(float.Parse(rate)*100)-100;
        }
        return ex;
    }
    /// <summary>
    /// 拦截,传中是否成功函数
    /// </summary>
    public bool headOff(PersonAi pA,ref int energy,string type="pass")
    {
        // Counted first so the auto-battle check below sees this contest's number.
        statisticsTrigger();
        // A scripted goal forces the interception to fail.
        if (fC.autoIsGoal)
        {
            myTeam.morale -= 1;//拦截失败，我方士气-1
            myTeam.statisticsPlayers(players.id, "stealsFailNum");
            return false;
        }
        if (fC.autoFlag)
        {

            // In auto play the interception succeeds only on the contest whose count equals
            // triggerNumFail; with triggerNumFail 2, the second contest in the fragment stops the
            // attack and all others fail.
            if (fC.fragmentData[fC.curF].triggerNum == fC.autoBattle.autoFragmentData[fC.curF].triggerNumFail)
            {
                myTeam.morale += 2;
                if (type == "pass")
                {
                    rivalTeam.statisticsPlayers(pA.fp.players.id, "passFailNum");
                    rivalTeam.morale -= 1;

                }
                else
                {
                    rivalTeam.statisticsPlayers(pA.fp.players.id, "shootFailNum");
                    rivalTeam.morale -= 1; ;
                }
                return true;
            }
            else
            {
                myTeam.statisticsPlayers(players.id, "stealsFailNum");
                return false;
            }
        }
        // Attacker buff percentages raise ex and defender steal percentages lower it, and getE
        // adds ex/100 to the attacker's chance.
        int ex= 0;//额外的
        if (type == "pass")
        {
             ex+= extraRate("passRate",pA.fp);//自己的加成
            ex -= extraRateMy("stealsRate");
            ex += extraRateC("passRate", pA.fp);
            ex -= extraRateMyC("stealsRate");
        }
        else
        {
             ex+= extraRate("shootRate",pA.fp);//自己的加成
            ex -= extraRateMy("stealsRate");
            ex += extraRateC("shootRate", pA.fp);
            ex -= extraRateMyC("stealsRate");
        }

        // E is the attacker's success chance. The weight 0.5 lets ability gaps move E only half as
        // far as the 0.9 used by save.
        double E=0;
        if (type=="pass")
        {
            E = getE(pA,ex,"pass","defen","passPre","headOffPre",0.5);//传中成功几率
        }
        else
        {
            E = getE(pA,ex,"shoot","defen","shootPre","headOffPre",0.5);//传中成功几率

        }
        // The defender wins when r > E.
        float r = UnityEngine.Random.value;
        Debug.Log ("几率:"+E+",随机值:"+r+",类型："+type);
        // Odds show for every pass contest, but for shots only when the interception succeeds in a
        // fragment already marked isShoot.
        if (type == "pass" || (r > E && fC.fragmentData [fC.curF].isShoot))
        {
            showPre (pA, E);
        }
        if (r>E)
        {
            Debug.Log("拦截成功");
            myTeam.morale += 2;
            myTeam.power += 5;
            myTeam.statisticsPlayers(players.id, "stealsSucNum");
            if (type == "pass")
            {
                rivalTeam.statisticsPlayers(pA.fp.players.id, "passFailNum");
                rivalTeam.morale += -1;
                rivalTeam.power += 3;

            }
            else
            {

                rivalTeam.statisticsPlayers(pA.fp.players.id, "shootFailNum");
                rivalTeam.morale += -1;
                rivalTeam.power += 3;
            }
            return true;
        }
        else
        {
            Debug.Log("拦截失败");
            myTeam.morale += -1;//拦截失败，我方士气-1
            myTeam.power+=0;
            myTeam.statisticsPlayers(players.id, "stealsFailNum");
            return false;
        }
    }
    /// <summary>
    /// 铲球函数
    /// </summary>
    public bool tackle(PersonAi pA,ref int energy)
    {
        // Same trigger counting and scripted branches as headOff, with larger morale swings when
        // this player is a goalkeeper.
        statisticsTrigger();
        if (fC.autoIsGoal)
        {
            // Position strings containing "GK" take the goalkeeper morale values.
            if (position.IndexOf("GK") != -1)
            {
                myTeam.morale -= 4;
            }
            else
            {
                myTeam.morale -= 1;//铲球失败，我方士气-1
                
            }
            myTeam.statisticsPlayers(players.id, "shovelFailNum");

            rivalTeam.morale += 2;

            rivalTeam.power +=1 ;

            rivalTeam.statisticsPlayers(pA.fp.players.id, "throughSucNum");

            return false;
        }
        if (fC.autoFlag)
        {
            // Scripted tackle result uses the same triggerNumFail match as headOff.
            if (fC.fragmentData[fC.curF].triggerNum == fC.autoBattle.autoFragmentData[fC.curF].triggerNumFail)
            {
                if (position.IndexOf("GK") != -1)
                {
                    myTeam.morale += 5;
                }
                else
                {
                    myTeam.morale += 2;
                    
                }
                rivalTeam.morale -= 1;
                myTeam.statisticsPlayers(players.id, "shovelSucNum");
                rivalTeam.statisticsPlayers(pA.fp.players.id, "throughFailNum");
                return true;
            }
            else
            {
                myTeam.statisticsPlayers(players.id, "shovelFailNum");
                rivalTeam.statisticsPlayers(pA.fp.players.id, "throughSucNum");
                return false;
            }

        }
        int ex= 0;//额外的
       
            // Through-buff percentages raise ex and tackle-buff percentages lower it; ex is still
            // 0 here, so assignment equals adding.
            ex = extraRate("throughRate",pA.fp);//自己的加成
            ex -= extraRateMy("shovelRate");
            ex += extraRateC("throughRate", pA.fp);
            ex -= extraRateMyC("shovelRate");
       

        double E=0;

        // Ability weight 0.7 sits between the interception and save weights.
        E = getE(pA,ex,"through","defen","throughPre","tacklePre",0.7);
       
        float r = UnityEngine.Random.value;

        // With no through AI or no dribble, E becomes 1, r > E cannot hold, and the attacker
        // always gets past.
        if (!pA.fp.isThroughAi() || !pA.GetDribbles())
        {
            E = 1;
        }
        Debug.Log ("几率:" + E + ",随机值:" + r);
        // Odds show unless the fragment is already a shot and the tackle fails.
        if(!fC.fragmentData[fC.curF].isShoot||(r > E && fC.fragmentData[fC.curF].isShoot))
            showPre (pA, E);
        if (r>E)
        {
            Debug.Log("突破失败"); 
            if (position.IndexOf("GK") != -1)
            {
                myTeam.morale += 5;
                myTeam.power += 3;
            }
            else
            {
                myTeam.morale += 2;
                myTeam.power += 5;

            }
            rivalTeam.morale += -1;
            rivalTeam.power += 3;
            myTeam.statisticsPlayers(players.id, "shovelSucNum");
            rivalTeam.statisticsPlayers(pA.fp.players.id, "throughFailNum");
            return true;
        }
        else
        {
            Debug.Log("突破成功");
            if (position.IndexOf("GK") != -1)
            {
                myTeam.morale += -4;
                myTeam.power += 2;
            }
            else
            {
                myTeam.morale += -1;//铲球失败，我方士气-1
                myTeam.power += 0;

            }


            myTeam.statisticsPlayers(players.id, "shovelFailNum");

            rivalTeam.morale += 2;

            rivalTeam.power += 2;
            rivalTeam.statisticsPlayers(pA.fp.players.id, "throughSucNum");
            return false;
        }
    }
    /// <summary>
    /// 扑救函数
    /// </summary>
    public bool save(PersonAi pA,ref int energy)
    {
        // Save has no per-contest scripting: a scripted goal forces failure, and any other
        // auto-play save succeeds.
        statisticsTrigger();
        if (fC.autoIsGoal)
        {
            myTeam.morale -= 4;//扑救失败，我方士气-4
            rivalTeam.morale += 5;//扑救失败，敌方士气+5
            myTeam.statisticsPlayers(players.id, "saveFailNum");
            rivalTeam.statisticsPlayers(pA.fp.players.id, "shootSucNum");
            return false;
        }
        if (fC.autoFlag)
        {
            myTeam.morale += 5;
            
            rivalTeam.morale -= 1;
            myTeam.statisticsPlayers(players.id, "saveSucNum");
            rivalTeam.statisticsPlayers(pA.fp.players.id, "shootFailNum");
            return true;
        }
        int ex= 0;//额外的
       
        ex = extraRate("shootRate",pA.fp);//自己的加成
        ex -= extraRateMy("saveRate");
        ex += extraRateC("shootRate", pA.fp);
        ex -= extraRateMyC("saveRate");
        
        
        double E=0;

        // Weight 0.9 lets ability differences dominate save odds.
        E = getE(pA,ex,"shoot","save","shootPre","savePre",0.9);//扑救成功几率

        float r = UnityEngine.Random.value;

        // A keeper without a save AI cannot win, since E = 1.
        if (!isSaveAi())
        {
            E = 1;
        }
        Debug.Log ("几率:" + E + ",随机值:" + r);
        showPre(pA,E);
        // Marked before the roll, so later headOff and tackle calls in this fragment take their
        // isShoot display branches.
        fC.fragmentData[fC.curF].isShoot = true;
        if (r>E)
        {
            Debug.Log("扑救成功");
            myTeam.morale += 5;
            myTeam.power += 3;
            myTeam.statisticsPlayers(players.id, "saveSucNum");
            rivalTeam.morale += -1;
            rivalTeam.power += 3;
            rivalTeam.statisticsPlayers(pA.fp.players.id, "shootFailNum");
            return true;
        }
        else
        {
            Debug.Log("扑救失败");
            myTeam.morale += -4;//扑救失败，我方士气-4
            myTeam.power += 2;
            myTeam.statisticsPlayers(players.id, "saveFailNum");
            rivalTeam.morale += 5;//扑救失败，敌方士气+5
            rivalTeam.power += 2;
            rivalTeam.statisticsPlayers(pA.fp.players.id, "shootSucNum");

            Debug.LogWarning("是否助攻:"+ pA.fp.isAssist);
            if (pA.fp.isAssist)
            {
                // Count-2 is the entry just before the shooter; at least two entries are needed,
                // and First throws if no attacker holds that position.
                List<string> players = fC.fragmentData[fC.curF].playersProcess;
                List<FightPlayers> FPlayers = fC.fpAtt;
                string pos = players[players.Count-2];
                FightPlayers f = (from n in FPlayers where n.position == pos select n).First();
                rivalTeam.statisticsPlayers(f.players.id, "assistsNum");
            }
            return false;
        }
    }
    /// <summary>
    /// 返回初始点坐标和真实坐标
    /// </summary>
    /// <returns>The initialize v.</returns>
    public Vector3 GetInitV()
    {
        // Scales x by 19.65 and z by 12.7 and drops y; (1,0,2) becomes (19.65,0,25.4).
        return new Vector3 ((float)initV.x * 19.65f, 0, (float)initV.z * 12.7f);

    }

    public bool statisticsTrigger()
    {
        // Its only effect is the count; the return value is fixed at false.
        fC.fragmentData[fC.curF].triggerNum++;
        return false;
    }

    public List<int> getTL()
    {
        // Attack tactic is the fragment's tid, and the defence tactic id comes from that tactic's
        // targetDefTactics config entry.
        FragmentData f = fC.fragmentData[fC.curF];
        int aTl = f.tid;
        int dTl = int.Parse(PlayerData.dataConfig.Tactics[f.tid.ToString()].targetDefTactics);
        List<Tactical> eA = new List<Tactical>();//进攻者进攻
        List<Tactical> eD = new List<Tactical>();//防守者防守
        // isSelf decides which side's learned tactics count as attack and which as defence.
        if (f.isSelf)
        {
            eA = PlayerData.roleInfo.tactical;
            eD = PlayerData.fightResp.tactical;
        }
        else
        {
            eA = PlayerData.fightResp.tactical;
            eD = PlayerData.roleInfo.tactical;
        }

        IEnumerable<Tactical> eAT = from n in eA where n.tid == aTl select n;
        if (eAT.Any())

        {

            // The tid is replaced by the side's points in that tactic, or 0 when the side lacks
            // it; the result is [attack points, defence points].
            aTl = eAT.First().point;
        }
        else
        {
            aTl = 0;
        }

        IEnumerable<Tactical> eDT = from n in eD where n.tid == dTl select n;
        if (eDT.Any())
        {

            dTl = eDT.First().point;
        }
        else
        {
            dTl = 0;
        }


        List<int> All = new List<int> ();
        All.Add (aTl);
        All.Add (dTl);
        return  All;
    }
    public double getEquipPre(string pro)
    {
        // Adds the named bonus from the four equipment slots, skipping empty ones; a name not
        // listed returns 0.
        double p = 0;
        switch (pro)
        {
            case "shootPre":

                if (players.huwan != null)
                    p += players.huwan.shootPre;

                if (players.qiushan != null)
                    p += players.qiushan.shootPre;

                if (players.qiuxie != null)
                    p += players.qiuxie.shootPre;

                if (players.hutui != null)
                    p += players.hutui.shootPre;

                break;
            case "passPre":
                if (players.huwan != null)
                    p += players.huwan.passPre;

                if (players.qiushan != null)
                    p += players.qiushan.passPre;

                if (players.qiuxie != null)
                    p += players.qiuxie.passPre;

                if (players.hutui != null)
                    p += players.hutui.passPre;

                break;
            case "throughPre":
                if (players.huwan != null)
                    p += players.huwan.throughPre;

                if (players.qiushan != null)
                    p += players.qiushan.throughPre;

                if (players.qiuxie != null)
                    p += players.qiuxie.throughPre;

                if (players.hutui != null)
                    p += players.hutui.throughPre;

                break;
            case "tacklePre":
                if (players.huwan != null)
                    p += players.huwan.tacklePre;

                if (players.qiushan != null)
                    p += players.qiushan.tacklePre;

                if (players.qiuxie != null)
                    p += players.qiuxie.tacklePre;

                if (players.hutui != null)
                    p += players.hutui.tacklePre;

                break;
            case "headOffPre":
                if (players.huwan != null)
                    p += players.huwan.headOffPre;

                if (players.qiushan != null)
                    p += players.qiushan.headOffPre;

                if (players.qiuxie != null)
                    p += players.qiuxie.headOffPre;

                if (players.hutui != null)
                    p += players.hutui.headOffPre;

                break;
            case "savePre":
                if (players.huwan != null)
                    p += players.huwan.savePre;

                if (players.qiushan != null)
                    p += players.qiushan.savePre;

                if (players.qiuxie != null)
                    p += players.qiuxie.savePre;

                if (players.hutui != null)
                    p += players.hutui.savePre;

                break;
        }

        return p;

    }

    /// <summary>
    /// 获取几率统一函数
    /// </summary>
    /// <returns>The e.</returns>
    /// <param name="pA">P a.</param>
    /// <param name="extra">Extra.</param>
    /// <param name="sA">S a.</param>
    /// <param name="sD">S d.</param>
    /// <param name="sAP">S_ A p.</param>
    /// <param name="sDP">S_ D p.</param>
    /// <param name="ablityRate">Ablity rate.</param>
    public double getE(PersonAi pA, double extra,string sA,string sD,string sAP,string sDP,double ablityRate)
    {
        FragmentData f = fC.fragmentData[fC.curF];
        List<int> l = getTL();
        float aTl = l[0];
        float dTl = l[1];

        // Attacking formation is the player's own when isSelf, otherwise the opponent's, and the
        // defending one is the reverse.
        int levelA = f.isSelf ? PlayerData.getUseFormation().level : PlayerData.fightResp.fmLevel;
        int tidA = f.isSelf ? PlayerData.getUseFormation().tid : PlayerData.fightResp.fmTid;

        int levelD = f.isSelf ? PlayerData.fightResp.fmLevel : PlayerData.getUseFormation().level;
        int tidD = f.isSelf ? PlayerData.fightResp.fmTid : PlayerData.getUseFormation().tid;

        FormationConf eA = PlayerData.dataConfig.Formation[tidA.ToString()];
        FormationConf eD = PlayerData.dataConfig.Formation[tidD.ToString()];

        // Per-level scale factors for the compared attributes, read from the formation configs by
        // field name.
        object m = eA.GetType().GetField(sA).GetValue(eA);
        object n = eD.GetType().GetField(sD).GetValue(eD);

        float fV = Convert.ToSingle(m == "" ? 0 : m);
        float fD =Convert.ToSingle(n == "" ? 0 : n);

        // sA names the attacker's stat and sD the defender's, both read by reflection from
        // Players.
        int aMK = Convert.ToInt32(pA.fp.players.GetType().GetField(sA).GetValue(pA.fp.players));
        int dMK = Convert.ToInt32(players.GetType().GetField(sD).GetValue(players));

        // Defender tactic points weigh twice attacker points. A stat of 100 with 20 points, level
        // 3 and factor 0.05 gives 100*1.1*1.15 = 126.5.
        double aA = aMK * (1 + aTl * 0.005) * (1 + levelA * fV);

        double dA = dMK * (1 + dTl * 0.01) * (1 + levelD * fD);
        Debug.LogWarning("名字:"+pA.fp.players.name+":"+players.name);
        Debug.LogWarning("实际能力:"+aA+":"+dA);
        double pA1 = pA.fp.getEquipPre(sAP);
        double pD1 = getEquipPre(sDP);

        double E = 0;
        // Equal ability gives a raw chance of 0.5, so with weight 0.5 the result is 0.75 plus the
        // equipment difference.
        if (aA == dA)
        {

            E = 1 - ablityRate*0.5 + pA1 - pD1;

        }
        else if (aA > dA)
        {

            // aA 120 vs dA 100: the first factor gives 0.6974/2 = 0.3487 and the second gives
            // 0.1632-1 = -0.8368, so raw E = 0.708. Weighted by 0.5 that is 0.854. Once aA reaches
            // about 2.23*dA, the first factor clamps to 0 and raw E becomes 1.
            E = ((dA * (1 + P) - aA * (1 - P)) / aA / 2 / P < 0 ? 0 : (dA * (1 + P) - aA * (1 - P)) / aA / 2 / P) / 2 *
                ((aA - dA) * (1 - P) / dA / 2 / P - 1) + 1;
            E = E * ablityRate + 1 - ablityRate + pA1 - pD1;

        }
        else if (aA < dA)
        {

            // aA 100 vs dA 120: (1-0.1632)*0.3487 gives raw 0.292, and weight 0.5 turns that into
            // 0.646; the clamp to 1 sets the floor of 0.
            E = (1 - (((dA - aA) * (1 - P) / aA / 2 / P) > 1 ? 1 : (dA - aA) * (1 - P) / aA / 2 / P)) *
                (aA * (1 + P) - dA * (1 - P)) / dA / 4 / P;
            E = E * ablityRate + 1 - ablityRate + pA1 - pD1;

        }

        // The clamp comes before the buff offset, so extra can push E outside [0.03, 0.97]; 0.97
        // plus 20 percent gives 1.17, and the defender can then never win.
        if(E<0.03)
            E = 0.03;
        if(E>0.97)
            E = 0.97;

        // extra is a double, so 25 adds 0.25 rather than truncating to 0.
        E += extra / 100;

        return E;

    }

    void showPre(PersonAi pA, double e)
    {

        // Odds are shown from the player-controlled side: e when that side attacks, 1-e when it
        // defends.
        string attller = string.Empty,dfer = string.Empty;
        float pp = 0f;
        if (fC.fragmentData [fC.curF].isSelf) 
        {
            
            // Names are wrapped in a quality colour prefix and the closing tag "[-]".
            attller = Tools.QColor (int.Parse (pA.fp.players.quality), 1) + pA.fp.players.name + "[-]";
            dfer = Tools.QColor (int.Parse (players.quality), 1) + players.name + "[-]";
            
            pp = Convert.ToSingle (e);
        } 
        else 
        {
            
            attller = Tools.QColor (int.Parse (players.quality), 1) + players.name + "[-]";
            dfer = Tools.QColor (int.Parse (pA.fp.players.quality), 1) + pA.fp.players.name + "[-]";
            
            pp = Convert.ToSingle (1 - e);
        }
        Debug.LogWarning("显示几率:" + pp);
        FightMainUI.SetPKPanel (attller, dfer, pp);
    }

}
/// <summary>
/// 场景战斗数据
/// </summary>
public class FragmentData
{
    /// <summary>
    /// Tactic id used by getTL.
    /// </summary>
    public int tid;
    /// <summary>
    /// True when the player-controlled side attacks; getE, getTL and showPre all branch on it.
    /// </summary>
    public bool isSelf;
    public int aTid;
    public bool isDef;
    public int time;
    public bool isSkill;
    public int triggerNum;//该行动被触发次数
    /// <summary>
    /// Set by save, then read by headOff and tackle to decide whether the odds are displayed.
    /// </summary>
    public bool isShoot;
    public List<AIData> AIProcess = new List<AIData>();
    /// <summary>
    /// Attacker positions in play order; save takes the second-last entry as the passer.
    /// </summary>
    public List<string> playersProcess = new List<string>();
    public  List<int> idProcess = new List<int>();
	public string TacticsId = string.Empty;//战术触发时
    public string pcReleaseTactical = String.Empty;//战术释放时的pc位置

}

public class AIData
{
    public string ai;
    public string target;
    /// <summary>
    /// Stored as doubles; positionV3 narrows them to float on read and widens them on write.
    /// </summary>
    public Vector3Double position;
    public int step;
    public Vector3 positionV3
    {
        get
        {
            return new Vector3((float)position.x, (float)position.y, (float)position.z);
        }
        set
        {
            position = new Vector3Double(value.x, value.y, value.z);
        }
    }

}

/// <summary>
/// 添加的召唤或者技能效果buff,省略了類型
/// </summary>
public class Buff
{
    /// <summary>
    /// Key into the Buffer config that the extraRate helpers read.
    /// </summary>
    public int tid;
    public int keepRound;
}

public class preValue
{
    public BufferChange<float> pre = new BufferChange<float>();
    public BufferChange<int> value = new BufferChange<int>();
}
/// <summary>
/// One list per stat, each created empty in the constructor so none is null on a new instance.
/// </summary>
public class BufferChange<T>
{
    public System.Collections.Generic.List<T> strength; //体力
    public System.Collections.Generic.List<T> shoot; //射门能力
    public System.Collections.Generic.List<T> pass; //传球能力
    public System.Collections.Generic.List<T> through; //突破能力
    public System.Collections.Generic.List<T> defen; //防守能力
    public System.Collections.Generic.List<T> save; //扑救能力
    public System.Collections.Generic.List<T> energy; //士气  
    public BufferChange()
    {
        strength = new System.Collections.Generic.List<T>();
        shoot = new System.Collections.Generic.List<T>();
        pass = new System.Collections.Generic.List<T>();
        through = new System.Collections.Generic.List<T>();
        defen = new System.Collections.Generic.List<T>();
        save = new System.Collections.Generic.List<T>();
        energy = new System.Collections.Generic.List<T>();
    }
}
/// <summary>
/// 可进行乘法计算的结构体
/// </summary>
public struct Vector3Double
{
    public double x;
    public double y;
    public double z;

    public Vector3Double(double _x, double _y, double _z)
    {
        x = _x;
        y = _y;
        z = _z;
    }

    /// <summary>
    /// The struct is passed by value, so the caller's operand is unchanged and only the returned
    /// copy is scaled.
    /// </summary>
    public static Vector3Double operator *(Vector3Double a, int d)
    {
        a.x *= d;
        a.y *= d;
        a.z *= d;
        return a;
    }

}

public class TacticalFlash
{

    public int type;
    public int tidL;
    public int tidR;
    public bool isSelf;
}

public class MyData
{
    /// <summary>
    /// Holds the text entry for the current language, filled on first access or replaced by
    /// ParseUIText.
    /// </summary>
    private static LitJson.JsonData jdLogin;
    private static LitJson.JsonData JdLogin
    {
        get
        {
            if (jdLogin == null)
            {
                // A null result leaves the cache empty, so the load is retried on each access.
                jdLogin = ParseUITextLocal("多语言配置");
            }
            return jdLogin;
        }

    }
    /// <summary>
    /// 获取文本
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static string UIText(string key)
    {
        // Returns "err" when no entry for the current language was found.
        if (JdLogin == null)
        {
            return "err";
        }
        else
        {
            return (string)JdLogin[key];
        }
    }
    private static LitJson.JsonData ParseUITextLocal(string jsonName)
    {
        // Expects a text asset whose json[0].data array holds one entry per language, keyed by id,
        // and returns the first entry matching CommParameter.International.
        TextAsset asset = Resources.Load("config/" + jsonName) as TextAsset;
        
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(asset.text)["json"][0]["data"];
        for (int i = 0; i < jd.Count; i++)
        {
            if ((string)jd[i]["id"] == CommParameter.International)
            {
                return jd[i];
            }
        }
        return null;
    }
    public static void ParseUIText(string jsondata)
    {
        // Unlike the local load, the loop does not stop, so the last matching entry wins; with no
        // match the previous cache stays.
        LitJson.JsonData jd = LitJson.JsonMapper.ToObject(jsondata)["json"][0]["data"];
        for (int i = 0; i < jd.Count; i++)
        {
            if ((string)jd[i]["id"] == CommParameter.International)
            {
                jdLogin = jd[i];
            }
        }
        // Requires a scene object named "Update" with an UpdateView component, whose text is
        // refreshed after the swap.
        GameObject.Find("Update").GetComponent<UpdateView>().SetText();
    }
}
