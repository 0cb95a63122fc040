using UnityEngine;

public class MethodName : MonoBehaviour {

    /// <summary>
    /// Passed to Invoke by name. It must equal the method name DisableObject.
    /// </summary>
    public const string disableObject = "DisableObject";
}
