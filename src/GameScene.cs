/*
 * Holds scene name string constants; the component has no behaviour.
 */
using UnityEngine;

public class GameScene : MonoBehaviour {

    public const string HOME = "Home";
    public const string MAIN = "Main";
    public const string GAMEPLAY = "Gameplay";
}
