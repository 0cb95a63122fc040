using UnityEngine;

/// <summary>
/// Same values as GameScene. Keep both in step when a scene is renamed.
/// </summary>
public class Scenes : MonoBehaviour {
	public   const string HOME = "Home";
	public   const string MAIN = "Main";
    public   const string GAMEPLAY = "Gameplay";
}
