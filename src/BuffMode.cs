/// <summary>
/// Which of the two boosts runs; HealthBar picks its tint from it.
/// </summary>
public enum BuffMode
{
    JuniorBuff,
    SeniorBuff
}
