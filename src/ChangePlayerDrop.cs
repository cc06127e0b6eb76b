/*
 * Handles dropping one player card onto another in the lineup screen. It resolves both cards
 * through ChangePlayerView.thisCpv and chooses between swapping two "L" cards or replacing an "L"
 * card with another. The change is sent to the server, and the local formation is edited only in
 * the response callback.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class ChangePlayerDrop : MonoBehaviour
{
    /// <summary>
    /// Home position of the card, set in Awake and by ResetPosition, used to snap back after a drag
    /// outside a UITable.
    /// </summary>
    [HideInInspector]
    public Vector3 initialPostition;

    UseTeam team { get { return ChangePlayerView.team; } }

    public void Awake()
    {
        initialPostition = transform.position;
    }

    /// <summary>
    /// OnDrop receives the dragged object, and this object is the target. Nothing happens unless
    /// both resolve to cards, they differ, and at least one card name contains "L".
    /// </summary>
    private void OnDrop(GameObject drig)
    {
        var goFrom = ChangePlayerView.thisCpv.GetCard(drig);
        var goTo = ChangePlayerView.thisCpv.GetCard(gameObject);

        if (goTo == null || goFrom == null)
        {
            return;
        }
        if (goTo != goFrom)
        {
            var isToL = goTo.go.name.Contains("L");
            var isFromL = goFrom.go.name.Contains("L");
            if (isToL || isFromL)
            {
                // Only a move between groups is checked. With left tids {A, C}, dropping a card
                // with tid C onto A matches both and is refused. Dropping a card with tid A onto A
                // matches once and goes through.
                if (!isToL || !isFromL)
                {
                    var t = ChangePlayerView.thisCpv._CardLeft.arrCard.Where(d => d.players.tid == goTo.players.tid || d.players.tid == goFrom.players.tid).ToList();
                    if (t.Count == 2)
                    {
                        Toast.Show("已有相同人物在场");
                        return;
                    }
                }
            }
            else
            {
                return;
            }
            // The first argument is always the id of an "L" card. isSelf is true only when both
            // cards are "L", which means a swap.
            if (isFromL && !isToL)
            {
                req(goFrom.players.id, goTo.players.id, isFromL && isToL);
            }
            else
            {
                req(goTo.players.id, goFrom.players.id, isFromL && isToL);
            }
        }
    }

    /// <summary>
    /// Inside a UITable the table lays the cards out again; otherwise the card returns to its home
    /// position.
    /// </summary>
    private void OnDragEnd()
    {
        UITable table = transform.parent.GetComponent<UITable>();
        if (table != null)
        {
            table.Reposition();
        }
        else
        {
            transform.position = initialPostition;
        }
    }

    public void ResetPosition()
    {
        initialPostition = transform.position;
    }


    void req(string tid,string cid,bool isSelf, GameObject go = null)
    {

        ChangePlayerReq req = new ChangePlayerReq();
        req.name = "changePlayer";
        req.tid = tid;
        req.cid = cid;

        List<object> list = new List<object> { req };
        NetWorkBase.NetWorkFunc.Req(list, (data) =>
        {
            Formation formation = PlayerData.getUseFormation();
            // A swap exchanges the slots of the two ids in the formation; a replacement writes cid
            // into the tid slot. Fight points are recalculated before the page is redrawn.
            if (isSelf)
            {
                int indF = formation.playersId.IndexOf(tid);
                int indC = formation.playersId.IndexOf(cid);

                string s = formation.playersId[indF];
                formation.playersId[indF] = formation.playersId[indC];
                formation.playersId[indC] = s;
                PlayerData.calculateFightPoint();
                ChangePlayerView.thisCpv.UpdatePage();
            }
            else
            {
                int ind = formation.playersId.IndexOf(tid);
                formation.playersId[ind] = cid;
                PlayerData.calculateFightPoint();

                Players players = PlayerData.roleInfo.players.Where(n => n.id == tid).First();

                ChangePlayerView.thisCpv.UpdatePage();

            }
        }, false, true);
    }
}
