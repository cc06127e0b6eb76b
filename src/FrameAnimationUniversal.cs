/*
 * When 循环否 is false, plays a sprite-sheet material once by feeding its own elapsed time into the
 * shader's _PlayTime, switching _IsPlay on while it runs and off when it is done. When 循环否 is
 * true, runOnceTime stays 0, so Update does nothing and the material keeps its own loop settings.
 */
using UnityEngine;

public class FrameAnimationUniversal : MonoBehaviour
{
    public bool 循环否;
    Material materialFA;
    float runOnceTime;
    float _CountLength;
    float _CountWidth;
    float _Speed;
    float _IsPlay;
    float _IsLoop;
    float _PlayTime;
    float _timer = 0.0001f;

    void Start()
    {
        materialFA = renderer.material;
        if (materialFA == null)
        {
            return;
        }
        _CountLength = materialFA.GetFloat("_CountLength");
        _CountWidth = materialFA.GetFloat("_CountWidth");
        _Speed = materialFA.GetFloat("_Speed");
        _IsPlay = materialFA.GetFloat("_IsPlay");
        _IsLoop = materialFA.GetFloat("_IsLoop");
        _PlayTime = materialFA.GetFloat("_PlayTime");
        if (!循环否)
        {
            // Gives the length of one pass: a 4 by 4 sheet at _Speed 8 gives 16 / 8 = 2 seconds.
            runOnceTime = (_CountLength * _CountWidth) / _Speed;
            materialFA.SetFloat("_IsLoop", 0f);
            materialFA.SetFloat("_PlayTime", _timer);
            materialFA.SetFloat("_IsPlay", 0f);
        }
    }

    void OnEnable()
    {
        // Resets the clock so each re-enable replays the animation. It reads renderer.material
        // directly because OnEnable runs before Start on the first enable, when materialFA is
        // still unset.
        _timer = 0.0001f;
        renderer.material.SetFloat("_PlayTime", _timer);
    }

    void Update()
    {
        if (_timer < runOnceTime)
        {
            if (!循环否)
            {
                materialFA.SetFloat("_IsPlay", 1f);
                materialFA.SetFloat("_PlayTime", _timer);
            }
            _timer += Time.deltaTime;
        }
        else
        {
            if (!循环否)
            {
                materialFA.SetFloat("_IsPlay", 0f);
            }
        }
    }
}
