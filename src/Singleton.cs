using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
	private static T instance;

	/// <summary>
	/// The live T in the scene, cached until it is destroyed; null when there is none.
	/// </summary>
	public static T Instance {
		get {
			if( instance == null ) {
				instance = FindObjectOfType<T>();
			}
			return instance;
		}
	}
}
