/*
 * Each frame, keeps a shadow flat under an assigned ball, shrinking and fading it as the ball
 * rises; with no ball set it does nothing.
 */
using UnityEngine;

//---------------------------------------------------------------
// LateUpdate will update the position to match the ball
//---------------------------------------------------------------
public class BallShadow : MonoBehaviour
{
		public  Transform	footBall;
		private Material	material;
		
		private Vector3		maxSize = new Vector3(.003f  *100  , .003f *100,.003f  *100);
		private Vector3		minSize = new Vector3(.0023f *100  , .0023f *100,.0023f *100);
		
		void Awake()
		{
			material = this.renderer.material;
		}
		
		void LateUpdate()
		{
			if( !footBall ) return;
			
			Vector3 temp = footBall.position;
			
			temp.y = .01f;
			
			this.transform.position = temp;
			
			// Height 0 gives t=0 (scale 0.3, shadow 1) and 1.25 gives t=0.5 (scale 0.265, shadow
			// 0.65); both Lerps clamp t, so any height above 2.5 stays at the minimum.
			float t = footBall.position.y / 2.5f;
			
			this.transform.localScale = Vector3.Lerp( maxSize, minSize, t );
			
			material.SetFloat("_Shadow", Mathf.Lerp(1f, 0.3f, t)); 
		}
	
		public void setBall(Transform tra)
		{
		     footBall = tra;	
		}
}
