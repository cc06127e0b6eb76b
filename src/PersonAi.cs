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
