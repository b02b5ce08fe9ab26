/*
 * Spawns effect prefabs by name, either at a world point under effectContainer or attached to a
 * given transform.
 */
using UnityEngine;

public class EffectManager : SingletonMono<EffectManager> {

	// 월드 effect
	public GameObject effectContainer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void CreateEffect(Vector2 pos, string effect)
	{
		GameObject obj = Util.CreateGameObject (GamePrefabType.Effect, effect);
		obj.transform.position = pos;
		obj.transform.parent = effectContainer.transform;   
	}

	public void CreateEffect(Transform parent, EffectType et)
	{
		GameObject obj = Util.CreateGameObject (GamePrefabType.Effect, et.ToString ());
		obj.transform.parent = parent;
		// Set after parenting, so the offset is relative to the new parent.
		obj.transform.localPosition = new Vector2(0.04f, -0.28f);
	}
}
