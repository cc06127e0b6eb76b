/*
 * Gives a UI object press feedback: pressing shrinks it to 95% and optionally tints it gray with a
 * click sound, and releasing restores scale and white.
 */
using UnityEngine;

public class ClickEffect : MonoBehaviour
{

	public bool colorFlag = true;

		void Awake ()
		{
				// One handler serves both press (b true) and release (b false).
				UIEventListener.Get (this.gameObject).onPress += effect;
		}

		private void effect (GameObject go, bool b)
		{
				if (b == true) {
						TweenScale.Begin (go, 0.05f, new Vector3 (0.95f, 0.95f, 0.95f));
						if (colorFlag) {
								TweenColor.Begin (go, 0.05f, Color.gray * 1.9f);
						}
						SoundDrive.Play ("sound_buttonClick");
				} else {
						TweenScale.Begin (go, 0.05f, Vector3.one);
						if (colorFlag) {
								TweenColor.Begin (go, 0.05f, Color.white);
						}
				}
		}
}
