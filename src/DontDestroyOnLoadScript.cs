/*
 * Keeps its game object alive across scene loads after Awake.
 */
using UnityEngine;

public class DontDestroyOnLoadScript : MonoBehaviour {
	

	void Awake()
	{
		DontDestroyOnLoad (gameObject);
	}
}
