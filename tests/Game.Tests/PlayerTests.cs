/*
 * Drives the player with simulated keys and mouse through H, gives items by name through
 * ItemManager, and checks speeds, dash settings, sword size and damage, charge timing and health.
 * Most expected values come from combining item counts, such as 12.4 run speed from two SpeedUp,
 * one Amethist Slime and one CursedHP, so a change to any item's bonus or limit moves several
 * tests. Timings rely on a hit window shorter than 1.6 s and on a dash cooldown of 0.4 s. The
 * tests read public fields and getters on control, PlayerDash, SwordControl, ChargeAttack and
 * PlayerHealth.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Moving, dashing, the sword, the charge attack, hits and the player's health.</summary>
public class PlayerTests
{
    [Fact]
    public void TheKeysMoveThePlayerAtItsItemSpeed()
    {
        H.Start("Tutorial");
        GameObject player = H.Player;
        H.Key(KeyCode.D, true);
        H.Key(KeyCode.W, true);
        H.Run(0.1f);
        // With D and W held, each axis moves at 8, and the diagonal is not normalised.
        Assert.Equal(new Vector2(8, 8), player.GetComponent<Rigidbody2D>().velocity);
        Assert.True(player.GetComponent<Animator>().GetBool("Walking"));
        H.Key(KeyCode.D, false);
        H.Key(KeyCode.W, false);
        H.Hold(KeyCode.A, 0.1f);
        H.Run(0.1f);
        // After moving left the sprite stays flipped, and Walking is false once the keys are
        // released.
        Assert.True(player.GetComponent<SpriteRenderer>().flipX);
        Assert.False(player.GetComponent<Animator>().GetBool("Walking"));

        H.Give("SpeedUp", 2);
        H.Give("Amethist Slime");
        H.Give("CursedHP");
        float x = player.transform.position.x;
        H.Hold(KeyCode.D, 1);
        // Two SpeedUp, one Amethist Slime and one CursedHP give a run speed of 12.4, and holding D
        // for one second covers about that distance.
        Assert.Equal(12.4f, player.GetComponent<control>().runSpeed, 3);
        Assert.Equal(x + 12.4f, player.transform.position.x, 0.5f);

        GameObject second = H.Spawn(Prefabs.Player, 5, 5);
        H.Run(0.1f);
        // A second player spawned into the scene is destroyed, and only one control remains.
        Assert.True(second == null);
        Assert.Single(H.All<control>());
    }

    [Fact]
    public void StackedCursesSlowThePlayerToOneAtLeast()
    {
        H.Start("Tutorial");
        H.Give("CursedHP", 6);
        H.Give("Corrupt Amethist", 6);
        H.Run(0.1f);
        // Six CursedHP and six Corrupt Amethist together hold run speed at its floor of 1.
        Assert.Equal(1, H.Get<control>().runSpeed);
    }

    [Fact]
    public void ShiftDashesAlongTheMovement()
    {
        H.Start("Tutorial");
        GameObject player = H.Player;
        H.Key(KeyCode.D, true);
        H.Run(0.5f);
        float x = player.transform.position.x, time = Time.time;
        H.Tap(KeyCode.LeftShift);
        H.Run(0.05f);
        Assert.True(player.GetComponent<Animator>().GetBool("Dashing"));
        H.Run(0.5f);
        // The distance covered, minus 10 units for each second of elapsed time, should leave about
        // 2 units, give or take 0.5, for the dash itself.
        Assert.Equal(2, player.transform.position.x - x - 10 * (Time.time - time), 0.5f);
        Assert.False(player.GetComponent<Animator>().GetBool("Dashing"));
        H.Key(KeyCode.D, false);
    }

    [Fact]
    public void DashItemsSetItsDistanceCooldownAndSlowMotion()
    {
        H.Start("Tutorial");
        // Two DashUp and a Ruler give a dash distance of 10. Three DashCooldownDown bring the
        // cooldown to 0.4 s. Two SlowdownDash set the time scale to 0.8 during a dash.
        H.Give("DashUp", 2);
        H.Give("Ruler");
        H.Give("DashCooldownDown", 3);
        H.Give("SlowdownDash", 2);
        PlayerDash dash = H.Get<PlayerDash>();
        H.Run(0.5f);
        H.Key(KeyCode.W, true);
        H.Tap(KeyCode.LeftShift);
        Assert.Equal(10, dash.GetDashDistance());
        Assert.Equal(0.4f, dash.dashCooldown, 3);
        Assert.True(dash.CheckDash());
        Assert.Equal(0.8f, Time.timeScale, 3);
        H.Run(0.3f);
        Assert.Equal(1, Time.timeScale);
        // 0.3 s after the dash it is not yet ready, and a tap within the cooldown does not dash;
        // 0.2 s later a tap dashes again.
        Assert.False(dash.CheckDash());
        H.Tap(KeyCode.LeftShift);
        Assert.False(dash.CheckDash());
        H.Run(0.2f);
        H.Tap(KeyCode.LeftShift);
        Assert.True(dash.CheckDash());
        H.Run(0.5f);
        // With ten SlowdownDash in all, a dash slows time to 0.1, and normal speed returns within
        // 2.5 s.
        H.Give("SlowdownDash", 8);
        H.Key(KeyCode.W, false);
        H.Run(1.5f);
        H.Key(KeyCode.S, true);
        H.Tap(KeyCode.LeftShift);
        H.Key(KeyCode.S, false);
        Assert.Equal(0.1f, Time.timeScale, 3);
        H.Run(2.5f);
        Assert.Equal(1, Time.timeScale);
    }

    static Transform ClickRightOfThePlayer()
    {
        Vector3 p = H.Player.transform.position;
        H.Mouse(p.x + 3, p.y);
        H.Tap(KeyCode.Mouse0);
        // Returns null when no SwordHit was spawned, which the map-open case relies on.
        return H.Get<SwordHit>()?.transform;
    }

    [Fact]
    public void AClickSwingsASwordTowardTheMouse()
    {
        H.Start("Tutorial");
        H.Give("Baguette", 3);
        H.Give("Coffee", 2);
        H.Run(0.3f);
        Transform sword = ClickRightOfThePlayer();
        Assert.Equal(Vector3.right, sword.up);
        // Three Baguettes give a sword scale of 1.3, and the sword is gone within 0.2 s.
        Assert.Equal(1.3f, sword.localScale.x, 3);
        H.Run(0.2f);
        Assert.Null(H.Get<SwordHit>());
        GameObject holder = H.Player.transform.Find("SwordHolder").gameObject;
        Assert.True(H.Triggered(holder, "Swing"));
        H.Run(1);
        // The holder plays its Swing trigger and ends up turned to 90 degrees toward the click.
        Assert.Equal(90, H.Angle(holder.transform), 1f);

        H.Tap(KeyCode.M);
        // With the map open, a click spawns no sword.
        Assert.Null(ClickRightOfThePlayer());
    }

    [Fact]
    public void CoffeeShortensTheSwingToItsFloorsAndTheCooldownHoldsClicksBack()
    {
        H.Start("Tutorial");
        H.Give("Coffee", 6);
        H.Run(0.3f);
        SwordControl control = H.Get<SwordControl>();
        // Six Coffees hold the spawn cooldown at its floor of 0.05 s and the destroy delay at its
        // floor of 0.1 s.
        Assert.Equal(0.05f, control.spawnCooldown);
        Assert.Equal(0.1f, control.destroyDelay);
        // Giving -6 removes the Coffees again, so the default cooldown applies to the clicks that
        // follow.
        H.Give("Coffee", -6);
        Assert.NotNull(ClickRightOfThePlayer());
        H.Run(0.1f);
        ClickRightOfThePlayer();
        // A click 0.1 s after the first is still inside the cooldown, so only one sword exists.
        Assert.Single(H.All<SwordHit>());
    }

    [Fact]
    public void AFullChargeWithACroissantSpawnsABigSword()
    {
        H.Start("Tutorial");
        H.Give("Croissant");
        H.Give("Baguette", 2);
        H.Run(0.3f);
        // With a Croissant, normal clicks are switched off and the mouse button charges instead.
        Assert.False(H.Get<SwordControl>().enabled);
        Vector3 p = H.Player.transform.position;
        H.Mouse(p.x + 3, p.y);
        H.Key(KeyCode.Mouse0, true);
        H.Run(0.1f);
        Assert.Null(H.Get<SwordHit>());
        H.Run(0.4f);
        // After half a second of holding, the charge bar's x scale is about 1.25.
        Assert.Equal(1.25f, H.Get<ChargeBarScript>().ChargeBarSprite.transform.localScale.x, 0.1f);
        H.Key(KeyCode.Mouse0, false);
        H.Run(0.1f);
        Assert.Null(H.Get<SwordHit>());
        // Releasing before a full charge spawns no sword and removes the bar.
        Assert.Null(H.Get<ChargeBarScript>());

        H.Hold(KeyCode.Mouse0, 1.1f);
        // A full 1.1 s hold with two Baguettes spawns a sword at scale 1.5.
        Assert.Equal(1.5f, H.Get<SwordHit>().transform.localScale.x, 3);
    }

    [Fact]
    public void TheChargeTimeFollowsTheDamageAndCoffee()
    {
        H.Start("Tutorial");
        H.Give("Croissant");
        H.Give("DamageUp");
        H.Run(0.1f);
        // One DamageUp makes the full charge take 1.3 s, and one Coffee brings it down to 1.0 s.
        Assert.Equal(1.3f, H.Get<ChargeAttack>().maxChargeTime, 3);
        H.Give("Coffee");
        H.Run(0.1f);
        Assert.Equal(1.0f, H.Get<ChargeAttack>().maxChargeTime, 3);
    }

    [Fact]
    public void TheSwordHurtsEnemiesAndBossesAndCutsRedBulletsAndTurnsMissiles()
    {
        H.Start("Tutorial");
        H.Run(0.3f);
        GameObject turret = H.Spawn(Prefabs.Turret, 1.5f, 0.8f);
        GameObject boss = H.Spawn(Prefabs.Boss, 1.5f, 0.8f);
        GameObject bullet = H.Spawn(Prefabs.RedBullet, 1, 0.5f);
        GameObject purple = H.Spawn(Prefabs.PurpleBullet, 1, 0.5f);
        GameObject missile = H.Spawn(Prefabs.Missile, 1, 0.5f);
        missile.GetComponent<MissleMovement>().speed = 0;
        H.Run(0.1f);
        ClickRightOfThePlayer();
        H.Run(0.05f);
        // A 3-damage sword hit takes the turret from 6 to 3 and knocks it back at 5.
        Assert.Equal(3, H.Field<float>(turret.GetComponent<EnemyHealth>(), "currentHealth"));
        Assert.Equal(5, turret.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        Assert.Equal(27, H.Field<float>(boss.GetComponent<BossEnemy>(), "currentHealth"));
        Assert.True(bullet == null);
        // The sword cuts the red bullet but leaves the purple one.
        Assert.True(purple != null);
        // The sword turns the missile so its up vector points down and lowers its health to 1.
        Assert.Equal(Vector3.zero - Vector3.up, missile.transform.up);
        Assert.Equal(1, missile.GetComponent<MissleMovement>().health);
        H.Run(0.3f);
        Assert.Equal(Vector2.zero, turret.GetComponent<Rigidbody2D>().velocity);
    }

    /// <summary>
    /// Expected damage per case: 3 with no items, 8 with Rage and Amethist Slime after one hit, 4.5
    /// for a full Croissant charge, and 1 with two NukeJuice and two Corrupt Amethist.
    /// </summary>
    [Theory]
    [InlineData("", 3)]
    [InlineData("Rage", 8)]
    [InlineData("Croissant", 4.5f)]
    [InlineData("NukeJuice", 1)]
    public void SwordDamageFollowsTheItems(string item, float damage)
    {
        H.Start("Tutorial");
        // Giving a count of 0 adds no DamageUp, so the default case keeps its base damage of 3.
        H.Give("DamageUp", 0);
        if (item == "Rage") { H.Give("Rage"); H.Give("Amethist Slime"); H.Health.TakeDamage(1); }
        if (item == "NukeJuice") { H.Give("NukeJuice", 2); H.Give("Corrupt Amethist", 2); }
        if (item == "Croissant") H.Give("Croissant");
        H.Run(1.2f);
        Vector3 p = H.Player.transform.position;
        H.Mouse(p.x + 3, p.y);
        GameObject turret = H.Spawn(Prefabs.Turret, 1.5f, 0.8f);
        // maxHealth 20 keeps the turret alive, so the damage can be read as 20 minus its remaining
        // health.
        turret.GetComponent<EnemyHealth>().maxHealth = 20;
        // Only the Croissant case holds long enough (1.2 s) for a full charge; the others tap for
        // 0.02 s.
        H.Hold(KeyCode.Mouse0, item == "Croissant" ? 1.2f : 0.02f);
        H.Run(0.05f);
        Assert.Equal(20 - damage, H.Field<float>(turret.GetComponent<EnemyHealth>(), "currentHealth"), 3);
    }

    [Fact]
    public void HitsHurtOnceAWindowAndDeathClearsTheRun()
    {
        H.Start("Tutorial");
        PlayerHealth health = H.Health;
        health.TakeDamage(1);
        health.TakeDamage(1);
        // The second hit falls inside the first one's window, so health drops once, from 6 to 5,
        // and one sound plays.
        Assert.Equal(5, health.GetCurrentHealth());
        Assert.Single(health.GetComponent<AudioSource>().played);
        H.Run(1.6f);
        health.TakeDamage(1);
        Assert.Equal(4, health.GetCurrentHealth());

        H.Give("HealthUp");
        H.Give("CursedHP");
        H.Run(0.1f);
        // HealthUp and CursedHP bring maximum health to 12, and Heal(50) stops at that maximum.
        Assert.Equal(12, health.GetMaxHealth());
        health.Heal(50);
        H.Run(0.1f);
        Assert.Equal(12, health.GetCurrentHealth());

        H.Run(1.6f);
        health.TakeDamage(20);
        H.Run(0.2f);
        // A 20-damage hit kills the player: its object is destroyed, every item is cleared, and a
        // new player starts at 6.
        Assert.True(health == null);
        Assert.Empty(ItemManager.Instance.GetAllItems());
        Assert.Equal(6, H.Health.GetCurrentHealth());
    }

    [Fact]
    public void RageTintsAndStrengthensForItsWindow()
    {
        H.Start("Tutorial");
        H.Give("Rage", 2);
        H.Give("Peace");
        PlayerHealth health = H.Health;
        health.TakeDamage(1);
        // Two Rage items put rage at 5 after the first hit and 6 after the second, which also
        // switches the tint to angryColor.
        Assert.Equal(5, health.GetRage());
        H.Run(1.6f);
        health.TakeDamage(1);
        Assert.Equal(6, health.GetRage());
        H.Run(0.1f);
        Assert.Equal(health.angryColor, health.spriteRenderer.color);
        // Although a Peace item is held, no forcefield appears during rage.
        Assert.Null(H.Get<ForcefieldBehaviour>());
        H.Run(6);
        // Six seconds later rage is back at 0 and the sprite has its default colour.
        Assert.Equal(0, health.GetRage());
        Assert.Equal(health.defaultColor, health.spriteRenderer.color);
    }

    [Fact]
    public void HurtItemsSpawnCactusMeteoritesAndTheForcefield()
    {
        H.Start("Tutorial");
        H.Give("LEGO", 2);
        H.Give("Meteorite", 3);
        H.Give("Peace");
        H.Health.TakeDamage(1);
        H.Run(0.05f);
        // Two LEGO make the cactus scale 1.2; three Meteorites drop three meteorites within 7.1
        // units of the player; Peace adds a forcefield.
        Assert.Equal(1.2f, H.Named("Cactus(Clone)").transform.localScale.x, 3);
        Vector3 p = H.Player.transform.position;
        GameObject[] meteorites = H.All<ExplosionDamage>().Select(e => e.gameObject).Where(g => g.name == "Meteorite(Clone)").ToArray();
        Assert.Equal(3, meteorites.Length);
        Assert.All(meteorites, m => Assert.InRange(Vector3.Distance(m.transform.position, p), 0, 7.1f));
        Assert.NotNull(H.Get<ForcefieldBehaviour>());
    }

    [Fact]
    public void HammerTimeRevivesAndCursesTheItems()
    {
        H.Start("Tutorial");
        H.Give("HammerTime", 2);
        H.Give("GlassHeart");
        H.Give("SpeedUp", 3);
        H.Give("Coffee");
        H.Health.TakeDamage(6);
        H.Run(0.1f);
        // With a lethal hit, one HammerTime is used to revive the player at 6 and each SpeedUp
        // becomes a NukeJuice (3 to 3). Coffee and GlassHeart are left as they were, so HammerTime
        // is used before GlassHeart.
        Assert.Equal(6, H.Health.GetCurrentHealth());
        Assert.Equal(1, H.Count("HammerTime"));
        Assert.Equal(0, H.Count("SpeedUp"));
        Assert.Equal(3, H.Count("NukeJuice"));
        Assert.Equal(1, H.Count("Coffee"));
        Assert.Equal(1, H.Count("GlassHeart"));
    }

    [Fact]
    public void GlassHeartsReviveBreakAndQueueTheirCard()
    {
        H.Start("Tutorial");
        H.Give("GlassHeart", 2);
        H.Health.TakeDamage(6);
        H.Run(0.1f);
        // Two GlassHearts revive the player at 4, are both used up, and turn into two
        // HalfHealthUp, with a Broken Heart splash card.
        Assert.Equal(4, H.Health.GetCurrentHealth());
        Assert.Equal(0, H.Count("GlassHeart"));
        Assert.Equal(2, H.Count("HalfHealthUp"));
        Assert.Equal("Broken Heart", H.Get<SplashText>().titleText.text);
    }
}
