/*
 * The rule tests pin down the branches the jobs rest on, grouped by the class whose rule they
 * check. Scaling and registry tests call the static lookups without loading a scene; the rest load
 * the scene and mix frames with direct calls. SelectMask with an index past the three registry
 * entries is used to advance rounds without granting a mask.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

/// <summary>
/// The rules, branches and error paths that the jobs rest on.
/// </summary>
public class ScalingAndRegistryRuleTests
{
    [Fact]
    public void ScalingGivesEachRoundItsValuesAndFinalBossValuesOutsideOneToThree()
    {
        Assert.Equal(1.4f, BossScalingData.GetHPMultiplier(2));
        Assert.Equal(1.25f, BossScalingData.GetDamageMultiplier(3));
        Assert.Equal(1.2f, BossScalingData.GetIdleTime(2));
        Assert.Equal("The Envy", BossScalingData.GetBossName(3));
        // Rounds 0, 4 and 7 all get the final boss's values, so round 4 and the rounds outside 1
        // to 3 share one set.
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
        // Out-of-range indexes, -1 and 3 (one past the last of three), give null rather than
        // throwing; lookup by type returns the same instance as by index.
        Assert.Null(MaskRegistry.GetMask(-1));
        Assert.Null(MaskRegistry.GetMask(3));
        Assert.Same(MaskRegistry.GetMask(1), MaskRegistry.GetMask(MaskType.Mirror));
        Assert.Equal(3f, MaskRegistry.GetMask(MaskType.Ram).cooldown);
        Assert.Equal(3, MaskRegistry.AllMasks.Length);
    }
}

public class GameManagerRuleTests
{
    [Fact]
    public void AfterDefeatNeitherAnotherPlayerDeathNorTheBossDeathChangesAnything()
    {
        Load();
        Play(1);
        int changes = 0;
        Game.OnStateChanged += _ => changes++;
        Player.TakeDamage(100);
        // A second death and a boss kill after defeat change nothing: one state change, Defeat,
        // round 1.
        Player.TakeDamage(10);
        KillBoss();
        Assert.Equal(1, changes);
        Assert.Equal(GameManager.GameState.Defeat, Game.CurrentState);
        Assert.Equal(1, Game.CurrentRound);
    }

    [Fact]
    public void SelectingAMaskIndexOutOfRangeStillStartsTheNextRound()
    {
        Load();
        Play(1);
        // Index 7 matches no mask, so none is given, yet the round still moves to 2.
        Game.SelectMask(7);
        Assert.Equal(2, Game.CurrentRound);
        Assert.False(Masks.HasMask);
    }

    [Fact]
    public void AMaskAlreadyCollectedIsNotAddedTwice()
    {
        Load();
        Play(1);
        int events = 0;
        Game.OnMaskCollected += _ => events++;
        // Ram is collected twice through the game and added twice to the ability, yet there is one
        // event, one entry in each list and no second HUD icon.
        Game.CollectMask(MaskType.Ram);
        Game.CollectMask(MaskType.Ram);
        Masks.AddMask(MaskRegistry.GetMask(0));
        Masks.AddMask(MaskRegistry.GetMask(0));
        Assert.Equal(1, events);
        Assert.Single(Game.CollectedMasks);
        Assert.Single(Masks.CollectedMasks);
        Assert.False(Find("MaskIcon2").activeSelf);
    }
}

public class PlayerRuleTests
{
    [Fact]
    public void ASwingOutOfRangeMissesAndASecondSwingWaitsOutTheCooldown()
    {
        Load();
        Play(35);
        PlaceNextToBoss(0f, -2f);
        Play(1, "k");
        Play(20);
        Assert.Equal(150, Boss.CurrentHP);
        PlaceNextToBoss(0f, -1f);
        // This swing comes 21 frames after the first and is refused by the cooldown, though the
        // player is now in reach; the space press 52 frames after the first lands for 25.
        Play(1, "leftButton");
        Play(20);
        Assert.Equal(150, Boss.CurrentHP);
        Play(10);
        Play(1, "space");
        Play(20);
        Assert.Equal(125, Boss.CurrentHP);
    }

    [Fact]
    public void HitsScaleWithTheRoundAndHealWithTheLeechMask()
    {
        Load();
        // Key 3 gives Leech in round one; SelectMask(9) only moves to round two, where HP resets
        // to 100 before the 50 damage.
        Play(1, "3");
        Game.SelectMask(9);
        Player.TakeDamage(50);
        Play(35);
        PlaceNextToBoss(1f, 0f);
        Play(1, "space");
        Play(20);
        // A round-two swing takes 32 from the 210-HP boss instead of 25, and Leech heals the
        // player from 50 to 60.
        Assert.Equal(210 - 32, Boss.CurrentHP);
        Assert.Equal(60, Player.CurrentHP);
    }

    [Fact]
    public void HealthBarTurnsLowAtExactlyThirtyPercent()
    {
        Load();
        Play(1);
        Image bar = Find("PlayerHUD").GetComponentInChildren<Image>();
        // 69 damage leaves 31%, still green; one more makes exactly 30%, which already counts as
        // low.
        Player.TakeDamage(69);
        Assert.Equal(Color.green, bar.color);
        Player.TakeDamage(1);
        Assert.Equal(Color.red, bar.color);
        Assert.Equal(0.3f, bar.fillAmount, 3);
    }
}

public class MaskAbilityRuleTests
{
    [Fact]
    public void TabCyclesTheCollectedMasksSkippingLeech()
    {
        Load();
        Play(1, "1");
        Play(1, "2");
        Play(1, "3");
        Assert.Equal(MaskType.Leech, Masks.CurrentMask.maskType);
        var seen = new System.Collections.Generic.List<MaskType>();
        for (int i = 0; i < 3; i++)
        {
            Play(1, "tab");
            seen.Add(Masks.CurrentMask.maskType);
        }
        // From Leech, Tab goes Ram, Mirror, then wraps to Ram, never back to Leech.
        Assert.Equal(new[] { MaskType.Ram, MaskType.Mirror, MaskType.Ram }, seen);
    }

    [Fact]
    public void CooldownRefusesASecondDashUntilThreeSecondsHavePassed()
    {
        Load();
        Play(1, "1");
        Play(1, "rightShift");
        // j comes 31 frames after the rightShift dash, inside the cooldown, so the player stays
        // put; rightButton 152 frames (about 3.04 s) after the dash goes through.
        Play(30);
        float x = Find("Player").transform.position.x;
        Play(1, "j");
        Play(20);
        Assert.Equal(x, Find("Player").transform.position.x);
        Play(100);
        Play(1, "rightButton");
        Play(20);
        Assert.True(Find("Player").transform.position.x > x + 4f);
    }

    [Fact]
    public void WithMirrorTheDashKeepsThePlayerUnhurtUntilFourSecondsAfterIt()
    {
        Load();
        Play(1, "1");
        Play(1, "leftShift");
        Assert.True(Player.TakeDamage(5));
        Play(200);
        Play(1, "2");
        Play(1, "w", "leftShift");
        Assert.True(Masks.IsInvulnerable());
        // Still protected 211 frames after the dash press (the dash plus 3.9 s, as the test counts
        // it); ten frames more, past four seconds, the hit lands.
        Play(16 + 195);
        Assert.False(Player.TakeDamage(5));
        Play(10);
        Assert.True(Player.TakeDamage(5));
    }
}

public class DebugSettingsRuleTests
{
    [Fact]
    public void WithDebugModeOffNoDebugSettingActs()
    {
        // With debugMode=false the other settings given with it do nothing: key 1 grants no mask,
        // damage lands, and one point takes one point off the boss.
        Load("debugMode=false", "playerInvincible=true", "oneHitKillBoss=true", "startWithMask=0");
        Play(1, "1");
        Assert.False(Masks.HasMask);
        Assert.True(Player.TakeDamage(10));
        Boss.TakeDamage(1);
        Assert.Equal(149, Boss.CurrentHP);
        Assert.Equal(1, Game.CurrentRound);
    }
}

public class BossRuleTests
{
    [Fact]
    public void TheFinalBossHitsHarderAfterShorterPauses()
    {
        Load();
        Play(1);
        // Three out-of-range selections move from round 1 to round 4 with no mask, so the final
        // boss faces an unmasked player.
        Game.SelectMask(9);
        Game.SelectMask(9);
        Game.SelectMask(9);
        // Within 160 frames the first charge hits for 30, against 20 in round one, and a second
        // lands within 40 more frames.
        Play(160);
        Assert.Equal(70, Player.CurrentHP);
        Play(40);
        Assert.Equal(40, Player.CurrentHP);
    }

    [Fact]
    public void ASecondHitDuringAFlashStillRestoresTheColourItHad()
    {
        Load();
        Play(1);
        Get<SpriteRenderer>("Boss").color = Color.red;
        // The second hit comes 5 frames into the first flash, while the sprite is white; 13 frames
        // later the red from before the first hit must be back, not that white.
        Boss.TakeDamage(10);
        Play(5);
        Boss.TakeDamage(10);
        Play(13);
        Assert.Equal(Color.red, Get<SpriteRenderer>("Boss").color);
    }
}

public class CooldownRuleTests
{
    [Fact]
    public void CooldownFillFollowsRamsCooldownWhicheverMaskIsActive()
    {
        Load();
        Play(1, "1");
        foreach (string key in new[] { "2", "3" })
        {
            // For Mirror and for Leech the overlay starts near full after a dash and is half full
            // 75 frames (1.5 s) later, 1.5 of Ram's 3 s.
            Play(1, key);
            Play(1, "leftShift");
            Assert.InRange(Get<Image>("CooldownOverlay").fillAmount, 0.98f, 1f);
            Play(75);
            Assert.Equal(0.5f, Get<Image>("CooldownOverlay").fillAmount, 2);
        }
    }
}
