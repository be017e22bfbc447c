namespace KingdomDefense
{
    // The order is the index into a legacy model's clip list.
    public enum LegacyAnimationState
    {
        LAS_IDLE,
        LAS_WALK,
        LAS_ATTACK1,
        LAS_ATTACK2,
        LAS_ATTACK3,
        LAS_DIE
    }
}
