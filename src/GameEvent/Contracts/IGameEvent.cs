namespace GameEvent.Contracts
{
    /// <summary>
    /// Marks a message that EventDispatcher can deliver.
    /// </summary>
    public interface IGameEvent
    {
    }
}
