using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chứa dữ liệu vị trí của Group Of Gold
/// </summary>
public class GroupOfGold : ScriptableObject
{
    [SerializeField] private List<Vector3> listGoldPosition;

    public List<Vector3> ListGoldPosition { get { return listGoldPosition; } set { listGoldPosition = value; } }

    [ContextMenu("Set dirty")]
    public void SetDirty2()
    {
#if UNITY_EDITOR
        UnityEditor.EditorUtility.SetDirty(this);
#endif
    }
}
