/*
 * Sets the Take 001 animation clip to half speed at start.
 */
using UnityEngine;

public class Speed : MonoBehaviour
{
    void Start()
    {
        animation["Take 001"].speed = 0.5f;
    }

    void Update()
    {

    }
}
