/*
 * Each test loads the scene, holds the named keys for some frames and checks one job's positions,
 * health, colours, animator states or HUD text. The frame counts read as 50 frames to a second:
 * the 0.4 s swing lands between 19 and 21 frames after the press. Direct calls such as TakeDamage,
 * KillBoss or a button's Invoke take effect before any further frame is played.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Scene;

/// <summary>
/// One test for each job in JOBS.md, through the scene as the start plays it.
/// </summary>
public class JobTests
{
    private static Color Tint(string name) => Get<SpriteRenderer>(name).color;

    /// <summary>
    /// The state name must match the full path under "Base Layer" exactly, since only the hashes of
    /// layer 0's current state are compared.
    /// </summary>
    private static bool InState(string state) =>
        Get<Animator>("Player").GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer." + state);

    [Fact]
    public void MoveWalksAtFiveUnitsASecondFacingTheLastHorizontalKey()
    {
        Load();
        Play(50, "d");
        Assert.Equal(0.7f, Find("Player").transform.position.x, 3);
        Assert.False(Get<SpriteRenderer>("Player").flipX);
        Assert.True(InState("Warrior_Run_Blue"));
        // With a and w held the move is diagonal: 10 frames (0.2 s) at five units a second cover
        // one unit, 0.707 of it horizontal, and the sprite flips to face left.
        Play(10, "a", "w");
        Assert.True(Get<SpriteRenderer>("Player").flipX);
        Assert.Equal(0.7f - 0.707f, Find("Player").transform.position.x, 2);
        Play(1);
        Assert.True(InState("Warrior_Idle_Blue"));
    }

    [Fact]
    public void AttackHitsTheBossInRangeFourTenthsOfASecondAfterTheSwing()
    {
        Load();
        Play(35);
        PlaceNextToBoss(0f, -1f);
        Play(1, "space");
        // The press frame plus 18 is 19 frames, just short of 0.4 s, so HP is still 150; two more
        // frames pass it and the 25-point hit lands.
        Play(18);
        Assert.Equal(150, Boss.CurrentHP);
        Play(2);
        Assert.Equal(125, Boss.CurrentHP);
    }

    [Fact]
    public void BossTelegraphsInTheRoundColourThenChargesThroughThePlayer()
    {
        Load();
        Play(102);
        var telegraph = new Color(1f, 0.4f, 0f, 1f);
        Assert.Equal(telegraph, Tint("Boss"));
        Assert.Equal(telegraph, Tint("BossMask1"));
        Assert.Equal(100, Player.CurrentHP);
        // The 60 frames cover the charge: 20 damage to the player, white tints again, and the boss
        // stops 0.5 to 0.8 units from (-4.3, 0), the spot the round reset gives the player.
        Play(60);
        Assert.Equal(80, Player.CurrentHP);
        Assert.Equal(Color.white, Tint("Boss"));
        Assert.Equal(Color.white, Tint("BossMask1"));
        Vector2 boss = Find("Boss").transform.position;
        Assert.InRange(Vector2.Distance(boss, new Vector2(-4.3f, 0f)), 0.5f, 0.8f);
    }

    [Fact]
    public void RoundsGrantMasksResetTheFightAndEndInVictory()
    {
        Load();
        Play(1);
        Player.TakeDamage(30);
        Find("Player").transform.position = new Vector3(0f, 0f, 0f);
        KillBoss();
        Assert.Equal(2, Game.CurrentRound);
        Assert.Equal(new[] { MaskType.Ram }, Game.CollectedMasks);
        Assert.Equal(100, Player.CurrentHP);
        Assert.Equal(-4.3f, Find("Player").transform.position.x, 3);
        // 150 × 1.4 = 210, the round-2 HP multiplier the scaling rule test checks; round four's
        // 300 is 150 × 2.0.
        Assert.Equal(210, Boss.MaxHP);
        KillBoss();
        KillBoss();
        Assert.Equal(4, Game.CurrentRound);
        Assert.Equal(300, Boss.CurrentHP);
        Assert.False(Find("EndPanel").activeSelf);
        KillBoss();
        Assert.Equal(GameManager.GameState.Victory, Game.CurrentState);
        Assert.False(Find("Boss").activeSelf);
        Assert.True(Find("EndPanel").activeSelf);
        Assert.Equal("VICTORY!", Text("EndText"));
    }

    [Fact]
    public void RestartButtonReloadsRoundOneWithFullHealthAndNoMasks()
    {
        Load();
        Play(1);
        KillBoss();
        Player.TakeDamage(100);
        Assert.Equal("DEFEAT", Text("EndText"));
        // A frame is played before and two after the click, because the stub's LoadScene only
        // records the index for the end of the frame.
        Play(1);
        Get<Button>("RestartButton").onClick.Invoke();
        Play(2);
        Assert.Equal(1, Game.CurrentRound);
        Assert.Empty(Game.CollectedMasks);
        Assert.False(Masks.HasMask);
        Assert.Equal(100, Player.CurrentHP);
        Assert.False(Find("EndPanel").activeSelf);
        Assert.Equal("Round 1", Text("RoundText"));
    }

    [Fact]
    public void MaskButtonGivesItsMaskAndStartsTheNextRound()
    {
        Load();
        Play(1);
        Find("MaskSelectPanel").SetActive(true);
        Play(1);
        Get<Button>("MirrorButton").onClick.Invoke();
        // The listener works at once: mask, round and hidden panel are checked with no frame
        // played after the click.
        Assert.Equal(MaskType.Mirror, Masks.CurrentMask.maskType);
        Assert.Equal(2, Game.CurrentRound);
        Assert.False(Find("MaskSelectPanel").activeSelf);
    }

    [Fact]
    public void RamDashCarriesThePlayerAboutFourAndAHalfUnitsAndHitsTheBossOnce()
    {
        Load();
        // Key 1 gives Ram here because the default settings keep the debug keys working; with
        // debugMode=false it grants nothing.
        Play(1, "1");
        PlaceNextToBoss(-3f, 0f);
        float start = Find("Player").transform.position.x;
        Play(1, "leftShift");
        Play(20);
        Assert.InRange(Find("Player").transform.position.x - start, 4.4f, 4.9f);
        // Starting three units left of the boss, the dash runs through it and hits once for 30:
        // 150 − 30 = 120.
        Assert.Equal(120, Boss.CurrentHP);
    }

    [Fact]
    public void DebugSettingsGiveMasksInvincibilityAndOneHitKills()
    {
        Load("playerInvincible=true", "oneHitKillBoss=true", "startWithMask=1");
        Play(1);
        Assert.Equal(MaskType.Mirror, Masks.CurrentMask.maskType);
        Assert.False(Player.TakeDamage(50));
        Assert.Equal(100, Player.CurrentHP);
        Boss.TakeDamage(1);
        Assert.Equal(2, Game.CurrentRound);
        Play(1, "3");
        Assert.Equal(MaskType.Leech, Masks.CurrentMask.maskType);
        Assert.Contains(MaskType.Leech, Game.CollectedMasks);
    }

    [Fact]
    public void BossWearsTheRoundsMaskAndDropsItOnDeath()
    {
        Load();
        Play(1);
        Assert.True(Find("BossMask1").activeSelf);
        Assert.False(Find("BossMask2").activeSelf);
        KillBoss();
        Assert.False(Find("BossMask1").activeSelf);
        Assert.True(Find("BossMask2").activeSelf);
        // The dropped mask fills the first player slot and HUD icon; the second icon stays hidden
        // until another mask is won.
        Assert.True(Find("PlayerMaskSlot1").activeSelf);
        Assert.True(Find("MaskIcon1").activeSelf);
        Assert.False(Find("MaskIcon2").activeSelf);
        KillBoss();
        // The second kill gives Mirror, tinted (0.5, 0.7, 1); the third gives Leech, tinted (0.2,
        // 0.8, 0.2).
        Assert.Equal(new Color(0.5f, 0.7f, 1f, 1f), Tint("PlayerMaskSlot2"));
        Assert.Equal(new Color(0.5f, 0.7f, 1f, 1f), Get<Image>("MaskIcon2").color);
        KillBoss();
        Assert.Equal(new Color(0.2f, 0.8f, 0.2f, 1f), Get<Image>("MaskIcon3").color);
        KillBoss();
        Assert.False(Find("BossMask4").activeSelf);
        Assert.Equal(new[] { MaskType.Ram, MaskType.Mirror, MaskType.Leech }, Game.CollectedMasks);
    }

    [Fact]
    public void HudShowsHealthBossNameRoundAndCooldown()
    {
        Load();
        Play(1);
        Assert.Equal("100/100", Text("PlayerHPText"));
        Assert.Equal("The Anger", Text("BossNameText"));
        Assert.Equal("150/150", Text("BossHPText"));
        Assert.Equal("Round 1", Text("RoundText"));
        // 75 damage leaves 25 of 100, under the 30% line, so the bar turns red.
        Player.TakeDamage(75);
        Assert.Equal("25/100", Text("PlayerHPText"));
        Assert.Equal(Color.red, Find("PlayerHUD").GetComponentInChildren<Image>().color);
        KillBoss();
        Assert.Equal("The Sadness", Text("BossNameText"));
        Assert.Equal("210/210", Text("BossHPText"));
        Assert.Equal("Round 2", Text("RoundText"));
        Play(1);
        Assert.Equal("Ram Mask", Text("MaskNameText"));
        Assert.Equal("READY", Text("CooldownText"));
        Play(1, "leftShift");
        Play(35);
        // About 0.7 s of Ram's 3 s cooldown has passed, leaving 2.3 s; the overlay fill is 2.3 / 3
        // ≈ 0.77, compared to two decimals.
        Assert.Equal("2.3s", Text("CooldownText"));
        Assert.Equal(2.3f / 3f, Get<Image>("CooldownOverlay").fillAmount, 2);
    }

    [Fact]
    public void DamageZoneTakesTenHealthEachSecondFromAPlayerStandingInIt()
    {
        Load();
        Play(30, "s");
        // The first 10-point tick comes within 25 frames of standing in the zone, the next within
        // the following 50, a second apart.
        Play(25);
        Assert.Equal(90, Player.CurrentHP);
        Play(50);
        Assert.Equal(80, Player.CurrentHP);
    }

    [Fact]
    public void HitFlashTurnsTheSpriteWhiteForAQuarterSecond()
    {
        Load();
        Play(1);
        Get<SpriteRenderer>("Player").color = Color.red;
        Player.TakeDamage(10);
        Assert.Equal(Color.white, Tint("Player"));
        // The sprite was set red before the hit so the restore can be told from the flash: white
        // after 12 frames (0.24 s), red again by 14 (0.28 s).
        Play(11);
        Assert.Equal(Color.white, Tint("Player"));
        Play(2);
        Assert.Equal(Color.red, Tint("Player"));
    }
}
