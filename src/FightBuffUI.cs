/*
 * Shows fight buffs for two sides, each wrapped in a BuffFrame built from the Team1 or Team2
 * child. A BuffFrame owns a card of up to three buff icons and a pop-up name label. ShowBuff
 * updates both cards at once and builds the frames itself if Awake has not yet done so.
 * ShowBuffName flashes a name on one side for 1.2 seconds and starts the fight guide while the
 * guide step is 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class FightBuffUI : MonoBehaviour
{
    BuffFrame _BF1;
    BuffFrame _BF2;

    void Awake()
    {
        _BF1 = new BuffFrame(transform.Find("Team1").gameObject);
        _BF2 = new BuffFrame(transform.Find("Team2").gameObject);
    }

    public void ShowBuff(List<string> buffNameT1 = null, List<string> buffNameT2 = null)
    {
        // Allows ShowBuff to be called before Unity has run Awake, since both frames are built
        // there.
        if (_BF1 == null)
            Awake();

        _BF1.ShowBuff(buffNameT1);
        _BF2.ShowBuff(buffNameT2);
    }

    public void ShowBuffName(string buffName, bool p2=false)
    {
        if (PlayerData.getGuideResp.step == 0)
            FightGuideAction.Show();

        // p2 selects the Team2 frame; the default goes to Team1.
        if(p2)
            _BF2.ShowBuffName(buffName);
        else
            _BF1.ShowBuffName(buffName);
    }

    class BuffFrame
    {
        public GameObject go;

        public GameObject _Card;
        public UISprite _CardBG;
        public GameObject _BuffNameGo;
        public UILabel _BuffName;

        public List<UISprite> arrPT;

        public BuffFrame(GameObject go)
        {
            this.go = go;
            _Card = go.transform.Find("Card").gameObject;
            _CardBG = _Card.transform.Find("BG").GetComponent<UISprite>();

            _BuffNameGo = go.transform.Find("BuffName").gameObject;
            _BuffName = _BuffNameGo.transform.Find("Name").GetComponent<UILabel>();

            arrPT = new List<UISprite>();
            // The card has exactly three icon slots, PT1 to PT3, which caps how many buffs can
            // show.
            for (int i = 0; i < 3; i++)
            {
                arrPT.Add(_Card.transform.Find("PT" + (i + 1)).GetComponent<UISprite>());
            }
        }

        public void ShowBuff(List<string> buffName)
        {
            // A null list hides the card, and so does the default argument of
            // FightBuffUI.ShowBuff.
            if (buffName == null)
            {
                NGUITools.SetActive(_Card.gameObject, false);
                return;
            }


            NGUITools.SetActive(_Card.gameObject, buffName.Count > 0);
            // A single empty name counts as no buff, so the card is hidden then as well.
            if (buffName.Count == 1)
            {
                NGUITools.SetActive(_Card.gameObject, buffName[0] != string.Empty);
            }
            // The background width grows 60 per icon up to three, plus 30: two buffs give 150, and
            // five buffs give 210.
            _CardBG.width = (buffName.Count > 3 ? 3 : buffName.Count) * 60 + 30;

            for (int i = 0; i < arrPT.Count; i++)
            {
                if (i < buffName.Count)
                {
                    arrPT[i].spriteName = string.Empty + buffName[i];
                    NGUITools.SetActive(arrPT[i].gameObject, true);
                }
                else
                {
                    arrPT[i].gameObject.SetActive(false);
                }
            }
        }

        public void ShowBuffName(string buffName)
        {
            _BuffName.text = buffName;

            NGUITools.SetActive(_BuffNameGo, true);
            // The timer runs on the label component, which is active because its parent was just
            // enabled, and it hides the name 1.2 seconds later.
            _BuffName.StartCoroutine(WaitFunc.IEStart(1.2f, () =>
            {
                NGUITools.SetActive(_BuffNameGo, false);
            }));
        }
    }
}
