/*
 * Switches the view between the normal scene and an effect scene, hiding the player UI and
 * covering each swap with a scaled transition object. EnterEffectscene turns on the effect objects
 * and starts the opening transition, then after 0.4 seconds hides the scene and plays the effect
 * camera's animation. ExitEffectscene restores the scene and UI and runs the closing transition.
 * Awake publishes the instance through a static field so other scripts can reach it. The remaining
 * methods forward to the light burst, the skill camera or a caller's callback.
 */
using UnityEngine;

// 主相机
public class MainCameraManage : MonoBehaviour
{
    public GameObject SceneGo;
    public GameObject EffectGo;
    public Camera EffectCamera;
    public GameObject SceneTransition;
    public GameObject PlayerUI;
    public Transform uiEffect;
    public LightBurst _lightBurst;
    public GameObject _Scene;
    public Camera CameraSkill;
    //--快速访问--//
    public static MainCameraManage _ThisInst;

    public void Awake()
    {
        _ThisInst = this;
    }


    public void EnterEffectscene()
    {
        // Stopped here so the camera animation only plays once the scene has been hidden in the
        // delayed callback.
        EffectCamera.animation.Stop();
        PlayerUI.SetActive(false);
        EffectGo.gameObject.SetActive(true);
        StartBlackScene();
        // Uses the same 0.4 seconds after which StartBlackScene switches the transition object
        // off, so the scene swap happens at the end of the transition.
        StartCoroutine(WaitFunc.IEStart(0.4f, () =>
        {
            SceneGo.gameObject.SetActive(false);
            EffectCamera.animation.Play();
        }));

    }
    public void ExitEffectscene()
    {
       
        SceneGo.gameObject.SetActive(true);
        EffectGo.SetActive(false);
        PlayerUI.SetActive(true);
        EndBlackScene();
    }

    /// <summary>
    /// 黑屏开始处理
    /// </summary>
    public void StartBlackScene()
    {
        SceneTransition.SetActive(true);
        // A duration of 0 snaps the scale to zero, so the 0.7 second grow to 20x always starts
        // from nothing.
        TweenScale.Begin(SceneTransition, 0, Vector3.zero);
        TweenScale.Begin(SceneTransition, 0.7f, new Vector3(20, 20, 1));
        // The object is hidden at 0.4 seconds, before the 0.7 second grow has finished.
        StartCoroutine(WaitFunc.IEStart(0.4f, () => SceneTransition.SetActive(false)));

    }

    /// <summary>
    /// 黑屏结束处理
    /// </summary>
    public void EndBlackScene()
    {
        SceneTransition.SetActive(true);
        // This is the reverse of StartBlackScene: it snaps to 20x, shrinks to zero over 0.4
        // seconds, then hides the object when the shrink ends.
        TweenScale.Begin(SceneTransition, 0, new Vector3(20, 20, 1));
        TweenScale.Begin(SceneTransition, 0.4f, Vector3.zero);
        StartCoroutine(WaitFunc.IEStart(0.4f, () => SceneTransition.SetActive(false)));

    }

    /// <summary>
    /// 效果镜头跟随
    /// </summary>
    public void EffectCameraFollor()
    {
        EffectCamera.animation.Play();
    }


    /// <summary>
    /// 资源交换播放动画
    /// </summary>
    public void StartSwitching()
    {
        _lightBurst.ShowEffect();
    }

    public void ParadeAnimation(System.Action<GameObject> act)
    {
        // Does nothing when act is null; otherwise it hands _Scene to the caller's callback.
        if (act != null)
        {
            act(_Scene);
        }
    }

    // 开关技能镜头
    public void OpenCameraSkill(bool v)
    {
        CameraSkill.gameObject.SetActive(v);
    }
}
