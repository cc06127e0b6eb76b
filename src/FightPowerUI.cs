/*
 * Shows each side's power as stars for the tens digit and a slider for the ones digit.
 * FightMainUI.SetPower feeds both items, and a value of -1 keeps the current one. The slider
 * animates upward over 0.25s when the ones digit rises and jumps straight to a lower digit.
 */
using System.Collections;
using UnityEngine;
public class FightPowerUI : MonoBehaviour
{

    public PowerItem pLeft;
    public PowerItem pRight;

    private void Awake()
    {
        UISlider slider1 = transform.Find("SliderPower/S1").GetComponent<UISlider>();
        UISlider slider2 = transform.Find("SliderPower/S2").GetComponent<UISlider>();
        // 0.1 is the slider's floor, the position that the formula in GraduallyAdd gives for a
        // ones digit of 0.
        slider1.value = 0.1f;
        slider2.value = 0.1f;
        pLeft = new PowerItem(slider1, transform.Find("Point/Left").gameObject);
        pRight = new PowerItem(slider2, transform.Find("Point/Right").gameObject);
    }

    public class PowerItem
    {
        private UISlider slider;
        private GameObject powerGo;
        public int PowerValue;
        private int PowerValueOld = -1;
        private float startTime;
        public PowerItem(UISlider slider, GameObject powerGo)
        {
            this.slider = slider;
            this.powerGo = powerGo;
        }
        public void SetValue(int v)
        {
            // The old value is only replaced when a new one arrives, so a -1 call replays the last
            // change if the two still differ.
            if (v != -1)
            {
                //执行加成
                PowerValueOld = PowerValue;
                PowerValue = v;
            }

            if (PowerValue != PowerValueOld)
            {
                slider.StopAllCoroutines();
                slider.StartCoroutine(GraduallyAdd());
            }

            // Example: 37 lights every star whose number is 3 or less.
            SetPoint(powerGo, PowerValue / 10);
        }

        void SetPoint(GameObject tra, int v)
        {
            foreach (Transform temp in tra.transform)
            {
                // Every child must be named "Star" plus a number, or int.Parse throws.
                if (int.Parse(temp.name.Replace("Star", "")) <= v)
                {
                    temp.gameObject.SetActive(true);
                }
                else
                {
                    temp.gameObject.SetActive(false);
                }
            }
        }

        IEnumerator GraduallyAdd()
        {
            float timer = 0;
            float leng = 0.25f;
            // Only the ones digits are compared. Example: 23 to 27 gives 4 and animates, while 28
            // to 31 gives -7 and snaps.
            int offset = PowerValue % 10 - PowerValueOld % 10;

            int valueOld = PowerValueOld; //设置初始值
            if (offset > 0)
            {
                while (timer <= leng)
                {
                    timer += Time.deltaTime;
                    // Each ones digit d maps to d*0.09 + 0.1, so 0 to 9 covers 0.1 to 0.91.
                    // Example: 23 to 27 moves the slider from 0.37 to 0.73.
                    slider.value = ((valueOld % 10) + offset * (timer / leng)) * 0.1f * 0.9f + 0.1f;
                    yield return null;
                }

                slider.value = ((PowerValue) % 10) * 0.1f * 0.9f + 0.1f;
            }
            else
            {
                slider.value = ((PowerValue) % 10) * 0.1f * 0.9f + 0.1f;
            }
        }
    }
}
