/*
 * Deactivates its game object a set delay after each enable; a non-positive delay leaves it
 * active.
 */
using UnityEngine;

public class AutoDisableGameObject: MonoBehaviour {
    [SerializeField] private float delayDisable =0.1f;
    
    private void OnEnable()
    {
        if (delayDisable > 0)
        {
            Invoke(MethodName.disableObject, delayDisable);
        }
    }

    void DisableObject()
    {
        gameObject.SetActive(false);
    }
}
