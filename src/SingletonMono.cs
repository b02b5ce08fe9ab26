using UnityEngine;

/// <summary>
/// Instance is the scene's T, looked up on first use (inactive objects included) and looked up
/// again once the cached one is destroyed. When the scene has none, an object with T is made that
/// survives scene loads. Subclasses declare their own Awake, so nothing here relies on one.
/// </summary>
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get
		{
			if (instance == null)
			{
				instance = FindObjectOfType<T>(true);
				if (instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					instance = go.AddComponent<T>();
				}
			}
			return instance;
		}
	}
}
