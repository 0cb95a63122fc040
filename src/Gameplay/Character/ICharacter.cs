namespace Gameplay.Character
{
    /// <summary>
    /// The owner of a Stat, which drives the Stat's life cycle.
    /// </summary>
    public interface ICharacter
    {
    }
}
