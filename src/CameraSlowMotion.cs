/*
 * Keeps a static timer, shared by every instance, that each instance's Start resets to zero.
 */
using UnityEngine;

public class CameraSlowMotion : MonoBehaviour
{
    static bool startTime = false;

    void Start()
    {
        timer = 0;
    }

    static float timer = 0;

    public static void StartEffect(float duration = 0.5f)
    {
    }

}
