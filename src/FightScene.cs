/*
 * Configures a fight arena once per instance. Show either turns on the alliance-fight root, or
 * turns on the football field and dresses it from a scene preset. It then applies one ball texture
 * to every ball. Each preset in _AllScene pairs a grass texture index with an effect slot. Show
 * maps its 1-based ids to list indices through FixIndex before SetEffect and SetGress read them.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightScene : MonoBehaviour
{
    public GameObject _EffectRoot;
    public GameObject _TheFootballField;
    public GameObject _xingjilianmeng;
    public Transform _Grassland;
    public List<GameObject> _Effect;      //特效
    public List<Texture2D> _Gress;        //地皮
    public List<Scene> _AllScene;         //所有场景
    private bool _PlayOnce;               //只播放一次

    public List<Transform> _Balls;        //战斗所有球
    public List<Texture2D> _BallPics;    //不同阶段的战斗球图片

    public FightScene() {
        //所有场景
        List<Scene> list = new List<Scene>();
        list.Add(new Scene(0, 0));
        list.Add(new Scene(0, 1));
        list.Add(new Scene(1, 2));
        list.Add(new Scene(1, 0));
        _AllScene = list;
    }

    void Awake()
    {

    }

    public void Show(int id, int bId)
    {
        // Later calls return at once, so only the first Show on this instance changes anything.
        if (!_PlayOnce)
        {
            _PlayOnce = true;
        }
        else
            return;
        //-1 设置为联盟战斗
        if (id == -1)
        {
            _xingjilianmeng.SetActive(true);
        }
        else
        {
            _TheFootballField.SetActive(true);
            //必须在0-3之间
            id = FixIndex(id, _AllScene.Count);
            SetEffect(id);
            SetGress(id);
        }
        SetBall(bId);
    }

    private void SetEffect(int id)
    {
        int _eId = _AllScene[id]._eId;
        // Effect id 0 means no effect; effect id n turns on _Effect[n-1].
        if (_eId > 0)
        {
            _Effect[_eId - 1].SetActive(true);
        }
    }

    private void SetGress(int id)
    {
        Texture2D texture = _Gress[_AllScene[id]._gId];
        foreach (Transform g in _Grassland)
            g.renderer.material.mainTexture = texture;
    }

    private void SetBall(int id)
    {
        id = FixIndex(id, _BallPics.Count);
        Texture2D texture = _BallPics[id];
        foreach (Transform g in _Balls)
            g.renderer.material.mainTexture = texture;
    }

    /// <summary>
    /// 产生0到leng-1之间的值, 超出范围则为0
    /// </summary>
    private int FixIndex(int id, int leng)
    {
        id -= 1;
        if (id < 0)
        {
            id = 0;
        }
        if (id >= leng)
        {
            id = 0;
        }
        return id;
    }

    /// <summary>
    /// 一个场景
    /// </summary>
    public class Scene
    {
        public int _gId;
        public int _eId;

        public Scene(int gId, int eId)
        {
            _eId = eId;
            _gId = gId;
        }
    }
}
