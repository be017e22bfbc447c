namespace KingdomDefense
{
    // GameBaseUnitScript.GetDamageFromEnemyAttackType names the first four; NormalMix draws all five.
    public enum ArmourType
    {
        UnArmour,
        Medium,
        Heavy,
        Fortified,
        Divine
    }
}
