/*
 * Drives combat through the static H helper: each test starts the Tutorial scene, spawns prefabs
 * at world points, advances simulated time with H.Run, then checks health, velocities, positions
 * and how many components exist. Private health values are read by reflection through HealthOf or
 * H.Field, so renaming currentHealth in EnemyHealth or BossEnemy breaks these tests at run time,
 * not at compile time. Many waits are sized to land just before or just after a timer in the game,
 * so the exact seconds given to H.Run matter. Damage figures across tests agree with one another:
 * a turret goes from 6 to 3 under a 3-damage hit, and a boss from 30 to 27.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Enemies, explosions, turrets, projectiles, the boss and the player's shields and blades.</summary>
public class CombatTests
{
    /// <summary>
    /// GetField returns null for a missing or renamed field, and GetComponent returns null without
    /// an EnemyHealth, so either case ends in a NullReferenceException rather than a failed
    /// assertion.
    /// </summary>
    static float HealthOf(GameObject enemy) => H.Field<float>(enemy.GetComponent<EnemyHealth>(), "currentHealth");

    [Fact]
    public void AnEnemyDiesAtZeroWithItsKillEffects()
    {
        H.Start("Tutorial");
        // These four items are given before the kill so that the kill effects checked at the end
        // have a reason to appear.
        foreach (string item in new[] { "Bomb", "Landmine", "Shield", "Blades" }) H.Give(item);
        GameObject turret = H.Spawn(Prefabs.Turret, 20, 0);
        int defeats = 0;
        H.Run(0.05f);
        turret.GetComponent<EnemyHealth>().OnDefeated += () => defeats++;
        // The expected health follows from the two hits: 5 damage leaves the turret alive and 1
        // more destroys it, so it holds more than 5 and at most 6.
        turret.GetComponent<EnemyHealth>().TakeDamage(5);
        H.Run(0.05f);
        Assert.True(turret != null);
        turret.GetComponent<EnemyHealth>().TakeDamage(1);
        H.Run(0.05f);
        Assert.True(turret == null);
        // The handler was attached before the first hit, so a count of 1 means the kill raised
        // OnDefeated once, not once per hit.
        Assert.Equal(1, defeats);
        Assert.Equal(new Vector3(20, 0, 0), H.Named("Explosion(Clone)").transform.position);
        Assert.Equal(new Vector3(20, 0, 0), H.Named("Glyph(Clone)").transform.position);
        // One Shield gives three ShieldDestroy objects and one Blades gives two SmolBladeDamage
        // objects for a single kill.
        Assert.Equal(3, H.All<ShieldDestroy>().Length);
        Assert.Equal(2, H.All<SmolBladeDamage>().Length);
    }

    [Fact]
    public void AnExplosionHurtsWhatIsInItsBlast()
    {
        H.Start("Tutorial");
        H.Give("Bomb");
        H.Give("Landmine", 2);
        // The explosion is spawned at the origin, so the turret is 1.5 units from the blast and
        // the boss 2.5 units from it.
        GameObject turret = H.Spawn(Prefabs.Turret, 1.5f, 0), boss = H.Spawn(Prefabs.Boss, 0, -2.5f);
        // maxHealth is raised to 20 so the blast cannot kill the turret; the expected 14 then
        // means the explosion dealt 6 damage.
        turret.GetComponent<EnemyHealth>().maxHealth = 20;
        H.Run(0.05f);
        GameObject explosion = H.Spawn(Prefabs.Explosion, 0, 0);
        H.Run(0.05f);
        Assert.Equal(14, HealthOf(turret));
        Assert.Equal(5, turret.GetComponent<Rigidbody2D>().velocity.magnitude, 3);
        // 24 means the boss also lost 6 of its 30 health.
        Assert.Equal(24, H.Field<float>(boss.GetComponent<BossEnemy>(), "currentHealth"));
        // The player, also inside the blast, loses one of its six health.
        Assert.Equal(5, H.Health.GetCurrentHealth());
        Assert.Equal("ExplosionSound", explosion.GetComponent<AudioSource>().played.Single().name);
        H.Run(0.3f);
        Assert.Equal(Vector2.zero, turret.GetComponent<Rigidbody2D>().velocity);
        H.Run(0.2f);
        // The explosion is gone about 0.55 s after it was spawned (0.05 + 0.3 + 0.2).
        Assert.True(explosion == null);

        // 2.1 s pass between the blast and the Glyph's first check (0.05 + 0.3 + 0.2 + 1.5 +
        // 0.05), which is longer than the 1.6 s after which PlayerTests shows a new hit landing.
        // Health still being 5 therefore means the Glyph itself did no harm to the player.
        H.Run(1.5f);
        H.Spawn(Prefabs.Glyph, 0, 0);
        H.Run(0.05f);
        Assert.Equal(5, H.Health.GetCurrentHealth());
    }

    [Fact]
    public void ATurretShootsAtItsIntervalWhileThePlayerIsInRange()
    {
        H.Start("Tutorial");
        H.Spawn(Prefabs.Turret, -25, 0);
        // At x = -25 the turret is too far from the player to shoot, so no bullet appears in 1.5
        // s.
        H.Run(1.5f);
        Assert.Null(H.Get<BulletMovement>());
        // Moving the player to x = -17 puts it 8 units from the turret. No bullet appears by 0.9 s
        // and one appears by 1.1 s, so the first shot comes about one second later.
        H.PlaceAt(H.Player, -17, 0);
        H.Run(0.9f);
        Assert.Null(H.Get<BulletMovement>());
        H.Run(0.2f);
        // The bullet's direction is the unit vector from the turret toward the player, along +x.
        Assert.Equal(new Vector2(1, 0), H.Field<Vector2>(H.Get<BulletMovement>(), "direction"));
        H.Run(1);
        Assert.Equal(5, H.Health.GetCurrentHealth());
        // One second later the first bullet has hit the player (6 to 5) and is gone, and a single
        // new bullet is in flight.
        Assert.Single(H.All<BulletMovement>());
    }

    [Fact]
    public void TheShotgunFiresRedArcsThenPurpleArcsThenRests()
    {
        H.Start("Tutorial");
        H.Spawn(Prefabs.ShotgunTurret, 0, 5);
        H.Run(1.05f);
        // Each bullet's direction is turned into an angle in degrees and rounded. The fan holds
        // seven bullets 5 degrees apart, from -15 to 15.
        float[] angles = H.All<BulletMovement>().Select(b => H.Field<Vector2>(b, "direction")).Select(d => Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg).ToArray();
        Assert.Equal(new[] { -15f, -10, -5, 0, 5, 10, 15 }, angles.Select(a => (float)System.Math.Round(a)));
        H.Run(5);
        Assert.Equal(7, H.All<BulletMovementPurple>().Length);
        H.Run(4);
        // Nine seconds in, the purple count is 5 volleys of 7. The pause after 2.45 s more and the
        // new red fan one second later mark the turret's rest and restart.
        Assert.Equal(5 * 7, H.All<BulletMovementPurple>().Length);
        H.Run(2.45f);
        Assert.Equal(0, H.All<BulletMovement>().Count(b => b.CompareTag("Red bullet")));
        H.Run(1);
        Assert.Equal(7, H.All<BulletMovement>().Count(b => b.CompareTag("Red bullet")));
    }

    [Fact]
    public void TheQueenSwapsChasingAndTrackingForSpinning()
    {
        H.Start("Tutorial");
        GameObject queen = H.Spawn(Prefabs.Queen, 0, 8);
        QueenLaserShooting shooting = queen.GetComponent<QueenLaserShooting>();
        H.Run(1);
        // After one second the queen, spawned above the player, has turned so that its up vector
        // points straight down.
        Assert.Equal(-1, queen.transform.up.y, 0.01f);
        H.Run(2.2f);
        Assert.True(shooting.Spinners.enabled);
        // During the spin, chasing and aiming are switched off together.
        Assert.False(shooting.Movement.enabled || shooting.turret.enabled);
        float angle = H.Angle(queen.transform);
        H.Run(0.25f);
        // H.Turned wraps the difference into -180..180, so a turn across the ±180 line still reads
        // as 45: a rate of 180 degrees per second over 0.25 s.
        Assert.Equal(45, H.Turned(angle, H.Angle(queen.transform)), 1f);
        H.Run(2);
        Assert.False(shooting.Spinners.enabled);
        Assert.True(shooting.Movement.enabled && shooting.turret.enabled);
    }

    [Fact]
    public void MoveTowardsPlayerChasesThePlayer()
    {
        H.Start("Tutorial");
        GameObject queen = H.Spawn(Prefabs.Queen, 0, 30);
        H.Run(1);
        // Starting 30 units up, the queen moves 3 units toward the player in one second, from y =
        // 30 to y = 27.
        Assert.Equal(27, queen.transform.position.y, 0.01f);
    }

    [Fact]
    public void BulletsHurtThePlayerAndWearDownShields()
    {
        H.Start("Tutorial");
        H.Give("Shield", 2);
        H.Give("Ruler");
        H.Run(0.1f);
        RulerBackshield ruler = H.Get<RulerBackshield>();
        // The red bullet starts one unit below and moves up.
        H.Spawn(Prefabs.RedBullet, 0, -1).GetComponent<BulletMovement>().SetBulletDirection(new Vector2(0, 1));
        H.Run(0.1f);
        // The bullet costs the ruler one of its 7 durability, while player health stays at 6 and
        // the bullet is gone, so the ruler took the hit in the player's place.
        Assert.Equal(6, ruler.shieldDurability);
        Assert.Equal(6, H.Health.GetCurrentHealth());
        Assert.Null(H.Get<BulletMovement>());

        // Rotating 90 degrees about z turns the missile's up vector to -x, so from (3, 0) it flies
        // left into the player.
        H.Spawn(Prefabs.Missile, 3, 0).transform.Rotate(0, 0, 90);
        H.Run(0.6f);
        Assert.Equal(5, H.Health.GetCurrentHealth());
        Assert.Null(H.Get<MissleMovement>());

        H.Get<SpawnShields>().SpawnShieldsFunction();
        H.Run(0.1f);
        ShieldDestroy shield = H.All<ShieldDestroy>().First();
        Vector3 at = shield.transform.position;
        // The purple bullet starts one unit above the first shield and moves down onto it.
        H.Spawn(Prefabs.PurpleBullet, at.x, at.y + 1).GetComponent<BulletMovement>().SetBulletDirection(new Vector2(0, -1));
        H.Run(0.3f);
        // A shield breaks after two hits (see the kill-shield test), so one purple hit leaves it
        // at 1.
        Assert.Equal(1, H.Field<int>(shield, "shieldDurability"));
        Assert.Empty(H.All<BulletMovementPurple>());
    }

    [Fact]
    public void TheBossRaisesOnDefeatedOnceAndItsRoomClears()
    {
        H.Start("Tutorial");
        Transform room = H.Spawn(Prefabs.BossRoom, 100, 100).transform;
        H.Run(0.05f);
        H.PlaceAt(H.Player, 100, 100);
        H.Run(0.2f);
        BossEnemy boss = H.Get<BossEnemy>();
        int defeats = 0;
        boss.OnDefeated += () => defeats++;
        // 29 damage leaves 1 of the boss's 30 health, so no defeat is raised yet.
        boss.TakeDamage(29);
        Assert.Equal(0, defeats);
        boss.TakeDamage(5);
        // The second 5-damage hit lands on a boss that is already defeated; the count of 1 shows
        // it does not raise OnDefeated again.
        boss.TakeDamage(5);
        H.Run(0.1f);
        Assert.Equal(1, defeats);
        Assert.True(boss == null);
        // Defeating the boss opens its room's door, found by the child names Door and DoorOpened.
        Assert.True(room.Find("Door").Find("DoorOpened").gameObject.activeSelf);
    }

    [Fact]
    public void KillShieldsCircleThePlayerAndBreakAfterTheirDurability()
    {
        H.Start("Tutorial");
        H.Give("Shield", 2);
        EnemyHealth killed = H.Spawn(Prefabs.Turret, 20, 0).GetComponent<EnemyHealth>();
        H.Run(0.05f);
        killed.TakeDamage(10);
        H.Run(0.1f);
        ShieldDestroy[] shields = H.All<ShieldDestroy>();
        // The three shields hang from parents turned 0, 120 and -120 degrees, evenly spaced round
        // the player, each 1.5 units from it.
        Assert.Equal(new[] { 0f, 120, -120 }, shields.Select(s => (float)System.Math.Round(H.Angle(s.transform.parent))));
        Assert.All(shields, s => Assert.Equal(1.5f, Vector3.Distance(s.transform.position, H.Player.transform.position), 3));
        shields[0].LowerDurability(1);
        H.Run(0.1f);
        Assert.Equal(3, H.All<ShieldDestroy>().Length);
        // Each shield takes two hits: after one call all three remain, and after the second call
        // the first one is gone.
        shields[0].LowerDurability(1);
        H.Run(0.1f);
        Assert.Equal(2, H.All<ShieldDestroy>().Length);
        // The shields that are left also disappear by themselves within seven seconds.
        H.Run(7);
        Assert.Empty(H.All<ShieldDestroy>());
    }

    [Fact]
    public void TheRulerShieldTurnsCracksBreaksReturnsAndIsRepaired()
    {
        H.Start("Tutorial");
        H.Give("Ruler");
        H.Run(0.1f);
        RulerBackshield ruler = H.Get<RulerBackshield>();
        Transform shield = H.Named("BackShield(Clone)").transform;
        // maxDurabilityReal of 7 is the figure the later breaks count against.
        Assert.Equal(7, ruler.maxDurabilityReal);
        H.Key(KeyCode.A, true);
        H.Run(0.1f);
        // Holding A turns the shield so that its right vector points up, an angle of 90 degrees.
        Assert.Equal(90, H.Angle(shield), 1f);
        H.Key(KeyCode.A, false);
        SpriteRenderer look = shield.Find("Sprite").GetComponent<SpriteRenderer>();
        ruler.LowerDurability(4);
        H.Run(0.05f);
        // 4 damage leaves 3 of 7 and shows the cracked sprite; 2 more leave 1 and show the broken
        // sprite.
        Assert.Equal("RulerCracked", look.sprite.name);
        ruler.LowerDurability(2);
        H.Run(0.05f);
        Assert.Equal("RulerBroken", look.sprite.name);
        // 6.5 s later the shield is back to full durability and the plain Ruler sprite.
        H.Run(6.5f);
        Assert.Equal("Ruler", look.sprite.name);
        Assert.Equal(7, ruler.shieldDurability);
        ruler.LowerDurability(7);
        H.Run(0.05f);
        Assert.True(shield == null);
        // After losing all 7 durability the shield is destroyed. It is still missing 9.85 s later
        // and back 0.3 s after that, so it returns about ten seconds after breaking.
        H.Run(9.8f);
        Assert.Null(H.Named("BackShield(Clone)"));
        H.Run(0.3f);
        Assert.NotNull(H.Named("BackShield(Clone)"));
    }

    [Fact]
    public void TheForcefieldFollowsThePlayerForThreeSecondsAndOnePerPeace()
    {
        H.Start("Tutorial");
        // Going by the test's name, two Peace items make the forcefield last 3 + 2 = 5 s.
        H.Give("Peace", 2);
        H.Health.TakeDamage(1);
        H.Run(0.1f);
        GameObject field = H.Get<ForcefieldBehaviour>().gameObject;
        // H.Hold also runs one extra frame after the key is released, so the forcefield's position
        // is checked once the player has stopped.
        H.Hold(KeyCode.D, 0.5f);
        Assert.Equal(H.Player.transform.position, field.transform.position);
        // Counting from its spawn, the field is checked at about 4.9 s, when it still exists, and
        // at about 5.1 s, when it is gone, which brackets the 5 s lifetime.
        H.Run(4.3f);
        Assert.True(field != null);
        H.Run(0.2f);
        Assert.True(field == null);
    }

    [Fact]
    public void KillBladesSpinRoundThePlayerAndCutEnemiesAndBosses()
    {
        H.Start("Tutorial");
        H.Give("Blades");
        EnemyHealth killed = H.Spawn(Prefabs.Turret, 20, 0).GetComponent<EnemyHealth>();
        H.Run(0.05f);
        killed.TakeDamage(10);
        H.Run(0.1f);
        Transform blade = H.Get<SmolBladeDamage>().transform;
        // The blade circles two units from the player.
        Assert.Equal(2, Vector3.Distance(blade.position, H.Player.transform.position), 3);
        float before = Mathf.Atan2(blade.position.y, blade.position.x) * Mathf.Rad2Deg;
        GameObject turret = H.Spawn(Prefabs.Turret, -5, -5), boss = H.Spawn(Prefabs.Boss, 5, 5);
        H.Run(0.25f);
        // A 90-degree turn in 0.25 s is 360 degrees per second; Turned keeps the result from
        // jumping by 360 across the ±180 line.
        Assert.Equal(90, H.Turned(before, Mathf.Atan2(blade.position.y, blade.position.x) * Mathf.Rad2Deg), 1f);
        // Both enemies are moved onto the blade in one chained assignment.
        turret.transform.position = boss.transform.position = blade.position;
        H.Run(0.05f);
        Assert.Equal(3, HealthOf(turret));
        // One blade hit costs each enemy 3: the turret drops from 6 to 3 and the boss from 30 to
        // 27.
        Assert.Equal(27, H.Field<float>(boss.GetComponent<BossEnemy>(), "currentHealth"));
    }
}
