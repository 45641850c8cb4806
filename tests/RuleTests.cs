using Xunit;

public class RuleTests
{
    [Fact]
    public void ScalingGivesEachRoundItsValuesAndFinalBossValuesOutsideOneToThree()
    {
        Assert.Equal(1.4f, BossScalingData.GetHPMultiplier(2));
        Assert.Equal(1.25f, BossScalingData.GetDamageMultiplier(3));
        Assert.Equal(1.2f, BossScalingData.GetIdleTime(2));
        Assert.Equal("The Envy", BossScalingData.GetBossName(3));
        foreach (int round in new[] { 0, 4, 7 })
        {
            Assert.Equal(2.0f, BossScalingData.GetHPMultiplier(round));
            Assert.Equal(1.52f, BossScalingData.GetSpeedMultiplier(round));
            Assert.Equal(0.2f, BossScalingData.GetTelegraphTime(round));
            Assert.Equal(0.2f, BossScalingData.GetRecoveryTime(round));
            Assert.Equal(2.2f, BossScalingData.GetPlayerDamageMultiplier(round));
            Assert.Equal("The Pride", BossScalingData.GetBossName(round));
        }
    }

    [Fact]
    public void RegistryFindsMasksByIndexAndTypeAndNothingOutOfRange()
    {
        Assert.Equal(MaskType.Ram, MaskRegistry.GetMask(0).maskType);
        Assert.Equal(MaskType.Leech, MaskRegistry.GetMask(2).maskType);
        Assert.Null(MaskRegistry.GetMask(-1));
        Assert.Null(MaskRegistry.GetMask(3));
        Assert.Same(MaskRegistry.GetMask(1), MaskRegistry.GetMask(MaskType.Mirror));
        Assert.Equal(3f, MaskRegistry.GetMask(MaskType.Ram).cooldown);
        Assert.Equal(3, MaskRegistry.AllMasks.Length);
    }
}

public class CooldownRuleTests
{
    [Fact]
    public void CooldownFillFollowsRamsCooldownWhicheverMaskIsActive()
    {
        Scene.Load();
        Scene.Play(1, "1");
        foreach (string key in new[] { "2", "3" })
        {
            Scene.Play(1, key);
            Scene.Play(1, "leftShift");
            Assert.InRange(Scene.Get<UnityEngine.UI.Image>("CooldownOverlay").fillAmount, 0.98f, 1f);
            Scene.Play(75);
            Assert.Equal(0.5f, Scene.Get<UnityEngine.UI.Image>("CooldownOverlay").fillAmount, 2);
        }
    }
}

public class HitFlashRuleTests
{
    [Fact]
    public void ASecondHitDuringAFlashStillRestoresTheColourItHad()
    {
        Scene.Load();
        Scene.Play(1);
        Scene.Get<UnityEngine.SpriteRenderer>("Player").color = UnityEngine.Color.red;
        Scene.Player.TakeDamage(10);
        Scene.Play(5);
        Scene.Player.TakeDamage(10);
        Scene.Play(13);
        Assert.Equal(UnityEngine.Color.red, Scene.Get<UnityEngine.SpriteRenderer>("Player").color);
    }
}
