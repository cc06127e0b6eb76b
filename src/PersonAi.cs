using UnityEngine;
using System.Collections.Generic;

internal class MotionState
{
	public bool isJump, isMove, isCatch, isDefense, isGoalkeeper, isFollow, isCameraLook, isHeaderShot, disLook, isDeath, playSpecial, pauseMove, readyMoveBall, isDribbles, isEnd, isStop, isPause,
	pauseFragment;

	/// <summary>
	/// 判断是否可以转身
	/// </summary>
	/// <value><c>true</c> if is look target; otherwise, <c>false</c>.</value>
	public bool isLookTarget
	{
		get
		{
			// Turning is blocked during a header, a move, a disabled look, or death.
			return !(isHeaderShot || isMove || disLook || isDeath);
		}
	}

	/// <summary>
	/// 判断是否可以进行防守
	/// </summary>
	/// <value><c>true</c> if play def ani; otherwise, <c>false</c>.</value>
	public bool playDefAni
	{
		get
		{
			return !(isMove || isDeath || isJump || playSpecial);
		}
	}
}

/// <summary>
/// Play action.
/// </summary>
internal class PlayAction
{
	System.Action<PersonAi> pAction;
	PersonAi personAi;
	public bool trigger;

	public PlayAction(PersonAi pai)
	{
		this.personAi = pai;
	}

	public void Play()
	{
		if (pAction != null)
		{
			pAction(this.personAi);
			// Cleared only when an action exists; with no action set, trigger stays as Set left
			// it.
			trigger = false;
		}
	}

	public void Set(System.Action<PersonAi> action)
	{
		trigger = true;
		this.pAction = action;
	}
}

/// <summary>
/// THE READY GET BALL.
/// </summary>
internal class ReadyGetBall
{
	public string name = string.Empty;
	public float distance = 1.5f;
	public bool ready = false, peopleTarget = false;
	public System.Action befor;
	public PlayAction DoIt;
	public System.Func<bool> trigger;

	public ReadyGetBall()
	{
	}

	public ReadyGetBall(PlayAction pa, System.Action befor, System.Action<PersonAi> act, float dis = 1.50f, bool pTarget = false, System.Func<bool> trigger = null)
	{
		this.ready = true;
		this.DoIt = pa;
		// The shared PlayAction is armed here, so building a ReadyGetBall replaces any action
		// already pending on it.
		DoIt.Set(act);
		this.befor = befor;
		this.distance = dis;
		this.peopleTarget = pTarget;
		this.trigger = trigger;
	}

	public bool Trigger()
	{
		if (trigger != null)
		{
			return trigger();
		}
		// Without a predicate the take-ball step is always allowed.
		return true;
	}
}

/// <summary>
/// Move point drive.
/// </summary>
internal class MovePointDrive
{
	public MovePoint runingMP;
	public List<MovePoint> arrMovePoint = new List<MovePoint>();

	public MovePointDrive()
	{
	}

	/// <summary>
	/// Gets the one.
	/// </summary>
	/// <returns>The one.</returns>
	/// 把数组里的第一元素返回
	/// 如果不同则替换 同则继续返回
	public MovePoint GetOne()
	{
		if (arrMovePoint.Count > 0)
		{
			// Reassigning only when the head differs keeps runingMP pointing at the current head;
			// isRun and MoveOver compare by reference against it.
			if (this.runingMP != this.arrMovePoint[0])
				this.runingMP = this.arrMovePoint[0];
		}
		else
			runingMP = null;	
		return this.runingMP;
	}

	public bool isRun()
	{
		// An empty queue never counts as running, even if runingMP still holds a finished point.
		if (this.arrMovePoint.Count == 0)
			return false;
		else
			return this.runingMP == this.arrMovePoint[0];
	}

	public void MoveOver()
	{
		// Removes the head only once GetOne has made it runingMP, so a point pushed to the front
		// in the meantime is not dropped unprocessed.
		if (arrMovePoint.Count > 0 && runingMP == this.arrMovePoint[0])
			arrMovePoint.RemoveAt(0);
	}
}

/// <summary>
/// Move point.
/// </summary>
internal class MovePoint
{
	public UnityEngine.Transform tr;
	public UnityEngine.Vector3 v3 = new UnityEngine.Vector3(0, -9999, 0);
	public System.Action<PersonAi> act;
}

/// <summary>
/// One player on the pitch (the "Player" object under Team1|Team2/&lt;position&gt;). It moves by
/// its own Update: to its MovePoints, after a followed object, in short jumps; it waits for the
/// ball with ReadyGetBall, holds it (the ball becomes its child), kicks and shoots through BallFly.
/// Distances are measured on the ground (x, z), against the path the ball took since the last
/// frame, so a fast ball is not missed between frames.
/// </summary>
public class PersonAi : MonoBehaviour
{
	/// <summary>
	/// The player's numbers for this fragment (null in the parade).
	/// </summary>
	public FightPlayers fp;
	/// <summary>
	/// The point the player is heading to; BallFly leads its passes there.
	/// </summary>
	public Vector3 moveTarget;
	public bool isFocus, isPassBall;
	/// <summary>
	/// Set by StopAll: the player no longer moves nor waits for the ball.
	/// </summary>
	public bool isEnd;
	/// <summary>
	/// Set on a player under a dribble skill: his scripted steps are dropped.
	/// </summary>
	public bool pauseFragment;

	/// <summary>
	/// Run speed in units a second, before SetAddSpeed.
	/// </summary>
	const float baseSpeed = 5f;
	/// <summary>
	/// Ground distance at which a pass is trapped by the player it was meant for.
	/// </summary>
	const float trapDistance = 1.5f;

	PlayerController _pC;
	GameObject _enemyGoal, _myBall;
	PersonLooks _PLooks;
	internal MotionState motion = new MotionState();
	PlayAction playAction;
	ReadyGetBall readyGetBall;
	float readyTimer, readyLimit;
	MovePointDrive drive = new MovePointDrive();
	float moveTimer, moveLimit;
	float addSpeed;
	int speedPriority;
	Transform followTarget;
	bool followNear;
	Vector3 jumpFrom, jumpTo;
	float jumpTimer;
	const float jumpTime = 0.35f;
	float pauseTimer, specialTimer;
	string curAnimation = string.Empty;
	Vector3 lastBallPos;
	bool hasLastBallPos;
	float ballSweep = float.MaxValue;
	/// <summary>
	/// Raised by StopAll so that kicks and shots still waiting for their delay are dropped.
	/// </summary>
	int actGeneration;

	public PlayerController pC
	{
		get { return _pC; }
		set { _pC = value; }
	}

	/// <summary>
	/// "Team1" or "Team2", from the team object above the player ("Team1p" in the parade counts as
	/// Team1).
	/// </summary>
	public string MyTeam
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				if (t.name.StartsWith("Team2"))
					return "Team2";
				if (t.name.StartsWith("Team1"))
					return "Team1";
				t = t.parent;
			}
			return "Team1";
		}
	}

	/// <summary>
	/// The goal this player attacks: BGoal for Team1, AGoal for Team2.
	/// </summary>
	public GameObject enemyGoal
	{
		get
		{
			if (_enemyGoal == null)
				_enemyGoal = GameObject.Find(MyTeam == "Team1" ? "BGoal" : "AGoal");
			return _enemyGoal;
		}
	}

	/// <summary>
	/// The point at the player's feet where a held ball sits.
	/// </summary>
	public GameObject myBall
	{
		get
		{
			if (_myBall == null)
				_myBall = transform.Find("myBall").gameObject;
			return _myBall;
		}
	}

	public PersonLooks PLooks
	{
		get
		{
			if (_PLooks == null)
				_PLooks = GetComponent<PersonLooks>();
			return _PLooks;
		}
	}

	Animation _ani;
	Animation Ani
	{
		get
		{
			if (_ani == null)
				_ani = GetComponent<Animation>();
			return _ani;
		}
	}

	BallFly Ball
	{
		get
		{
			if (_pC != null && _pC.ballFly != null)
				return _pC.ballFly;
			return null;
		}
	}

	/// <summary>
	/// The player holding the ball (its parent), or null while it lies under the Soccer root.
	/// Read from the tree, not by GetComponent.
	/// </summary>
	static Transform Carrier(BallFly ball)
	{
		Transform p = ball.transform.parent;
		if (p == null || p == ball.soccerRoot)
			return null;
		return p;
	}

	bool HasBall
	{
		get
		{
			BallFly ball = Ball;
			return ball != null && ball.transform.parent == transform;
		}
	}

	void Awake()
	{
		playAction = new PlayAction(this);
		moveTarget = transform.position;
	}

	void Start()
	{
		moveTarget = transform.position;
		PlayAnimation("待机");
	}

	void Update()
	{
		float dt = Time.deltaTime;
		isFocus = _pC != null && _pC.focus != null && (_pC.focus.T1 == this || _pC.focus.T2 == this);
		SweepBall();

		if (specialTimer > 0)
		{
			specialTimer -= dt;
			if (specialTimer <= 0)
				motion.playSpecial = false;
		}
		if (motion.isDeath || isEnd)
			return;

		if (HasBall)
		{
			Ball.transform.localPosition = new Vector3(0, 0.3f, 0);
			Ball.rigidbody.velocity = Vector3.zero;
		}
		else if (isPassBall)
			TrapPass();

		CheckReady(dt);
		if (isEnd || motion.isDeath)
			return;

		if (motion.isJump)
		{
			UpdateJump(dt);
			return;
		}
		if (pauseTimer > 0)
		{
			pauseTimer -= dt;
			motion.pauseMove = pauseTimer > 0;
			return;
		}
		if (followTarget != null)
			UpdateFollow(dt);
		else
			UpdateMove(dt);
	}

	/// <summary>
	/// Ground distance from the player to the path the ball took since the last frame.
	/// </summary>
	void SweepBall()
	{
		BallFly ball = Ball;
		// A hidden ball (before the first kick of a fragment) still lies where it was put.
		if (ball == null)
		{
			hasLastBallPos = false;
			ballSweep = float.MaxValue;
			return;
		}
		Vector3 now = ball.transform.position;
		Vector3 from = hasLastBallPos ? lastBallPos : now;
		// A jump of the ball (placed, not flown) is not a path.
		if (Ground(from - now).magnitude > 6)
			from = now;
		ballSweep = SegmentDistance(Ground(transform.position), Ground(from), Ground(now));
		lastBallPos = now;
		hasLastBallPos = true;
	}

	static Vector3 Ground(Vector3 v)
	{
		return new Vector3(v.x, 0, v.z);
	}

	static float SegmentDistance(Vector3 p, Vector3 a, Vector3 b)
	{
		Vector3 ab = b - a;
		Vector3 ap = p - a;
		float len = ab.x * ab.x + ab.z * ab.z;
		if (len < 0.0001f)
			return Vector3.Distance(p, a);
		float t = System.Math.Max(0f, System.Math.Min(1f, (ap.x * ab.x + ap.z * ab.z) / len));
		return Vector3.Distance(p, a + ab * t);
	}

	/// <summary>
	/// A pass meant for this player is stopped at his feet when it comes by.
	/// </summary>
	void TrapPass()
	{
		BallFly ball = Ball;
		if (ball == null || !ball.gameObject.activeSelf || ball.goTarget != gameObject)
			return;
		if (Carrier(ball) != null)
			return;
		if (ballSweep <= trapDistance)
		{
			SetBall(true);
			isPassBall = false;
		}
	}

	/// <summary>
	/// Fires the pending ReadyGetBall: its befor when the ball (or with peopleTarget, the player
	/// holding it) comes within its distance and its trigger allows; its act then, unless befor
	/// armed a new wait, or when the wait runs out (distance + 2.5 seconds).
	/// </summary>
	void CheckReady(float dt)
	{
		ReadyGetBall ready = readyGetBall;
		if (ready == null || !ready.ready)
			return;
		readyTimer += dt;
		bool near = false;
		BallFly ball = Ball;
		if (ball != null)
		{
			if (ready.peopleTarget)
			{
				Transform carrier = Carrier(ball);
				near = carrier != null && carrier != transform && Vector3.Distance(Ground(carrier.position), Ground(transform.position)) <= ready.distance;
			}
			else
				near = ballSweep <= ready.distance;
		}
		if (near && ready.Trigger())
		{
			ready.ready = false;
			if (ready.befor != null)
				ready.befor();
			// A befor that armed a new wait leaves this act behind; the new one owns the PlayAction.
			if (readyGetBall == ready)
			{
				readyGetBall = null;
				ready.DoIt.Play();
			}
		}
		else if (readyTimer >= readyLimit)
		{
			ready.ready = false;
			readyGetBall = null;
			ready.DoIt.Play();
		}
	}

	void Arm(ReadyGetBall ready, float dis)
	{
		readyGetBall = ready;
		readyTimer = 0;
		readyLimit = dis + 2.5f;
	}

	/// <summary>
	/// Waits for the ball: befor runs when it is within dis (pTarget: its carrier), act after
	/// befor or when the wait runs out. A new wait replaces the one pending.
	/// </summary>
	public void ReadyGetBall(System.Action befor, System.Action<PersonAi> act, float dis, bool pTarget = false, System.Func<bool> trigger = null)
	{
		Arm(new ReadyGetBall(playAction, befor, act, dis, pTarget, trigger), dis);
	}

	/// <summary>
	/// A keeper's wait: befor runs when a shot at his own goal comes within dis, or at once when
	/// now is true.
	/// </summary>
	public void IsGoalkeeper(System.Action befor, System.Action<PersonAi> act, float dis, bool now)
	{
		motion.isGoalkeeper = true;
		bool at = now;
		Arm(new ReadyGetBall(playAction, befor, act, dis, false, () => at || ShotAtMyGoal()), dis);
	}

	bool ShotAtMyGoal()
	{
		BallFly ball = Ball;
		if (ball == null || !ball.IsShooting || ball.goTarget == null)
			return false;
		return ball.goTarget.name == (MyTeam == "Team1" ? "AGoal" : "BGoal");
	}

	/// <summary>
	/// Waits for a ball that nobody holds to come within dis, for a header.
	/// </summary>
	public void HeaderShot(System.Action befor, System.Action<PersonAi> act, float dis)
	{
		motion.isHeaderShot = true;
		Arm(new ReadyGetBall(playAction, () =>
		{
			motion.isHeaderShot = false;
			befor();
		}, act, dis, false, () => Ball != null && (Carrier(Ball) == null || Carrier(Ball) == transform)), dis);
	}

	public void MoveTo(Vector3 v3, System.Action<PersonAi> act = null)
	{
		MovePoint mp = new MovePoint();
		mp.v3 = new Vector3(v3.x, 0, v3.z);
		mp.act = act;
		SetPoint(mp, Vector3.Distance(Ground(transform.position), mp.v3));
	}

	/// <summary>
	/// Runs after a moving object; near: arrival counts within 1.2 instead of 0.3.
	/// </summary>
	public void MoveTo(Transform tr, System.Action<PersonAi> act = null, bool near = false)
	{
		MovePoint mp = new MovePoint();
		mp.tr = tr;
		mp.act = act;
		followNear = near;
		SetPoint(mp, tr != null ? Vector3.Distance(Ground(transform.position), Ground(tr.position)) : 0);
	}

	void SetPoint(MovePoint mp, float dis)
	{
		followTarget = null;
		drive.arrMovePoint.Clear();
		drive.arrMovePoint.Add(mp);
		moveTimer = 0;
		// A move that has not arrived by then is finished where it stands.
		moveLimit = dis / System.Math.Max(0.5f, baseSpeed + addSpeed) * 2 + 1.5f;
		moveTarget = mp.tr != null ? Ground(mp.tr.position) : mp.v3;
	}

	void UpdateMove(float dt)
	{
		MovePoint mp = drive.GetOne();
		if (mp == null)
		{
			motion.isMove = false;
			if (!motion.playSpecial && curAnimation == "跑")
				PlayAnimation("待机");
			return;
		}
		motion.isMove = true;
		moveTimer += dt;
		Vector3 target = mp.tr != null ? Ground(mp.tr.position) : mp.v3;
		moveTarget = target;
		float arrive = mp.tr != null ? (followNear ? 1.2f : 0.3f) : 0.05f;
		bool done = Step(target, dt, arrive);
		if (!done && moveTimer >= moveLimit)
		{
			transform.position = new Vector3(target.x, transform.position.y, target.z);
			done = true;
		}
		if (done)
		{
			drive.MoveOver();
			motion.isMove = false;
			if (mp.act != null)
				mp.act(this);
		}
	}

	void UpdateFollow(float dt)
	{
		motion.isFollow = true;
		Vector3 target = Ground(followTarget.position);
		moveTarget = target;
		Step(target, dt, 0.5f);
	}

	/// <summary>
	/// One frame's run towards target; true once within arrive.
	/// </summary>
	bool Step(Vector3 target, float dt, float arrive)
	{
		Vector3 pos = transform.position;
		Vector3 d = target - Ground(pos);
		float dis = d.magnitude;
		if (dis <= arrive)
			return true;
		float step = System.Math.Max(0.5f, baseSpeed + addSpeed) * dt;
		Vector3 dir = d * (1f / dis);
		if (step >= dis - arrive * 0.5f)
			step = dis;
		transform.position = new Vector3(pos.x + dir.x * step, pos.y, pos.z + dir.z * step);
		if (motion.isLookTarget || motion.isMove)
			transform.LookAt(transform.position + dir);
		if (!motion.playSpecial && curAnimation != "跑")
			PlayAnimation("跑");
		return step >= dis || Vector3.Distance(Ground(transform.position), target) <= arrive;
	}

	void UpdateJump(float dt)
	{
		jumpTimer += dt;
		float t = System.Math.Min(1f, jumpTimer / jumpTime);
		transform.position = Vector3.Lerp(jumpFrom, jumpTo, t);
		if (t >= 1)
		{
			motion.isJump = false;
			transform.position = new Vector3(jumpTo.x, 0, jumpTo.z);
		}
	}

	/// <summary>
	/// A short leap (header, keeper's dive) to p; dive keeps the player down a moment after it.
	/// </summary>
	public void JumpTo(Vector3 p, bool dive)
	{
		motion.isJump = true;
		jumpFrom = transform.position;
		jumpTo = p;
		jumpTimer = 0;
		if (dive)
			PauseMove(0.6f);
	}

	public void LookAt(Vector3 v3)
	{
		transform.LookAt(new Vector3(v3.x, transform.position.y, v3.z));
	}

	public void SetMovetarget(Vector3 v3)
	{
		moveTarget = v3;
	}

	/// <summary>
	/// Adds to the run speed; a setting of lower priority than the one in force is ignored, and 0
	/// clears it.
	/// </summary>
	public void SetAddSpeed(float add, int priority)
	{
		if (add == 0)
		{
			if (priority >= speedPriority)
			{
				addSpeed = 0;
				speedPriority = 0;
			}
			return;
		}
		if (priority >= speedPriority)
		{
			addSpeed = add;
			speedPriority = priority;
		}
	}

	/// <summary>
	/// Takes the ball (it becomes the player's child) or lets it go where it is.
	/// </summary>
	public void SetBall(bool b)
	{
		BallFly ball = Ball;
		if (ball == null)
			return;
		if (b)
		{
			ball.gameObject.SetActive(true);
			ball.SetParent(gameObject);
			isPassBall = false;
		}
		else
		{
			motion.isDribbles = false;
			if (ball.transform.parent == transform)
				ball.ReturnSoccerroot();
		}
	}

	/// <summary>
	/// Traps the ball and keeps it.
	/// </summary>
	public void CatchBall()
	{
		motion.isCatch = true;
		SetBall(true);
		PlayAnimation("停球");
	}

	/// <summary>
	/// Kicks the ball at BallFly's target after delay; force offsets the aim.
	/// </summary>
	public void Kick(Vector3 force, Vector3 spin, float delay, string passType)
	{
		int gen = actGeneration;
		StartCoroutine(WaitFunc.IEStart(delay, () =>
		{
			if (gen != actGeneration)
				return;
			BallFly ball = Ball;
			if (ball == null)
				return;
			SetBall(false);
			ball.gameObject.SetActive(true);
			ball.Fly(force, passType, this);
		}));
	}

	/// <summary>
	/// A shot with what the ball is at (a header): the ball flies at the enemy goal now.
	/// </summary>
	public void Shooting(bool isGoal)
	{
		Shoot(0, "", isGoal);
	}

	/// <summary>
	/// A shot from the feet: the animation after d1, the kick d2 later.
	/// </summary>
	public void Shooting3(float d1, float d2, string passType, string aniName, bool isGoal)
	{
		int gen = actGeneration;
		if (aniName != string.Empty)
			StartCoroutine(WaitFunc.IEStart(d1, () =>
			{
				if (gen == actGeneration)
					PlayAnimation(aniName);
			}));
		Shoot(d1 + d2, passType, isGoal);
	}

	void Shoot(float delay, string passType, bool isGoal)
	{
		BallFly ball = Ball;
		if (ball == null)
			return;
		ball.SetShootinfo(isGoal, this);
		ball.SetTarget(enemyGoal);
		int gen = actGeneration;
		System.Action shoot = () =>
		{
			if (gen != actGeneration)
				return;
			SetBall(false);
			ball.gameObject.SetActive(true);
			ball.Fly(Vector3.zero, passType, this);
		};
		if (delay <= 0)
			shoot();
		else
			StartCoroutine(WaitFunc.IEStart(delay, shoot));
	}

	/// <summary>
	/// A steal at the ball along normal; a won one stops the ball.
	/// </summary>
	public void Steals(Vector3 normal, bool suf = true)
	{
		LookAt(transform.position + normal);
		PlayAnimation(suf ? "抢断" : "抢断失败", 0.6f);
		BallFly ball = Ball;
		if (suf && ball != null && Carrier(ball) == null)
			ball.StopFly();
	}

	/// <summary>
	/// Holds the player still for t seconds.
	/// </summary>
	public void PauseMove(float t)
	{
		pauseTimer = System.Math.Max(pauseTimer, t);
		motion.pauseMove = true;
	}

	/// <summary>
	/// Plays an animation by name; a time above 0 keeps it from being replaced by run or idle for
	/// that long.
	/// </summary>
	public void PlayAnimation(string aniName, float time = 0)
	{
		curAnimation = aniName;
		Animation ani = Ani;
		if (ani != null)
			ani.Play(aniName);
		if (time > 0)
		{
			motion.playSpecial = true;
			specialTimer = time;
		}
	}

	public void StopAnimation(string aniName)
	{
		if (curAnimation == aniName)
		{
			motion.playSpecial = false;
			specialTimer = 0;
			curAnimation = "待机";
			Animation ani = Ani;
			if (ani != null)
				ani.Play("待机");
		}
	}

	/// <summary>
	/// A sliding tackle; forward slides a little way towards the ball.
	/// </summary>
	public void SlidingTackle(bool forward)
	{
		PlayAnimation("铲球", 0.8f);
		BallFly ball = Ball;
		if (forward && ball != null)
		{
			Vector3 d = Ground(ball.transform.position - transform.position);
			if (d.magnitude > 0.01f)
				JumpTo(Ground(transform.position) + d.normalized * System.Math.Min(1.5f, d.magnitude), false);
		}
	}

	/// <summary>
	/// The carrier starts dribbling past: a tackle on him is then a real duel.
	/// </summary>
	public void Dribbles()
	{
		motion.isDribbles = true;
		PlayAnimation("带球");
	}

	/// <summary>
	/// The carrier's answer to a tackle: past it, or losing the ball.
	/// </summary>
	public void DribblesAnimation(bool past)
	{
		PlayAnimation(past ? "过人" : "被铲", 0.8f);
		if (!past)
			PauseMove(0.8f);
	}

	public bool GetDribbles()
	{
		return motion.isDribbles;
	}

	public void FollowAt(Transform tr)
	{
		drive.arrMovePoint.Clear();
		followTarget = tr;
		motion.isFollow = tr != null;
	}

	/// <summary>
	/// Follows what the camera follows in play: the ball (with its carrier).
	/// </summary>
	public void FollowAtCameraLook()
	{
		motion.isCameraLook = true;
		BallFly ball = Ball;
		if (ball != null)
			FollowAt(ball.transform);
	}

	public void FollowBreak()
	{
		followTarget = null;
		motion.isFollow = false;
		motion.isCameraLook = false;
		moveTarget = Ground(transform.position);
	}

	/// <summary>
	/// false knocks the player down (he stops and drops the ball); true gets him up.
	/// </summary>
	public void IsLife(bool b)
	{
		motion.isDeath = !b;
		if (!b)
		{
			SetBall(false);
			drive.arrMovePoint.Clear();
			followTarget = null;
			readyGetBall = null;
			PlayAnimation("倒地");
		}
		else
			PlayAnimation("待机");
	}

	/// <summary>
	/// Ends everything the player was doing: waits, moves, follows, jumps, pending kicks.
	/// </summary>
	public void StopAll()
	{
		actGeneration++;
		isEnd = true;
		readyGetBall = null;
		drive.arrMovePoint.Clear();
		drive.GetOne();
		followTarget = null;
		pauseTimer = 0;
		isPassBall = false;
		motion.isMove = motion.isFollow = motion.isCameraLook = motion.isHeaderShot = motion.isGoalkeeper = false;
		motion.isDribbles = false;
		if (motion.isJump)
		{
			motion.isJump = false;
			transform.position = new Vector3(jumpTo.x, 0, jumpTo.z);
		}
		moveTarget = Ground(transform.position);
		if (!motion.isDeath && !motion.playSpecial)
			PlayAnimation("待机");
	}
}
