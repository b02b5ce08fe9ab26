// Stand-in for UnityEngine.MonoBehaviour (Unity engine is not here): coroutines and Invoke by name.
// The messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy) are sent by the
// frame loop in Player.cs.
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started, live;

		// Runs the routine up to its first yield now; stops when the object becomes inactive or is
		// destroyed. On an inactive object it does not start (as in Unity) and returns null.
		public Coroutine StartCoroutine(IEnumerator routine) { return Coroutines.Start(this, routine); }

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started on " + GetType().Name);
				return null;
			}
			return Coroutines.Start(this, (IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(IEnumerator routine) { Coroutines.Stop(this, routine); }

		// Calls the parameterless method (of any access) by name after time game seconds, as long
		// as this component is not destroyed.
		public void Invoke(string methodName, float time) { Coroutines.AddInvoke(this, methodName, time); }

		// Drops the calls of that name still waiting on this component.
		public void CancelInvoke(string methodName) { Coroutines.CancelInvoke(this, methodName); }
	}
}
