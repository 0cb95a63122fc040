/*
 * Holds layer name string constants; the component itself has no behaviour.
 */
using UnityEngine;

public class GameLayer : MonoBehaviour {
    public const string UI = "UI";
    public const string BACKGROUND = "Background";
    public const string MAIN = "Main";
    public const string OVERLAY = "Overlay";
}
