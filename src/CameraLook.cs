using UnityEngine;

/// <summary>
/// The match camera follows a target. It sits on the main camera (MainCameraManage) and keeps
/// the offset the camera has from the pitch centre when it starts, easing towards
/// target + offset each frame. A null target stops the camera where it is.
/// </summary>
public class CameraLook : MonoBehaviour
{
    /// <summary>
    /// How fast the camera closes on the target, per second.
    /// </summary>
    const float speed = 3f;

    static CameraLook _inst;
    Transform _target;
    Vector3 _offset;

    static CameraLook Inst
    {
        get
        {
            if (_inst == null)
            {
                _inst = MainCameraManage._ThisInst.gameObject.AddComponent<CameraLook>();
            }
            return _inst;
        }
    }

    void Awake()
    {
        _inst = this;
        _offset = transform.position;
    }

    void LateUpdate()
    {
        if (_target != null)
        {
            transform.position = Vector3.Lerp(transform.position, _target.position + _offset, Time.deltaTime * speed);
        }
    }

    /// <summary>
    /// Follows t from now on; null stops following.
    /// </summary>
    public static void SetTarget(Transform t)
    {
        Inst._target = t;
    }

    /// <summary>
    /// Puts the camera on the target at once (also while the match is paused).
    /// </summary>
    public static void ToTarget()
    {
        CameraLook look = Inst;
        if (look._target != null)
        {
            look.transform.position = look._target.position + look._offset;
        }
    }
}
