// Stand-in for Unity's coroutine scheduler and yield instructions (Coroutine, WaitForSeconds,
// AsyncOperation) and for Invoke (Unity engine is not here). Everything runs in game time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal bool done;
		internal int readyFrame;
		internal double readyTime;
		internal object waitFor;    // WWW, AsyncOperation or Coroutine still to finish

		internal bool Ready
		{
			get
			{
				if (Time.frameCount < readyFrame || Time.now < readyTime - 1e-6) return false;
				if (waitFor is WWW w) return w.isDone;
				if (waitFor is AsyncOperation op) return op.isDone;
				if (waitFor is Coroutine c) return c.done;
				return true;
			}
		}
	}

	// LoadLevelAsync: progress stops at 0.9 until allowSceneActivation is true; the level is then
	// loaded at the start of the next frame.
	public class AsyncOperation : YieldInstruction
	{
		internal int level;
		internal bool loaded;
		internal int startFrame;
		float progressValue;
		public bool allowSceneActivation = true;
		public bool isDone { get { return loaded; } }
		public float progress { get { return progressValue; } }

		internal void Advance()
		{
			if (loaded || Time.frameCount <= startFrame) return;
			// Progress here jumps from 0 straight to 0.9 on the first frame after the request, and
			// with activation allowed the level loads in that same call, unlike Unity, whose
			// progress rises as background loading proceeds.
			progressValue = 0.9f;
			if (!allowSceneActivation) return;
			loaded = true;
			progressValue = 1f;
			Application.LoadLevel(level);
		}
	}

	internal static class Coroutines
	{
		internal static readonly List<Coroutine> running = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();

		internal class Invocation { public MonoBehaviour target; public string method; public double due; }

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) return null;
			if (owner.destroyed || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, routine = routine };
			running.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Scene.ReportException(e); more = false; }
			if (!more) { c.done = true; return; }
			object y = c.routine.Current;
			c.readyFrame = Time.frameCount + 1;
			c.readyTime = 0;
			c.waitFor = null;
			if (y is WaitForSeconds ws) c.readyTime = Time.now + ws.seconds;
			else if (y is WWW || y is AsyncOperation || y is Coroutine) c.waitFor = y;
			else if (y is IEnumerator nested) c.waitFor = Start(c.owner, nested);
		}

		internal static void Stop(MonoBehaviour owner, IEnumerator routine)
		{
			foreach (Coroutine c in running)
				if (ReferenceEquals(c.owner, owner) && routine != null && ReferenceEquals(c.routine, routine))
					c.done = true;
		}

		internal static void StopAll(MonoBehaviour owner)
		{
			foreach (Coroutine c in running)
				if (ReferenceEquals(c.owner, owner)) c.done = true;
		}

		internal static void RunDue()
		{
			foreach (Coroutine c in running.ToArray())
			{
				if (c.done) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; continue; }
				if (c.Ready) Step(c);
			}
			running.RemoveAll(c => c.done);
		}

		internal static void AddInvoke(MonoBehaviour target, string method, float time)
		{
			invokes.Add(new Invocation { target = target, method = method, due = Time.now + time });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			invokes.RemoveAll(i => ReferenceEquals(i.target, target) && i.method == method);
		}

		internal static void RunInvokes()
		{
			Invocation[] due = invokes.Where(i => i.due <= Time.now + 1e-6).OrderBy(i => i.due).ToArray();
			foreach (Invocation i in due)
			{
				invokes.Remove(i);
				if (i.target.destroyed) continue;
				if (Messages.Find(i.target.GetType(), i.method) == null)
					Debug.LogError("Trying to Invoke method: " + i.target.GetType().Name + "." + i.method + " couldn't be called.");
				else Messages.Send(i.target, i.method);
			}
		}

		internal static void AdvanceAsync()
		{
			foreach (AsyncOperation op in asyncOps.ToArray()) op.Advance();
			asyncOps.RemoveAll(op => op.loaded);
		}

		internal static void Clear()
		{
			running.Clear();
			invokes.Clear();
			asyncOps.Clear();
		}
	}
}
