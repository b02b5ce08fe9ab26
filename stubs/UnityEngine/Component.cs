// Stand-in for UnityEngine.Component and UnityEngine.Behaviour (Unity engine is not here).
namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go == null ? null : go.transform; } }
		public override string name
		{
			get { return go == null ? base.name : go.name; }
			set { if (go == null) base.name = value; else go.name = value; }
		}

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }

		// Called right after the component is put on its GameObject (before Awake).
		internal virtual void OnAdded() { }
	}

	public class Behaviour : Component
	{
		internal bool enabledValue = true;

		// Enabling or disabling a MonoBehaviour on an active object sends OnEnable/OnDisable.
		public bool enabled
		{
			get { return enabledValue; }
			set
			{
				if (enabledValue == value) return;
				enabledValue = value;
				if (this is MonoBehaviour mb && !destroyed) Scene.RefreshBehaviour(mb);
			}
		}
	}
}
