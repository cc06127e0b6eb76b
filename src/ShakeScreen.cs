/*
 * Shakes the attached object back and forth along its local z axis for a limited time. StartShock
 * arms the shared Shock state and sets its duration. Each Update then adds frame time to Life,
 * places z at the start position plus the current offset, and ends the shake once Life passes
 * MaxLife.
 */
using UnityEngine;

public class ShakeScreen : MonoBehaviour
{
    #region Private field
    
    private class Shock
    {

        public bool StartShock;
        /// <summary>
        /// 抖动频率。
        /// </summary>
        public float Frequency = 15;
        /// <summary>
        /// 抖动幅度。
        /// </summary>
        public float Amplitude = 60;
        /// <summary>
        /// 抖动生存时间。
        /// </summary>
        public float Life;
        /// <summary>
        /// 抖动的最长时间。
        /// </summary>
        public float MaxLife = 0.7f;
        /// <summary>
        /// 抖动衰减。
        /// </summary>
        public float Attenuation = 25;

        /// <summary>
        /// 重新计算一个抖动偏移量。
        /// </summary>
        public float reDisplacement()
        {
            float tm = 1f / Frequency;
            float fmo = Life % tm;
            int d = fmo > tm / 2 ? 1 : -1;
            // With Frequency 15 the period is about 0.0667. At Life 0.05, fmo is 0.05, past the
            // half period, so d is 1. The offset is then (60 - 25/0.7*0.05) * 0.0667 * 0.05, about
            // 0.194.
            return (Amplitude - Attenuation * (1f / MaxLife) * Life) * tm * fmo * d;

        }
    }


    #endregion


    GameObject _mainPanel;
    Vector3 _startV3;
    Shock _shock = new Shock();


    void Start()
    {
        _mainPanel = this.gameObject;
        // Offsets are applied to this captured position rather than accumulated, so the shake
        // never drifts.
        _startV3 = _mainPanel.transform.localPosition;
    }

    void Update()
    {
        if(_shock.StartShock)
        {
            _shock.Life += Time.deltaTime;
            if (_shock.Life > _shock.MaxLife)
            {
                // Zeroing Life before the offset below makes fmo 0, so the last frame puts the
                // object back at its start z.
                _shock.Life = 0;
                _shock.StartShock = false;
            }

            _mainPanel.transform.localPosition = new Vector3(_startV3.x, _startV3.y, _startV3.z + _shock.reDisplacement());
        }
    }



    /// <summary>
    /// 开启抖动。
    /// </summary>
    /// <param name="maxLife">抖动持续多久</param>
    public void StartShock(float maxLife = 0.7f)
    {
        _shock.StartShock = true;
        // Life is not reset here, so a call during a shake continues from the current Life with
        // the new duration.
        _shock.MaxLife = maxLife;
    }




}
