namespace Gameplay
{
    /// <summary>
    /// Run phases raised through GameStateManager; GameStateInvoker passes them as ints in this order.
    /// </summary>
    public enum GameState
    {
        START,
        LOSE,
        REBORN,
        FINISHBOSS,
        BOSSEXPLOSE,
        COMEINPORTAL,
        COMEOUTPORTAL,
        CLEARSTAGE,
        SWITCHSTAGE
    }
}
