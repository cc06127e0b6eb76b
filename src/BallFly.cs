/*
 * Drives the match ball: it picks an aim point, turns a pass or shot type into a launch velocity,
 * and reports who holds, kicked or receives the ball. Callers set the receiver with SetTarget and,
 * for shots, the outcome with SetShootinfo before calling Fly or Fly2Point. Both of these feed
 * ballFly, which reads successGoal and goTarget to choose speed, height and miss offsets. ballFly
 * also arms the Radian state that FixedUpdate uses to bend arc shots, and records the kicker and
 * the kick time. Holding works through parenting: SetParent attaches the ball to a player, and
 * ReturnSoccerroot puts it back under the Soccer object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq.Expressions;

public class BallFly : MonoBehaviour
{
	
	/// <summary>
	/// Cached by _thisInst on first use from the SoccerRoot found on the "Soccer" object.
	/// </summary>
	private static BallFly thisInst;
	[System.NonSerialized]
	private float
		Power = 13f;
	/// <summary>
	/// Overwritten by every ballFly with the final launch speed, so GetTargetPoint leads the
	/// receiver using the previous kick's speed.
	/// </summary>
	private float flySpeed = 11f;
	
	public Transform sroot;
	
	[System.NonSerialized]
	public GameObject goFrom;
	public GameObject goTarget;
	public Transform goKickPerson;
	/// <summary>
	/// Time of the last kick, read by slowDown so collisions in the first 0.1 s after a kick are
	/// not damped.
	/// </summary>
	private float kickTimer;
	public BallShadow shadow;
	[System.NonSerialized]
	public ShootInfo shootInfo = new ShootInfo ();
	public bool successGoal;

	public PlayerController _playerController;

	float absX;
	public PersonAi _keeper;

	/// <summary>
	/// Sideways unit vector and switch for a curving shot; ballFly sets both and FixedUpdate reads
	/// them every physics step.
	/// </summary>
	class Radian{
		public Vector3 normal;
		public bool start=true;
		public void init(){

		}
	}

	Radian _radian = new Radian();

	public Transform soccerRoot {
		get {
			if (sroot == null) {
				sroot = GameObject.Find ("Soccer").transform;
			}
			return sroot;
		}
	}
	
	public bool IsFly {
		get {
			// Counts as flying while the rigidbody is awake, including while it rolls; a
			// deactivated ball never counts.
			return !rigidbody.IsSleeping () && gameObject.activeSelf;
		}
	}
	
	public bool IsShooting {
		get {
			return TargetIsGoal () && IsFly;
		}
	}
	
	private bool slowDown {
		get {
			return kickTimer + 0.1f < Time.time;
		}
	}
	
	public static BallFly _thisInst {
		get {
			if (thisInst == null) {
				thisInst = GameObject.Find ("Soccer").GetComponent<SoccerRoot> ().ball;
			}
			return thisInst;
		}
	}
	
	void Awake ()
	{
		PhysicMaterial pm = new PhysicMaterial ("New Material");
		pm.bounciness = 0.2f;
		collider.material = pm;
	}
	
	public void InitData ()
	{
		shootInfo = new ShootInfo ();
		rigidbody.velocity = Vector3.zero;
		successGoal = false;
	}

	void FixedUpdate(){

		// While an arc is armed and the ball is above 0.21, this pushes against the sideways kick
		// in proportion to the current speed, so the ball starts off to one side and bends back.
		if (_radian.start) {
			if(transform.position.y>0.21f)
			rigidbody.AddForce (-0.75f * _radian.normal * GetVelocityLeng ());
		}
	}

	public void Fly (Vector3 offSet, string passType = "", PersonAi kickAi = null)
	{
		Vector3 target = GetTargetPoint ();
		ballFly (target + offSet, passType,kickAi);
	}
	public void Fly2Point (Vector3 target, string passType = "", PersonAi kickAi = null)
	{
		ballFly (target, passType, kickAi);
	}
	private Vector3 GetTargetPoint ()
	{
		// Leads a moving receiver. Example: flySpeed 11 and ball 6 from moveTarget give timeFly
		// 6/(11-1)=0.6 and speedChange 1.92. If the receiver is within 0.576 of moveTarget the
		// ball aims there; otherwise it aims 1.92 from the receiver toward moveTarget.
		var target = goTarget.transform.position;
		var ai = goTarget.GetComponent<PersonAi> ();
		if (ai != null) {
			var newTargetPoint = ai.moveTarget;
			//计算目标点与新目标点的方向向量
			var dir = Vector3.Normalize (newTargetPoint - target);
			//计算目标点与新目标点的距离
			var dis = Vector3.Distance (ai.transform.position, newTargetPoint);
			var ballDis = Vector3.Distance (transform.position, newTargetPoint);
			//计算球飞行的时间
			var timeFly = ballDis / (flySpeed - ballDis / 6);
			//强制球员修正的距离
			var speedChange = 3.2f * timeFly;
			//如果 球员隐藏位置 在强制球员修正的距离内
			if(dis <= speedChange*0.3f){
				target = ai.moveTarget;
			}
			else {
				target = goTarget.transform.position + speedChange * dir;
			}
		}
		return target;
	}
	//普通飞行
	private void ballFly (Vector3 target, string passType = "", PersonAi kickAi = null)
	{
		// A ';' in passType marks an arc shot; only the text before the first ';' is used as the
		// pass type.
		string[] splits = passType.Split (";");
		bool isArc = false;
		if (splits.Length > 1) {
			passType = splits [0];
			isArc = true;
		}


		// With no kicker given, the ball's current parent is treated as the kicker, so this must
		// run before ReturnSoccerroot detaches it.
		if(kickAi){
			goKickPerson = kickAi.transform;
		}
		else{
			goKickPerson = transform.parent;
		}
		kickTimer = Time.time;
		rigidbody.velocity = Vector3.zero;
		ReturnSoccerroot ();
		Vector3 origin = target;
		float speed = Power;
		
		bool heightTip = true;
		// Each pass type sets a base speed and may raise or shift the aim; unknown types keep
		// Power. Several cases read successGoal, so SetShootinfo has to come before the kick.
		switch (passType) {
		case "头球摆渡":
			speed = 8;
			break;
		case "高球":
			speed = 9.5f;
			break;
		case "半高":
			speed = 11.5f;
			break;
		case "地面":
			speed = 12.5f;
			break;
		case "点球":

			speed = successGoal ? 21 : 15;
			break;
		case "吊射":
			speed = 7.5f;
			target = origin;
			target *= 0.87f;
			target.y += 1;								/// 为了让球飞高点
			break;
		case "勺子":
			speed = 8;
			target = origin;
			target.y += successGoal ? 0.2f : 2;
			break;
		case "远程吊射":
			speed = 13f;
			target = origin;
			target *= 0.95f;
			target.y += 1;//为了让球飞高点	
			// Only this case turns off the miss branch that aims at the keeper below.
			heightTip=false;
			break;
		
		case "任意球射门":			//第31种必杀任意球射门（偷射）
			speed = 13;
			speed += successGoal ? 0 : -1.5f;
			target.y += successGoal ? 4 : 5.5f;		// 为了让球飞高点
			target.z += successGoal ? 0 : 2f;
			break;

		case "任意球射门电梯":
			speed = 15;
			target.y += successGoal ? 0 : 2;
			break;
		
		case "角度点球射门":		//[211]角度点球射门（捞射）
			speed = successGoal ? 15 : 13;
			target.y += Random.Range (0, 1.2f);
			target.z += Random.Range (-1f, 1f);
			break;

        case "普通射门":
        	speed = 15;
            if (!successGoal) {
                target.y += 2.5f;
                speed -= 3.5f;
            }
			break;
        case "大力远射":
			speed = 16;
           
            if (!successGoal) {
                target.y += 6;
                speed += 2;
            }
			break;
		default:
			break;
		}

		// Shots at a goal get a small random spread; a shot marked as a miss is then moved either
		// to the keeper's z two units higher, or nine units up and three to the side.
		if (TargetIsGoal ()) {
			////// 基础偏移为随机:
			target.y += UnityEngine.Random.Range (0, 0.7f);
			target.z += UnityEngine.Random.Range (-0.3f, 0.3f);
			if (!successGoal) {
				//// 如果原本并不是进球的话，朝门偏移
				if (Random.Range (-1f, 1f) > 0 && _keeper && heightTip) {
					target.y += 2;
					target.z = _keeper.transform.position.z;
				} else {
					target.y += 9;
					target.z += (Random.Range (-1f, 1f) > 0) ? 3 : -3;
				}
			}
		}
		///// 根据飞行距离增加一些速度
		var dist = Vector3.Distance (transform.position, target);
		// Longer kicks go faster: a base of 12.5 over a distance of 10 becomes 12.5 × 1.2 = 15.
		speed *= 1 + dist * 0.02f;
		
		flySpeed = speed;
		// Used directly as the upward velocity: distance 10 at speed 15 gives 3.2. Longer, slower
		// kicks therefore rise higher.
		var flyTime = dist * 4.8f / speed;
		
		rigidbody.velocity = Vector3.zero;
		// Only the horizontal direction is kept, so speed sets ground speed and flyTime alone sets
		// the lift.
		var dir = transform.position - target;
		dir.y = 0;
		dir = dir.normalized;
		dir = new Vector3 (-dir.x * speed, flyTime, -dir.z * speed);
		
		if (isArc) {
			var v = new Vector3(-dir.z, 0 ,dir.x).normalized;
			var time =dist/ speed;
			// The sign of v is chosen from the quadrant of the kick and whether its x or z part
			// dominates, so each kick direction bends a fixed way. The offset grows with
			// dist/speed times 4.5.
			bool goalYaw = Mathf.Abs(v.x)>=Mathf.Abs(v.z);
			if(v.x * v.z>0){
				if(!goalYaw){
					v *= -1;
				}
			}
			else{
				if(goalYaw){
					v *= -1;
				}
			}
			_radian.normal = v;
			_radian.start = true;
			dir = dir + v*time *4.5f;
		} else {
			_radian.start = false;
		}

		rigidbody.velocity = dir;

		rigidbody.AddTorque (0, 30, -5);
		
		SoundDrive.Play ("sound_shoot");
		// This clears only the shot record; the successGoal field keeps its value until
		// SetShootinfo or InitData.
		shootInfo.successGoal = false;
	}

	public Vector3 GetPoint (float time)
	{
		// Straight-line guess from the current velocity that ignores gravity and the arc force.
		return transform.position + time * rigidbody.velocity;
	}

	public Vector3 GetVelocity ()
	{
		return rigidbody.velocity;
	}

	/// <summary>
	/// 设置目标球员.
	/// </summary>
	/// <param name="go">目标球员.</param>
    public void SetTarget (GameObject go)
    {
        // The previous receiver is kept in goFrom for GetOldPerson2.
        goFrom = goTarget;
        goTarget = go;
    }

    public void ReturnSoccerroot ()
    {
        transform.parent = soccerRoot;
    }
	/// <summary>
	/// 设置球的父物体.
	/// </summary>
	/// <param name="go">指定的物体为父节点.</param>
	public void SetParent (GameObject go)
	{
		transform.parent = go.transform;
		// Puts the ball 0.3 above the holder's origin and stops its motion so it travels with the
		// holder.
		transform.localPosition = new Vector3 (0, 0.3f, 0);
		rigidbody.velocity = Vector3.zero;
	}
	/// <summary>
	/// 获取持有球员.
	/// </summary>
	/// <returns>The person.</returns>
	public PersonAi GetPerson ()
	{

		PersonAi ai = transform.parent.GetComponent<PersonAi> ();
		return ai;
	}
	public PersonAi GetOldPerson2 ()
	{
		PersonAi ai = goFrom.GetComponent<PersonAi> ();
		return ai;
	}

	public PersonAi GetKickPerson ()
	{
		PersonAi ai = goKickPerson.GetComponent<PersonAi> ();
		
		return ai;
	}
	/// <summary>
	/// 获取速度.
	/// </summary>
	/// <returns>The velocity leng.</returns>
	public float GetVelocityLeng ()
	{
		return rigidbody.velocity.magnitude;
	}

	public float GetFlytime ()
	{
		var target = goTarget.transform.position;
		var ai = goTarget.GetComponent<PersonAi> ();
		
		if (ai != null) {
			target = ai.moveTarget;
		}
		float length = Vector3.Distance (transform.position, target);
		
		return 0;
	}

	void OnCollisionEnter (Collision collision)
	{
		// Only hits on objects named "Collision" after the first 0.1 s lose 30% of their speed.
		if (collision.collider.name == "Collision" && slowDown) {
			rigidbody.velocity *= 0.7f;
		}
	}
	
	/// <summary>
	/// 设置是否进球.
	/// </summary>
	/// <param name="success">If set to <c>true</c> is success.</param>
	/// <param name="pai">射门球员.</param>
	public void SetShootinfo (bool success, PersonAi pai)
	{
		successGoal = success;
		shootInfo.successGoal = success;
		shootInfo.pai = pai;
	}

	public bool isGoal(){
		if(shootInfo==null) return false;
		return shootInfo.successGoal;
	}
	
	public bool TargetIsGoal ()
	{
		if (goTarget.name.Length == 0)
			return false;
		
		// Drops the first character, so "AGoal" and "BGoal" both count as a goal target.
		return goTarget.name.Remove (0, 1) == "Goal";/// 这个Goal带了a或b前缀 不清楚 对于BallFly 说 [a|b]Goal 不会等于goTarget.name
	}
	
	public bool GetTargetGoal ()
	{
		string str = string.Empty;
		bool isGoal = false;
		
		// The current fragment's isSelf flag picks "BGoal" for the player's own side and "AGoal"
		// otherwise.
		if (_playerController._FightCtor.fragmentData [_playerController._FightCtor.curF].isSelf) {
			str = "BGoal";
		} else {
			str = "AGoal";
		}
		
		if (goTarget.name == str) {
			isGoal = true;
		}
        
		return isGoal;
	}
	
	public string GetTeam ()
	{
		
		if (IsFly) {
			return "Fly";
		}
		if (transform.parent.name == "Soccer") {
			return "Soccer";
		}
		
		// When the ball hangs under a player laid out as Team expects (team object, then slot,
		// then player), this is the team object's name.
		return transform.parent.parent.parent.name;
	}
	
	/// <summary>
	/// 射门时的弧度
	/// </summary>
	public class ShootInfo
	{
		public bool radian;
		public bool successGoal;
		public PersonAi pai;
	}
	
	public void StopFly ()
	{
		rigidbody.velocity = Vector3.zero;
	}
}
