namespace Gameplay
{
    /// <summary>
    /// One hero state; StickmanController forwards its frame, presses, swipes and animation ends here.
    /// </summary>
    public interface IStickmanState
    {
        void Update();
        void PointerDownJump();
        void PointerDownAttack();
        void PointerDownSkill(int skill);
        void PointerEndDrag();
        void FinishAttackAnimation();
    }
}
