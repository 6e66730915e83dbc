/*
 * Builds, once each and as static fields, every object the game scripts copy with Instantiate:
 * loot pickups, bullets, blasts, enemies, player attachments, the player, UI pieces and dungeon
 * rooms, each wired to the prefabs it spawns. Static field initializers run in the order they are
 * written, so every field sits below the fields its builder reads. Moving Player above Sword, or
 * Turret above RedBullet, would hand those scripts null. Rooms come last because they pull in
 * enemies, loot pickups and the pillar. Loot prefabs are cached by item name, so every caller
 * asking for the same item gets one shared object.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Make;

/// <summary>
/// The prefabs that the scripts instantiate, built in code as the editor's prefab files would hold
/// them. Art is a blank named sprite. Animation events are tied to the animators as the clips
/// would call them.
/// </summary>
public static class Prefabs
{
    /// <summary>
    /// Curseable and Cursed hold four names each. PlayerHealth and the cursed shrine receive both
    /// lists, while the curse menu in Scenes gets Curseable alone, with its art looked up by the
    /// same names.
    /// </summary>
    public static readonly string[] Curseable = { "HealthUp", "DamageUp", "SpeedUp", "Amethist Slime" };
    public static readonly string[] Cursed = { "CursedHP", "CursedDamage", "NukeJuice", "Corrupt Amethist" };
    public static readonly string[] Common = { "HealthUp", "DamageUp", "SpeedUp", "Coffee", "DashUp" };
    public static readonly string[] Rare = { "DashCooldownDown", "SlowdownDash", "Baguette", "Shield", "Bomb", "Rage", "Peace", "LEGO" };
    public static readonly string[] Legendary = { "Croissant", "GlassHeart", "HammerTime", "Ruler", "Meteorite", "Blades", "Landmine", "Amethist Slime", "Pillar" };
    /// <summary>
    /// Joins the three rarity tiers, the cursed items and two extras in that order: 5 + 8 + 9 + 4 +
    /// 2 = 28 names, none repeated. It has to stay below the four arrays it reads, or Concat would
    /// be handed null. The inventory in Scenes takes this one order for both its names and its
    /// sprites.
    /// </summary>
    public static readonly string[] AllItems = Common.Concat(Rare).Concat(Legendary).Concat(Cursed).Concat(new[] { "HalfHealthUp", "Key" }).ToArray();

    /// <summary>
    /// Declared above the first builder that calls Loot, since the room initializers further down
    /// reach this dictionary through Loot("Key") and the chest's loot arrays.
    /// </summary>
    static readonly Dictionary<string, GameObject> loot = new Dictionary<string, GameObject>();

    /// <summary>An item on the ground that the player picks up by touching it.</summary>
    public static GameObject Loot(string item)
    {
        // A repeat request returns the cached object, so the chest's three loot arrays, the cursed
        // shrine's items and every room's key all share these prefabs.
        if (loot.TryGetValue(item, out GameObject prefab)) return prefab;
        // The object is named "Loot " plus the item, for example "Loot Key", while its art, pickup
        // item and display name use the bare item name.
        prefab = loot[item] = Prefab("Loot " + item);
        Look(prefab, item);
        // Circle defaults to a trigger, so this 0.5-radius collider reports the touch instead of
        // blocking the player.
        Circle(prefab, 0.5f);
        Add<ItemPickup>(prefab, p =>
        {
            // Each pickup gets its own Item whose itemName is the bare string; for "Key" the
            // description reads "A new Key.".
            p.item = new Item { itemName = item };
            p.displaySprite = Art(item);
            p.displayName = item;
            p.description = "A new " + item + ".";
        });
        return prefab;
    }

    /// <summary>
    /// A bullet's tag is the second argument, not its name: Missile is tagged "MissleRed" and moves
    /// through MissleMovement.
    /// </summary>
    public static readonly GameObject RedBullet = Bullet<BulletMovement>("RedBullet", "Red bullet");
    public static readonly GameObject PurpleBullet = Bullet<BulletMovementPurple>("PurpleBullet", "Purple bullet");
    public static readonly GameObject Missile = Bullet<MissleMovement>("Missile", "MissleRed");

    /// <summary>
    /// T is the script added to the bullet. Beside it the bullet gets only art by name and a
    /// 0.2-radius trigger circle, with no Rigidbody2D.
    /// </summary>
    static GameObject Bullet<T>(string name, string tag) where T : Component
    {
        GameObject bullet = Prefab(name, tag);
        Look(bullet, name);
        Circle(bullet, 0.2f);
        Add<T>(bullet);
        return bullet;
    }

    /// <summary>A short-lived blast; its clip ends in the named event.</summary>
    static GameObject Blast(string name, bool friendly, float radius, string endEvent, float clipLength)
    {
        GameObject blast = Prefab(name);
        Look(blast, name);
        Circle(blast, radius);
        Add<AudioSource>(blast);
        // Explosion is built unfriendly, while Glyph, Meteorite and Cactus are friendly. Each
        // blast gets its own generated hit sound named after it, such as "GlyphSound".
        Add<ExplosionDamage>(blast, e => { e.isFriendly = friendly; e.hitSound = AudioClip.Create(name + "Sound"); });
        // The event sits at the clip's length: 0.5 s for Explosion, 1 s for Meteorite, 2 s for
        // Cactus and 3 s for Glyph.
        Add<Animator>(blast).AddEvent(null, endEvent, clipLength);
        return blast;
    }

    /// <summary>
    /// MakeEnemy and MakePlayer read these blasts, so they stay above Dummy and Player.
    /// </summary>
    public static readonly GameObject Explosion = Blast("Explosion", false, 2.5f, "DeleteExplosion", 0.5f);
    public static readonly GameObject Glyph = Blast("Glyph", true, 1.5f, "DeleteExplosion", 3f);
    public static readonly GameObject Meteorite = Blast("Meteorite", true, 1.5f, "DeleteExplosion", 1f);
    public static readonly GameObject Cactus = MakeCactus();

    static GameObject MakeCactus()
    {
        // Cactus ends in DeactivateObject rather than DeleteExplosion and carries an extra
        // Deactivate component.
        GameObject cactus = Blast("Cactus", true, 1f, "DeactivateObject", 2f);
        Add<Deactivate>(cactus);
        return cactus;
    }

    /// <summary>
    /// Every enemy is a solid 1.5 by 1.5 box with a Rigidbody2D. EnemyHealth is added only while
    /// the tag stays "Enemy", so the "Boss"-tagged boss gets none and keeps its health on
    /// BossEnemy.
    /// </summary>
    static GameObject MakeEnemy(string name, int health, string tag = "Enemy")
    {
        GameObject enemy = Prefab(name, tag);
        Look(enemy, name);
        Box(enemy, 1.5f, 1.5f, false);
        Add<Rigidbody2D>(enemy);
        // EnemyHealth receives the Explosion and Glyph prefabs, which is why those two fields are
        // declared above every enemy.
        if (tag == "Enemy") Add<EnemyHealth>(enemy, h => { h.maxHealth = health; h.explosion = Explosion; h.Glyph = Glyph; });
        return enemy;
    }

    /// <summary>Bullets leave along its right axis; an aimed one points where its turret's up axis looks.</summary>
    static Transform ShootingPoint(GameObject enemy, bool aimed = false)
    {
        // An unaimed point sits at local (1, 0) with no turn, so its right axis is the enemy's
        // right. An aimed point sits at (0, 1) turned 90 degrees about z, which carries its right
        // axis (1, 0) onto (0, 1), the parent's up.
        Transform point = Obj("ShootingPoint", enemy, aimed ? 0 : 1, aimed ? 1 : 0).transform;
        if (aimed) point.localRotation = Quaternion.Euler(0, 0, 90);
        return point;
    }

    public static readonly GameObject Dummy = MakeDummy();
    public static readonly GameObject Turret = MakeTurret();
    /// <summary>
    /// The same MakeShotgunTurret wiring is applied to a plain enemy here and to the boss below.
    /// The boss therefore also carries TurretShotgun with both bullet prefabs and its own shooting
    /// point.
    /// </summary>
    public static readonly GameObject ShotgunTurret = MakeShotgunTurret(MakeEnemy("ShotgunTurret", 10));
    public static readonly GameObject TrackingTurret = MakeTrackingTurret();
    public static readonly GameObject Queen = MakeQueen();
    public static readonly GameObject Boss = MakeShotgunTurret(MakeBoss());

    static GameObject MakeDummy()
    {
        GameObject dummy = MakeEnemy("Dummy", 3);
        Add<Enemy>(dummy);
        return dummy;
    }

    static GameObject MakeTurret()
    {
        GameObject turret = MakeEnemy("Turret", 6);
        // Uses the unaimed point, so bullets leave along the turret's right axis.
        Add<Turret>(turret, t => { t.bulletPrefab = RedBullet; t.shootingPoint = ShootingPoint(turret); });
        return turret;
    }

    static GameObject MakeShotgunTurret(GameObject enemy)
    {
        Add<TurretShotgun>(enemy, t => { t.redBulletPrefab = RedBullet; t.purpleBulletPrefab = PurpleBullet; t.shootingPoint = ShootingPoint(enemy); });
        return enemy;
    }

    static GameObject MakeBoss()
    {
        GameObject boss = MakeEnemy("Boss", 0, "Boss");
        // The boss's maximum health of 30 is set on BossEnemy.
        Add<BossEnemy>(boss, b => b.maxHealth = 30);
        return boss;
    }

    static GameObject MakeTrackingTurret()
    {
        GameObject turret = MakeEnemy("TrackingTurret", 8);
        Add<PlayerTrackingTurret>(turret);
        // Aims its missiles from the up-facing point with shootInterval 2, next to a
        // PlayerTrackingTurret on the same object.
        Add<Turret>(turret, t => { t.bulletPrefab = Missile; t.shootingPoint = ShootingPoint(turret, true); t.shootInterval = 2; });
        return turret;
    }

    /// <summary>Its clip calls Spin, then StopSpin two seconds later, every five seconds.</summary>
    static GameObject MakeQueen()
    {
        GameObject queen = MakeEnemy("Queen", 20);
        // The queen fires RedBullet with shootInterval 0.5 from an aimed point.
        Add<Turret>(queen, t => { t.bulletPrefab = RedBullet; t.shootingPoint = ShootingPoint(queen, true); t.shootInterval = 0.5f; });
        Add<QueenLaserShooting>(queen, q =>
        {
            // These components are added to the queen from inside QueenLaserShooting's setup, so
            // the queen carries them and QueenLaserShooting holds a direct reference to each.
            q.turret = Add<PlayerTrackingTurret>(queen);
            q.Movement = Add<MoveTowardsPlayer>(queen);
            // The spinner is set to 180 but starts disabled.
            q.Spinners = Add<TurretSpeen>(queen, s => { s.rotationSpeed = 180; s.enabled = false; });
        });
        Animator animator = Add<Animator>(queen);
        // Spin fires at 3, 8, 13 s and so on, and StopSpin at 5, 10, 15 s.
        animator.AddEvent(null, "Spin", 3, 5);
        animator.AddEvent(null, "StopSpin", 5, 5);
        return queen;
    }

    public static readonly GameObject KillShield = MakeKillShield();
    public static readonly GameObject Blade = MakeBlade();
    public static readonly GameObject BackShield = MakeBackShield();
    public static readonly GameObject Forcefield = MakeForcefield();
    public static readonly GameObject SplashEffect = Prefab("SplashEffect");
    public static readonly GameObject Marker = MakeMarker();

    static GameObject MakeKillShield()
    {
        GameObject shield = Prefab("KillShield");
        GameObject plate = Obj("Shield", shield, 0, 1.5f);
        Look(plate, "KillShield");
        Box(plate, 1, 0.5f);
        // The plate sits 1.5 units above the root with a 1 by 0.5 trigger. ShieldDestroy points at
        // the root, not the plate, so it names the whole shield object.
        Add<ShieldDestroy>(plate, s => s.DestroyWhat = shield);
        return shield;
    }

    static GameObject MakeBlade()
    {
        GameObject blades = Prefab("Blades");
        Add<TurretSpeen>(blades, s => s.rotationSpeed = 360);
        // The blade sits 2 units off the root that carries the TurretSpeen, so it is placed away
        // from the spinner's centre.
        GameObject blade = Obj("Blade", blades, 0, 2);
        Look(blade, "Blade");
        Box(blade, 0.5f, 0.5f);
        Add<SmolBladeDamage>(blade);
        return blades;
    }

    static GameObject MakeBackShield()
    {
        GameObject shield = Prefab("BackShield");
        // The collider stays on the root but is offset 1 unit down, lining up with the sprite
        // child at (0, -1), which uses the Ruler art.
        Add<BoxCollider2D>(shield, c => { c.size = new Vector2(1.5f, 0.5f); c.offset = new Vector2(0, -1); c.isTrigger = true; });
        Look(Obj("Sprite", shield, 0, -1), "Ruler");
        return shield;
    }

    static GameObject MakeForcefield()
    {
        GameObject field = Prefab("Forcefield");
        Look(field, "Forcefield");
        Add<ForcefieldBehaviour>(field);
        return field;
    }

    static GameObject MakeMarker()
    {
        GameObject marker = Prefab("Marker");
        Look(marker, "Marker");
        return marker;
    }

    public static readonly GameObject Sword = MakeSword();
    public static readonly GameObject ChargeBar = MakeChargeBar();
    public static readonly GameObject Player = MakePlayer();

    static GameObject MakeSword()
    {
        GameObject sword = Prefab("Sword");
        Look(sword, "Sword");
        // Box 0.6 wide and 2 tall with offset (0, 1), so it runs from the pivot up to y = 2
        // instead of being centred on it.
        Add<BoxCollider2D>(sword, c => { c.size = new Vector2(0.6f, 2); c.offset = new Vector2(0, 1); c.isTrigger = true; });
        Add<SwordHit>(sword);
        return sword;
    }

    static GameObject MakeChargeBar()
    {
        GameObject bar = Prefab("ChargeBar");
        GameObject fill = Obj("Bar", bar);
        Look(fill, "ChargeBar");
        // The fill child sits at the bar's origin, and ChargeBarScript on the root holds that
        // child object.
        Add<ChargeBarScript>(bar, c => c.ChargeBarSprite = fill);
        return bar;
    }

    static GameObject MakePlayer()
    {
        GameObject player = Prefab("Player", "Player");
        // One SpriteRenderer and one Animator serve several scripts: control gets both, PlayerDash
        // gets the animator and PlayerHealth gets the renderer.
        SpriteRenderer look = Look(player, "Player");
        Box(player, 1, 1, false);
        Add<Rigidbody2D>(player);
        Add<AudioSource>(player);
        Animator animator = Add<Animator>(player);
        Add<control>(player, c => { c.animator = animator; c.spriteRenderer = look; });
        Add<PlayerDash>(player, d => d.animator = animator);
        Add<PlayerHealth>(player, h =>
        {
            // The broken-heart fields describe a HalfHealthUp item shown as "Broken Heart". Beside
            // them, PlayerHealth receives the Cactus, Meteorite, Forcefield and SplashEffect
            // prefabs and both curse name lists.
            h.itemBroken = new Item { itemName = "HalfHealthUp" };
            h.displaySpriteBroken = Art("HalfHealthUp");
            h.displayNameBroken = "Broken Heart";
            h.descriptionBroken = "The glass heart broke, and saved you.";
            h.splashTextPrefab = SplashEffect;
            h.cactusPrefab = Cactus;
            h.meteoritePrefab = Meteorite;
            h.mindShieldPrefab = Forcefield;
            h.PlayerObject = player.transform;
            h.CurseableItems = Curseable;
            h.CursedItems = Cursed;
            h.spriteRenderer = look;
            h.hitSound = AudioClip.Create("Hit");
        });
        Add<PlayerInteract>(player);
        Add<PlayerTeleport>(player);
        // Spawner is the player itself, both here and for Blades.
        Add<SpawnShields>(player, s => { s.shield = KillShield; s.Spawner = player; });
        Add<Blades>(player, b => { b.blade = Blade; b.Spawner = player; });
        Add<RulerBackshield>(player, r =>
        {
            r.backShield = BackShield;
            r.player = player;
            r.NormalSprite = Art("Ruler");
            r.crackedSprite = Art("RulerCracked");
            r.brokenSprite = Art("RulerBroken");
        });

        GameObject swordPoint = Obj("SwordPoint", player);
        // The charge bar's spawn point sits 1 unit above the player.
        GameObject barSpawn = Obj("ChargeBarSpawn", player, 0, 1);
        // SwordControl and ChargeAttack both spawn Sword from this child at the player's origin.
        // ChargeAttack starts disabled, and SwordStyle holds references to both.
        SwordControl swordControl = Add<SwordControl>(swordPoint, s => { s.prefabToSpawn = Sword; s.spawnTransform = swordPoint.transform; });
        ChargeAttack chargeAttack = Add<ChargeAttack>(swordPoint, c =>
        {
            c.sword = Sword;
            c.spawnTransform = swordPoint.transform;
            c.ChargeBar = ChargeBar;
            c.ChargeBarSpawn = barSpawn;
            c.enabled = false;
        });
        Add<SwordStyle>(swordPoint, s => { s.swordController = swordControl; s.chargeAttack = chargeAttack; });

        GameObject holder = Obj("SwordHolder", player);
        Look(holder, "HeldSword");
        // The held sword has its own Animator, separate from the player's, and that Animator is
        // handed to SwordTurner.
        Add<SwordTurner>(holder, t => t.swordAnimator = Add<Animator>(holder));

        GameObject pointer = Obj("Pointer", player);
        Look(pointer, "Pointer");
        GameObject icon = Obj("PointerIcon", pointer, 0, 1.5f);
        Look(icon, "MarkerIcon");
        // PointToMarker sits on the player root but holds the pointer child and the icon placed
        // 1.5 units along the pointer's up.
        Add<PointToMarker>(player, p => { p.pointer = pointer; p.NoRotateSprite = icon; });
        return player;
    }

    /// <summary>
    /// Heart is kept as the Image on a RectTransform object rather than as the GameObject.
    /// </summary>
    public static readonly Image Heart = UiImage("Heart", "FullHeart");
    public static readonly Image PillarIcon = MakePillarIcon();
    public static readonly GameObject Thumbnail = MakeThumbnail();
    public static readonly GameObject CurseButton = MakeCurseButton();
    public static readonly GameObject Pillar = MakePillar();

    static Image UiImage(string name, string art)
    {
        GameObject prefab = Prefab(name, ui: true);
        return Add<Image>(prefab, i => i.sprite = Art(art));
    }

    static Image MakePillarIcon()
    {
        Image icon = UiImage("PillarIcon", "PillarIcon");
        // Host.Click numbers the showing MapImageHandle icons from 1 and calls OnClick on the
        // chosen one.
        Add<MapImageHandle>(icon.gameObject);
        return icon;
    }

    static GameObject MakeThumbnail()
    {
        GameObject thumbnail = Prefab("Thumbnail", ui: true);
        GameObject image = Obj("Image", thumbnail);
        GameObject count = Obj("Count", thumbnail, 30, -20, ui: true);
        // The picture child is a plain object drawn by a SpriteRenderer. The count child is a
        // RectTransform at (30, -20) with TextMeshProUGUI.
        Add<DisplayAssign>(thumbnail, d => { d.DisplayImage = Look(image, "Blank"); d.DisplayText = Add<TextMeshProUGUI>(count); });
        return thumbnail;
    }

    static GameObject MakeCurseButton()
    {
        Image button = UiImage("CurseButton", "Blank");
        // The button targets its own Image. Host.Click picks a curse button by the name of this
        // Image's sprite, which starts as "Blank".
        Add<CurseButton>(button.gameObject, c => c.spriteToSet = button);
        return button.gameObject;
    }

    static GameObject MakePillar()
    {
        GameObject pillar = Prefab("Pillar");
        GameObject look = Obj("Sprite", pillar);
        Look(look, "Pillar");
        Add<PillarDisplay>(pillar, p =>
        {
            p.mapImagePrefab = PillarIcon;
            p.ObjSprite = look;
            p.ActivePillar = Art("Pillar");
            p.DedPillar = Art("UsedPillar");
        });
        return pillar;
    }

    /// <summary>The E prompt over an interactable, shown while the player is near.</summary>
    static GameObject Prompt(GameObject parent)
    {
        // The prompt sits 1.5 units above its parent. EAppear holds the prompt itself and an
        // Animator added to it.
        GameObject e = Obj("E", parent, 0, 1.5f);
        Look(e, "E");
        Add<EAppear>(e, a => { a.e = e; a.Eanim = Add<Animator>(e); });
        return e;
    }

    static GameObject Usable(GameObject room, string name, string tag, float x, float y, System.Action<Interactable> set = null)
    {
        GameObject thing = Obj(name, room, x, y, tag);
        Look(thing, name);
        Box(thing, 2, 2);
        GameObject prompt = Prompt(thing);
        // The extra setup runs inside Interactable's setup, after TheE is set, so callbacks can
        // reach i.gameObject and add parts to the usable object.
        Add<Interactable>(thing, i => { i.TheE = prompt; set?.Invoke(i); });
        return thing;
    }

    /// <summary>
    /// The boss room holds one preset with only the boss. Its door sits at (0, -16), 4 units above
    /// the room door at -20.
    /// </summary>
    public static readonly GameObject BossRoom = MakeRoom("BossRoom", new[] { new[] { Boss } }, room =>
        Usable(room, "BossDoor", "BossDoor", 0, -16, i =>
        {
            i.animator = Add<Animator>(i.gameObject);
            GameObject text = Obj("BossText", i.gameObject, 0, 2);
            i.TextToChange = Add<TextMeshPro>(text, t => t.text = "Three keys open this door.");
        }));
    /// <summary>
    /// TurretRoom offers two presets: two turrets, or three.
    /// </summary>
    public static readonly GameObject TurretRoom = MakeRoom("TurretRoom", new[] { new[] { Turret, Turret }, new[] { Turret, Turret, Turret } });
    public static readonly GameObject ShotgunRoom = MakeRoom("ShotgunRoom", new[] { new[] { ShotgunTurret, Turret } });
    public static readonly GameObject ShrineRoom = MakeRoom("ShrineRoom", new[] { new[] { Turret } }, room =>
        Usable(room, "HealingShrine", "HealthShrine", 0, 5));
    public static readonly GameObject ChestRoom = MakeRoom("ChestRoom", new[] { new[] { TrackingTurret } }, room =>
        Usable(room, "Chest", "Chest", 0, 5, i =>
        {
            i.keysRequired = 1;
            i.commonItems = Common.Select(Loot).ToArray();
            i.rareItems = Rare.Select(Loot).ToArray();
            i.legendaryItems = Legendary.Select(Loot).ToArray();
            // The OpenChest clip fires SpawnRandomItem at 0.5 s.
            Add<Animator>(i.gameObject).AddEvent("OpenChest", "SpawnRandomItem", 0.5f);
        }));
    public static readonly GameObject CursedRoom = MakeRoom("CursedRoom", new[] { new[] { Turret } }, room =>
        Usable(room, "CursedShrine", "Cursed shrine", 0, 5, i =>
        {
            i.CurseableItems = Curseable;
            // Curseable items go in as names, cursed ones as pickup prefabs. The item spawn sits 2
            // units below the shrine, at (0, 3) in room space.
            i.CursedItems = Cursed.Select(Loot).ToArray();
            i.itemSpawn = Obj("ItemSpawn", i.gameObject, 0, -2);
        }));
    public static readonly GameObject QueenRoom = MakeRoom("QueenRoom", new[] { new[] { Queen } });
    public static readonly GameObject TrackerRoom = MakeRoom("TrackerRoom", new[] { new[] { TrackingTurret, TrackingTurret } });
    public static readonly GameObject MixedRoom = MakeRoom("MixedRoom", new[] { new[] { Turret, TrackingTurret, ShotgunTurret } });

    /// <summary>
    /// A room of 40 by 40 units in its 50 by 50 box: its entry trigger, the "RoomTrigger" child that
    /// keeps rooms apart, the "Path" point below it where corridors start, a door, spawn points and
    /// a barrier that goes when the room is cleared.
    /// </summary>
    static GameObject MakeRoom(string name, GameObject[][] presets, System.Action<GameObject> content = null)
    {
        GameObject room = Prefab(name);
        // The root's 30 by 30 trigger sits inside the 40 by 40 RoomTrigger. A radius of 25 matches
        // the 50 by 50 box.
        Box(room, 30, 30);
        Add<RoomRadius>(room, r => r.RoomRadiusNumber = 25);
        Box(Obj("RoomTrigger", room, tag: "RoomTrigger"), 40, 40);
        // Path lies 3 units below the door at -20 and 2 units inside the radius of 25.
        Obj("Path", room, 0, -23);
        GameObject door = Obj("Door", room, 0, -20);
        Add<DoorController>(door, d =>
        {
            d.doorClosed = Obj("DoorClosed", door);
            d.doorOpened = Obj("DoorOpened", door);
            Look(d.doorClosed, "DoorClosed");
            Look(d.doorOpened, "DoorOpened");
        });
        // The barrier sits at (0, 22), 2 units beyond the RoomTrigger's half-width of 20, and is
        // listed in DisableAfterClear.
        GameObject barrier = Obj("Barrier", room, 0, 22);
        Look(barrier, "Barrier");
        Add<Room>(room, r =>
        {
            r.doors = new[] { door };
            // Each inner array becomes one EnemyPreset, so TurretRoom ends up with two presets.
            r.Presets = presets.Select(p => new EnemyPreset { enemies = p }).ToArray();
            // Three spawn points are placed in the upper half of the room.
            r.spawnPoints = new[] { Obj("SpawnPoint", room, -6, 8).transform, Obj("SpawnPoint", room, 6, 8).transform, Obj("SpawnPoint", room, 0, 12).transform };
            r.keyPrefab = Loot("Key");
            r.KeySpawnPoint = Obj("KeySpawn", room, 0, -5).transform;
            r.pillarPrefab = Pillar;
            r.DisableAfterClear = new[] { barrier };
        });
        // Content runs last, after Room is filled in, so any extras become children of the
        // finished room.
        content?.Invoke(room);
        return room;
    }
}
