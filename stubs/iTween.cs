// Stands in for the iTween tweening plug-in: a small working replacement with linear easing.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
	enum Kind { Move, Scale, Rotate, PunchScale, PunchRotation }

	static List<iTween> running = new List<iTween>();

	Kind kind;
	string method;
	Hashtable args;
	float time;
	float delay;
	float elapsed;
	bool loop;
	bool started;
	bool paused;
	bool stopped;
	Vector3 from;
	Vector3 to;

	public static Hashtable Hash(params object[] pArgs)
	{
		Hashtable lHash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		// An odd argument count drops the last key silently here; iTween logs an error and returns
		// null instead.
		for (int i = 0; i + 1 < pArgs.Length; i += 2)
		{
			lHash[pArgs[i]] = pArgs[i + 1];
		}
		return lHash;
	}

	public static void MoveTo(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.Move, "to", pArgs); }
	public static void MoveTo(GameObject pTarget, Vector3 pPosition, float pTime) { launch(pTarget, Kind.Move, "to", Hash("position", pPosition, "time", pTime)); }
	public static void MoveFrom(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.Move, "from", pArgs); }
	public static void MoveAdd(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.Move, "add", pArgs); }
	public static void ScaleTo(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.Scale, "to", pArgs); }
	public static void ScaleFrom(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.Scale, "from", pArgs); }
	public static void RotateTo(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.Rotate, "to", pArgs); }
	public static void PunchScale(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.PunchScale, "punch", pArgs); }
	public static void PunchScale(GameObject pTarget, Vector3 pAmount, float pTime) { launch(pTarget, Kind.PunchScale, "punch", Hash("amount", pAmount, "time", pTime)); }
	public static void PunchRotation(GameObject pTarget, Hashtable pArgs) { launch(pTarget, Kind.PunchRotation, "punch", pArgs); }
	public static void PunchRotation(GameObject pTarget, Vector3 pAmount, float pTime) { launch(pTarget, Kind.PunchRotation, "punch", Hash("amount", pAmount, "time", pTime)); }

	public static void Stop(GameObject pTarget)
	{
		foreach (iTween lTween in running.ToArray())
		{
			if (lTween.gameObject == pTarget)
			{
				lTween.stop();
			}
		}
	}

	public static void Pause(GameObject pTarget)
	{
		foreach (iTween lTween in running)
		{
			if (lTween.gameObject == pTarget)
			{
				lTween.paused = true;
			}
		}
	}

	static void launch(GameObject pTarget, Kind pKind, string pMethod, Hashtable pArgs)
	{
		iTween lTween = pTarget.AddComponent<iTween>();
		lTween.kind = pKind;
		lTween.method = pMethod;
		lTween.args = pArgs;
		lTween.time = pArgs.ContainsKey("time") ? Convert.ToSingle(pArgs["time"]) : 1f;
		lTween.delay = pArgs.ContainsKey("delay") ? Convert.ToSingle(pArgs["delay"]) : 0f;
		// Only "loop" repeats in this stub; iTween's "pingPong" looptype plays back and forth, but
		// here it runs once.
		lTween.loop = Convert.ToString(pArgs["looptype"]) == "loop";
		running.Add(lTween);
	}

	void stop()
	{
		stopped = true;
		running.Remove(this);
		Destroy(this);
	}

	void Update()
	{
		if (args == null)
		{
			Destroy(this);
			return;
		}
		if (stopped || paused)
		{
			return;
		}
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0)
			{
				return;
			}
			begin();
		}
		elapsed += Time.deltaTime;
		float lT = time > 0 ? Mathf.Min(1f, elapsed / time) : 1f;
		apply(lT);
		if (lT < 1f)
		{
			return;
		}
		if (loop)
		{
			elapsed = 0;
			return;
		}
		stop();
		send("oncomplete");
	}

	void begin()
	{
		started = true;
		foreach (iTween lTween in running.ToArray())
		{
			if (lTween != this && lTween.started && lTween.kind == kind && lTween.gameObject == gameObject)
			{
				lTween.stop();
			}
		}
		Vector3 lNow = get();
		Vector3 lGiven = given(method == "to" || method == "from" ? lNow : Vector3.zero);
		from = method == "from" ? lGiven : lNow;
		to = method == "from" ? lNow : method == "add" ? lNow + lGiven : lGiven;
		apply(0);
		send("onstart");
	}

	Vector3 given(Vector3 pDefault)
	{
		// Only "position" and "amount" are read, so "scale" for ScaleTo and "rotation" for
		// RotateTo are ignored in this stub, unlike iTween, which tweens to them.
		Vector3 lValue = args["position"] is Vector3 lPosition ? lPosition : args["amount"] is Vector3 lAmount ? lAmount : pDefault;
		if (args.ContainsKey("x")) lValue.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) lValue.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) lValue.z = Convert.ToSingle(args["z"]);
		return lValue;
	}

	void apply(float pT)
	{
		Vector3 lValue = method == "punch"
			? from + to * (Mathf.Sin(pT * Mathf.PI * 4f) * (1f - pT))
			: from + (to - from) * pT;
		switch (kind)
		{
			case Kind.Move: transform.position = lValue; break;
			case Kind.Scale: case Kind.PunchScale: transform.localScale = lValue; break;
			default: transform.eulerAngles = lValue; break;
		}
	}

	Vector3 get()
	{
		switch (kind)
		{
			case Kind.Move: return transform.position;
			case Kind.Scale: case Kind.PunchScale: return transform.localScale;
			default: return transform.eulerAngles;
		}
	}

	void send(string pKey)
	{
		if (args[pKey] is string lMessage)
		{
			GameObject lTarget = args[pKey + "target"] as GameObject ?? gameObject;
			lTarget.SendMessage(lMessage);
		}
	}

	void OnDestroy()
	{
		running.Remove(this);
	}
}
