using UnityEngine;

/// <summary>
/// Instance is the live T in the scene, or null when none is open.
/// </summary>
public class SingletonClass<T> where T : MonoBehaviour {
	public static T Instance { get { return Object.FindObjectOfType<T>(); } }
}
