/// <summary>
/// Boss scaling data for each round.
/// Handles HP, damage, speed, and timing multipliers.
/// </summary>
public static class BossScalingData
{
    // Boss names per round
    /// <summary>
    /// Round names are looked up only through GetBossName, so any round outside 1 to 3 gets the
    /// round 4 name.
    /// </summary>
    private const string round1BossName = "The Anger";
    private const string round2BossName = "The Sadness";
    private const string round3BossName = "The Envy";
    private const string round4BossName = "The Pride";

    // Round 1 (The Anger - first boss)
    /// <summary>
    /// Multipliers are relative to the round 1 baseline of 1.0, so a 100 HP boss has 140 HP in
    /// round 2 and 200 HP in round 4.
    /// </summary>
    private const float round1HPMultiplier = 1.0f;
    private const float round1DamageMultiplier = 1.0f;
    private const float round1SpeedMultiplier = 1.0f;
    /// <summary>
    /// Idle, telegraph and recovery are durations in seconds that shrink each round, so later
    /// bosses pause less between attacks.
    /// </summary>
    private const float round1IdleTime = 2.0f;
    private const float round1TelegraphTime = 0.5f;
    private const float round1RecoveryTime = 1.0f;

    // Round 2 (The Sadness - second boss) - +40% HP, slight buffs
    private const float round2HPMultiplier = 1.4f;
    private const float round2DamageMultiplier = 1.1f;
    private const float round2SpeedMultiplier = 1.15f;
    private const float round2IdleTime = 1.2f;
    private const float round2TelegraphTime = 0.4f;
    private const float round2RecoveryTime = 0.6f;

    // Round 3 (The Envy - third boss) - +70% HP, more buffs
    private const float round3HPMultiplier = 1.7f;
    private const float round3DamageMultiplier = 1.25f;
    private const float round3SpeedMultiplier = 1.32f;
    private const float round3IdleTime = 0.6f;
    private const float round3TelegraphTime = 0.3f;
    private const float round3RecoveryTime = 0.3f;

    // Round 4 (The Pride - final boss) - +100% HP, max buffs
    private const float round4HPMultiplier = 2.0f;
    private const float round4DamageMultiplier = 1.5f;
    private const float round4SpeedMultiplier = 1.52f;
    private const float round4IdleTime = 0.3f;
    private const float round4TelegraphTime = 0.2f;
    private const float round4RecoveryTime = 0.2f;

    // Player damage multiplier per round
    private const float round1PlayerDamage = 1.0f;
    /// <summary>
    /// With the base attack of 25, this gives 25 × 1.3 = 32.5, which PlayerCombat rounds to 32.
    /// </summary>
    private const float round2PlayerDamage = 1.3f;
    private const float round3PlayerDamage = 1.7f;
    private const float round4PlayerDamage = 2.2f;

    public static float GetHPMultiplier(int round)
    {
        // Every lookup treats round 4 as the default, so 0, negative or rounds past 4 all get
        // final-boss values rather than an error.
        switch (round)
        {
            case 1: return round1HPMultiplier;
            case 2: return round2HPMultiplier;
            case 3: return round3HPMultiplier;
            // Round 4 doubles HP, so a boss that starts at 100 HP ends at 200.
            default: return round4HPMultiplier;
        }
    }

    public static float GetDamageMultiplier(int round)
    {
        switch (round)
        {
            case 1: return round1DamageMultiplier;
            case 2: return round2DamageMultiplier;
            case 3: return round3DamageMultiplier;
            default: return round4DamageMultiplier;
        }
    }

    public static float GetSpeedMultiplier(int round)
    {
        switch (round)
        {
            case 1: return round1SpeedMultiplier;
            case 2: return round2SpeedMultiplier;
            case 3: return round3SpeedMultiplier;
            default: return round4SpeedMultiplier;
        }
    }

    public static float GetIdleTime(int round)
    {
        switch (round)
        {
            case 1: return round1IdleTime;
            case 2: return round2IdleTime;
            case 3: return round3IdleTime;
            default: return round4IdleTime;
        }
    }

    /// <summary>
    /// Telegraph time is the warning window before an attack; at 0.2 s in round 4 it is two fifths
    /// of round 1's 0.5 s.
    /// </summary>
    public static float GetTelegraphTime(int round)
    {
        switch (round)
        {
            case 1: return round1TelegraphTime;
            case 2: return round2TelegraphTime;
            case 3: return round3TelegraphTime;
            default: return round4TelegraphTime;
        }
    }

    public static float GetRecoveryTime(int round)
    {
        switch (round)
        {
            case 1: return round1RecoveryTime;
            case 2: return round2RecoveryTime;
            case 3: return round3RecoveryTime;
            default: return round4RecoveryTime;
        }
    }

    public static float GetPlayerDamageMultiplier(int round)
    {
        switch (round)
        {
            case 1: return round1PlayerDamage;
            case 2: return round2PlayerDamage;
            case 3: return round3PlayerDamage;
            default: return round4PlayerDamage;
        }
    }

    /// <summary>
    /// Returns the boss name for each round.
    /// </summary>
    public static string GetBossName(int round)
    {
        switch (round)
        {
            case 1: return round1BossName;
            case 2: return round2BossName;
            case 3: return round3BossName;
            default: return round4BossName;
        }
    }
}
