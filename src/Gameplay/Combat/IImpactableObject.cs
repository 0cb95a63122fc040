using Gameplay.Character;

namespace Gameplay.Combat
{
    /// <summary>
    /// Something a SkillImpacter can hurt, registered by collider in DefinedImpactableObject.
    /// </summary>
    public interface IImpactableObject
    {
        Stat Stat { get; }
    }
}
