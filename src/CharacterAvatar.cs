/*
 * Holds two sprite lists indexed by character id, one for menus and one for gameplay, and returns
 * the sprite for a given id.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Chứa Avatar Sprite của nhân vật
/// </summary>
public class CharacterAvatar : ScriptableObject
{
    [SerializeField] private List<Sprite> menuAvatar;

    [SerializeField] private List<Sprite> gameplayAvatar;

    /// <summary>
    /// An id below zero or at or past the list's Count returns null rather than throwing. The
    /// gameplay lookup below works the same way.
    /// </summary>
    public Sprite GetMenuAvatar(int characterId)
    {
        return characterId >= 0 && characterId < menuAvatar.Count ? menuAvatar[characterId] : null;
    }

    public Sprite GetGameplayAvatar(int characterId)
    {
        return characterId >= 0 && characterId < gameplayAvatar.Count ? gameplayAvatar[characterId] : null;
    }
}
