/*
 * When the SetSound pref is -1, mutes both this audio source and the one on the Scripts object.
 * Each frame it sets the volume from the flying ball's x position.
 */
using UnityEngine;

public class FightSound : MonoBehaviour
{

    public AudioSource audio;
    public GameObject ballFly;
    void Awake()
    {
        if (PlayerPrefs.GetInt("SetSound") == -1) // 禁音
        {
            GameObject.Find("Scripts").GetComponent<AudioSource>().enabled = false;
            audio.enabled = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (Mathf.Abs(ballFly.transform.position.x) > 4)
        {
            // Example: x 10 gives 0.2, and x 25 gives 0.1 because 25 % 20 is 5.
            audio.volume = Mathf.Abs(ballFly.transform.position.x % 20) * 0.02f;
        }
        else
        {
            audio.volume = 0;
        }
    }
}
