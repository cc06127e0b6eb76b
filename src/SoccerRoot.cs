/*
 * Each frame, if the ball is where |x| is 19.65 to 20.35, |z| is under 1.7 and y is under 0.75, it
 * either sends the ball to the origin or ends the fragment, as _blockadeGoal decides.
 */
using UnityEngine;

public class SoccerRoot : MonoBehaviour {
	public BallFly ball;
	void Update(){
		float x=Mathf.Abs(ball.transform.position.x);
		if(x>19.65f&&x<20.35f&&Mathf.Abs(ball.transform.position.z)<1.7f&&ball.transform.position.y<0.75f){
			if(ball._playerController._sm._blockadeGoal){
				ball.Fly2Point(Vector3.zero,string.Empty);
			}else{
				ball._playerController.EndFragment(true);
			}
		}
	}
}
