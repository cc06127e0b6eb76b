/*
 * Bobs a UI element between its rest position and 20 units above it. Update takes the rest
 * position while timer is zero, and OnEnable resets timer so each activation captures a fresh one.
 * OnDisable moves the element back to that rest position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ArrowAnimation : MonoBehaviour
{

    float timer;
    Vector3 startPosition = Vector3.zero;
    // Use this for initialization
    void Start()
    {

    }
    void OnEnable()
    {
        timer = 0;
    }
    void OnDisable()
    {
        if (timer > 0)
        {
            transform.localPosition = startPosition;
        }
        timer = 0;
    }
    IEnumerator ArrowAnimaion()
    {
        WaitForSeconds wfs = new WaitForSeconds(0.4f);
        Debug.Log("0 " + Time.deltaTime);
        TweenPosition.Begin(gameObject, 0.4f, gameObject.transform.localPosition + new Vector3(0, 20, 0));
        Debug.Log("1 " + Time.deltaTime);
        yield return wfs;
        TweenPosition.Begin(gameObject, 0.4f, gameObject.transform.localPosition + new Vector3(0, -20, 0));
        yield return wfs;
        StartCoroutine(ArrowAnimaion());

    }
    // Update is called once per frame
    void Update()
    {
        if (timer == 0)
        {
            startPosition = transform.localPosition;
        }
        else
        {
            // PingPong(timer / 0.4, 1) climbs for 0.4 s and falls back by 0.8 s; at timer 0.6 it
            // gives 0.5, i.e. 10 units up.
            transform.localPosition = Vector3.Lerp(startPosition, startPosition + new Vector3(0, 20, 0), Mathf.PingPong(timer / 0.4f, 1f));
        }


        timer += Time.deltaTime;
    }
}
