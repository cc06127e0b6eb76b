/*
 * Collects the direct children once in Awake. Every 0.3 seconds after a 1 second wait, it turns
 * each child to face ball, then zeroes the x angle so they only turn about the vertical.
 */
using UnityEngine;
using System.Collections.Generic;

public class RobotLook : MonoBehaviour
{
    public Transform ball;
    List<Transform> _arrChild = new List<Transform>();

    void Awake()
    {
        foreach (Transform i in transform)
        {
            _arrChild.Add(i);
        }
        InvokeRepeating("LookAtBall", 1, 0.3f);
    }
    void LookAtBall()
    {
        foreach (var i in _arrChild)
        {
            i.LookAt(ball, Vector3.up);
            var ea = i.transform.eulerAngles;
            ea.x = 0;
            i.transform.eulerAngles = ea;
        }
    }
}
