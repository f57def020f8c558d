// Plain stand-in for Unity's engine: MonoBehaviour and coroutines (yield null, WaitForSeconds, WaitForEndOfFrame, nested).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		[NonSerialized] internal bool awoken, started, onEnabled;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var co = new Coroutine { owner = this, routine = routine };
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				co.done = true;
				return co;
			}
			EngineHost.coroutines.Add(co);
			co.Advance();
			return co;
		}
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		Coroutine waiter;
		object wait;
		int waitFrame;
		bool waitInEnd;
		double resumeAt;

		// runs the routine to its next yield; a finished routine resumes the one waiting on it at once
		internal void Advance()
		{
			while (true)
			{
				try
				{
					if (!routine.MoveNext()) { done = true; break; }
				}
				catch (Exception e) { EngineHost.LogException(e); done = true; break; }
				wait = routine.Current;
				waitFrame = Time.frame;
				waitInEnd = EngineHost.inEndOfFrame;
				if (wait is WaitForSeconds w) resumeAt = Time.exactTime + w.seconds;
				if (!(wait is Coroutine c)) return;
				if (!c.done) { c.waiter = this; return; }
			}
			if (waiter != null && !waiter.done && waiter.owner) waiter.Advance();
		}

		internal bool Ready(bool endOfFrame)
		{
			if (wait is WaitForEndOfFrame) return endOfFrame && (waitFrame < Time.frame || !waitInEnd);
			if (endOfFrame) return false;
			if (wait is WaitForSeconds) return Time.exactTime >= resumeAt - 1e-6;
			if (wait is Coroutine c) return c.done;
			return waitFrame < Time.frame;
		}
	}
}
