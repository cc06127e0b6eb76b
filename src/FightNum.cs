/*
 * Draws a non-negative fight value of up to five decimal digits as sprites named "s" plus the
 * digit, on the children num0 to num4. num0 always holds the most significant shown digit. Leading
 * zeros are removed by hiding the highest slots.
 */
using UnityEngine;

public class FightNum : MonoBehaviour {

	void  Awake (){

	}
	void OnEnable () {

	}
	public void  init (int fightNum) {
		// The value is split into decimal digits. For 4072 this gives num4=0, num3=4, num2=0,
		// num1=7, num0=2. Because num4 is the plain quotient by 10000, values of 100000 or more
		// give a num4 of 10 or higher.
		int num4 = fightNum/10000;
		int num3 = (fightNum-num4*10000)/1000;
		int num2 = (fightNum-num4*10000-num3*1000)/100;
		int num1 = (fightNum-num4*10000-num3*1000-num2*100)/10;
		int num0 = fightNum-num4*10000-num3*1000-num2*100-num1*10;

		// All slots are shown first and unused ones are hidden afterwards. Tracing 4072: num4 is
		// hidden, and num0 to num3 get s4, s0, s7, s2. num0 is never hidden, so 0 shows as "s0".
		transform.FindChild("num4").gameObject.SetActive(true);
		transform.FindChild("num3").gameObject.SetActive(true);
		transform.FindChild("num2").gameObject.SetActive(true);
		transform.FindChild("num1").gameObject.SetActive(true);
		if(num4==0){
			transform.FindChild("num4").gameObject.SetActive(false);
			if(num3==0){
				transform.FindChild("num3").gameObject.SetActive(false);
				if(num2==0){
					transform.FindChild("num2").gameObject.SetActive(false);
					if(num1==0){
						transform.FindChild("num1").gameObject.SetActive(false);
						transform.FindChild("num0").GetComponent<UISprite>().spriteName="s"+num0;
					}else{
						transform.FindChild("num0").GetComponent<UISprite>().spriteName="s"+num1;
						transform.FindChild("num1").GetComponent<UISprite>().spriteName="s"+num0;
					}
				}else{
					transform.FindChild("num0").GetComponent<UISprite>().spriteName="s"+num2;
					transform.FindChild("num1").GetComponent<UISprite>().spriteName="s"+num1;
					transform.FindChild("num2").GetComponent<UISprite>().spriteName="s"+num0;
				}
			}else{
				transform.FindChild("num0").GetComponent<UISprite>().spriteName="s"+num3;
				transform.FindChild("num1").GetComponent<UISprite>().spriteName="s"+num2;
				transform.FindChild("num2").GetComponent<UISprite>().spriteName="s"+num1;
				transform.FindChild("num3").GetComponent<UISprite>().spriteName="s"+num0;
			}
		}else{
			transform.FindChild("num0").GetComponent<UISprite>().spriteName="s"+num4;
			transform.FindChild("num1").GetComponent<UISprite>().spriteName="s"+num3;
			transform.FindChild("num2").GetComponent<UISprite>().spriteName="s"+num2;
			transform.FindChild("num3").GetComponent<UISprite>().spriteName="s"+num1;
			transform.FindChild("num4").GetComponent<UISprite>().spriteName="s"+num0;
		}

	}
}
