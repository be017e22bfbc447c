namespace KingdomDefense
{
    // GameBaseUnitScript.GetDamageFromEnemyAttackType names the first four; NormalMix draws all five.
    public enum AttackType
    {
        Normal,
        Pierce,
        Magic,
        Siege,
        Chaos
    }
}
