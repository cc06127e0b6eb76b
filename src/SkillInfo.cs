/*
 * Timing settings on a skill effect prefab that SkillBase.PlayBlack reads; on Start it shakes the
 * screen with strength 0.7 after the set delay when shaking is enabled.
 */
using UnityEngine;
using System.Linq.Expressions;

public class SkillInfo : MonoBehaviour
{

    public string _名称 = "未命名";
    public float _时长 = 3.5f;
    public float _踢球点 = 0.9f;
    public bool _固定位置;
    public ShakeControl 震屏;

	void Start()
	{
		if (震屏.是否触发)
		{
			StartCoroutine(WaitFunc.IEStart(震屏.延迟时间, () =>
			{
                MyEffect.StartShock(0.7f);
			}));
		}
	}
	
	[System.Serializable]
	public class ShakeControl
	{
		public bool 是否触发;
		/// <summary>
		/// The delay is limited to 0 to 10 seconds in the inspector.
		/// </summary>
		[Range(0.0f, 10.0f)] 
		public float 延迟时间;
	}
}
