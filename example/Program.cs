// The start: it plays Unity's part. It builds the scenes in code from the real scripts, their fields set as the
// scene files would set them, reads steps from standard input and prints what the scripts did.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Layer numbers given to objects in Level; Mask turns one into a bit mask, so EnemyLayer 9
    /// becomes 1 &lt;&lt; 9 = 512.
    /// </summary>
    const int GroundLayer = 6, WallLayer = 7, PlayerLayer = 8, EnemyLayer = 9;

    public static void Main()
    {
        // Invariant culture makes numbers print with a dot, as in Vector2's 0.00 format. It also
        // makes Convert.ChangeType in Click read an argument like 0.5 the same on every machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Boot("PlayerPrefs.txt");
        Print();
        // The loop ends at end of input or once Engine.quit is set by Application.Quit; a step
        // that throws is reported and the next line is read.
        for (string line; !Engine.quit && (line = Console.ReadLine()) != null;)
        {
            try
            {
                if (Step(line))
                {
                    Print();
                }
            }
            catch (Exception e)
            {
                // Reflection wraps a script's exception in TargetInvocationException, so the inner
                // message is shown when there is one; frames the failed step already ran stay run.
                Console.WriteLine($"step '{line}' failed: {(e.InnerException ?? e).Message}");
            }
        }
    }

    public static void Boot(string prefsFile)
    {
        // Both level scenes use the same builder, so loading scene 2 rebuilds the scene 1 layout;
        // Engine.Boot then loads scene 0.
        Engine.Register(0, MainMenu);
        Engine.Register(1, Level);
        Engine.Register(2, Level);
        Engine.Boot(prefsFile);
    }

    // "KEYS [N]" holds the keys (names joined with +, - for none) for N frames; "call TYPE.METHOD [ARG]" does what a
    // button, toggle, dropdown or text field does, then a frame runs; "#" starts a comment.
    public static bool Step(string line)
    {
        // Text after the first # is dropped and runs of spaces collapse, so "D 20  # walk" gives
        // the words D and 20.
        var words = line.Split('#')[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return false;
        }
        if (words[0] == "call")
        {
            // "menu.Scenes 1" splits into type menu, method Scenes and argument "1"; any words
            // after the third are ignored.
            Click(words[1].Split('.')[0], words[1].Split('.')[1], words.Length > 2 ? words[2] : null);
            Engine.Frame();
            return true;
        }
        // "-" holds no key; otherwise names joined by + must match KeyCode members exactly, since
        // Enum.Parse<KeyCode> is case-sensitive, and "D+Space" holds both keys on every frame of
        // the step.
        var keys = words[0] == "-" ? new KeyCode[0] : words[0].Split('+').Select(Enum.Parse<KeyCode>).ToArray();
        // The count defaults to 1 and the step stops early once a frame quits; "Q 0" runs no frame
        // yet still returns true and prints.
        for (int n = words.Length > 1 ? int.Parse(words[1]) : 1; n > 0 && !Engine.quit; n--)
        {
            Engine.Frame(keys);
        }
        return true;
    }

    // A dropdown whose onValueChanged calls the method takes the value; anything else calls the method itself.
    static void Click(string type, string method, string arg)
    {
        // Only objects active in the hierarchy are searched, so a script on a hidden panel cannot
        // be called; the first component whose type name matches wins, and none makes First throw.
        var target = Engine.Live().SelectMany(o => o.GetComponents<Component>()).First(c => c.GetType().Name == type);
        var m = target.GetType().GetMethod(method);
        // Every parameter gets the same argument converted to its type, so "false" becomes a bool;
        // with no argument a reference parameter gets null, while a value-type one makes
        // ChangeType throw.
        var args = m.GetParameters().Select(p => Convert.ChangeType(arg, p.ParameterType)).ToArray();
        // The match compares each delegate's method with m, which finds the dropdowns MainMenu
        // wires to SettingsMenu.SetResolution and SetQuality; objects without a Dropdown give null
        // and are skipped.
        var dropdown = Engine.Live().Select(o => o.GetComponent<Dropdown>()).FirstOrDefault(d => d?.onValueChanged?.Method == m);
        if (dropdown != null)
        {
            // Setting value calls onValueChanged only when the value changes, so choosing the
            // index already shown calls nothing; the method's first parameter must be an int for
            // this cast.
            dropdown.value = (int)args[0];
        }
        else
        {
            m.Invoke(target, args);
        }
    }

    static void Print()
    {
        var r = Screen.currentResolution;
        Console.WriteLine($"frame {Engine.frame} scene {SceneManager.GetActiveScene().buildIndex} screen {r.width}x{r.height} full screen {Screen.fullScreen} quality {QualitySettings.GetQualityLevel()}");
        foreach (var o in Engine.Objects)
        {
            // Hidden objects are listed too; the position drops z and prints with two decimals,
            // and a negative x scale is shown as flipped.
            var line = $"  {o.name} {(o.activeInHierarchy ? "shown" : "hidden")} at {(Vector2)o.transform.position}{(o.transform.localScale.x < 0 ? " flipped" : "")}";
            foreach (var c in o.GetComponents<Component>())
            {
                line += c switch
                {
                    Rigidbody2D b => $" velocity {b.velocity}",
                    Health h => $" health {h.health} heal points {h.healPoints}",
                    EnemyHealth e => $" ehealth {e.ehealth}",
                    Image i => $" fill {i.fillAmount:0.00}",
                    Animator a => string.Concat(a.parameters.Select(p => $" {p.Key}={p.Value}")),
                    Dropdown d => $" value {d.value} of [{string.Join(", ", d.options)}]",
                    _ => "",
                };
            }
            Console.WriteLine(line);
        }
    }

    static void MainMenu()
    {
        var panel = new GameObject("SettingsPanel");
        // The panel starts hidden, so Click cannot reach SettingsMenu until the panel is shown.
        panel.SetActive(false);
        var resolution = Child(panel, "ResolutionDropdown", 0, 0).AddComponent<Dropdown>();
        var quality = Child(panel, "QualityDropdown", 0, -1).AddComponent<Dropdown>();
        quality.AddOptions(new List<string> { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" });
        var settings = Add<SettingsMenu>(panel, "settingsPic", panel, "resolutionDropdown", resolution, "qualityDropdown", quality);
        // Click recognises these delegates by their method, so a call to SetResolution or
        // SetQuality goes through the dropdown's value.
        resolution.onValueChanged = settings.SetResolution;
        quality.onValueChanged = settings.SetQuality;
        Add<menu>(new GameObject("Menu"), "settingsPic", panel);
    }

    // Left to right: wall, one-way platform, the player, an enemy that hurts on contact, a flying enemy, an archer,
    // a pit with the death floor, the scene changer.
    static void Level()
    {
        // Ground tops are at y 0; the first piece spans x -10 to 20 and the second 21.5 to 31.5,
        // leaving a 1.5-wide pit above the death floor.
        Box("Ground", 5, -1, 30, 2, "Ground", GroundLayer);
        Box("Ground", 26.5f, -1, 10, 2, "Ground", GroundLayer);
        Box("Wall", -11, 4, 2, 10, "Wall", WallLayer);
        // Width 0 gives no BoxCollider2D; the 3 by 0.5 composite collider makes the platform span
        // x -6.5 to -3.5 with its top at y 2.
        var platform = Box("OneWayPlatform", -5, 1.75f, 0, 0, "OneWayPlatform", GroundLayer);
        platform.AddComponent<CompositeCollider2D>().size = new Vector2(3, 0.5f);
        // The death floor spans x 19 to 23 and y -6.5 to -5.5, below the pit; the scene changer
        // spans x 27.5 to 28.5.
        Box("DeathFloor", 21, -6, 4, 1, "DeathFloor", 0);
        Box("SceneChanger", 28, 1, 1, 2, "SceneChanger", 0);
        var camera = Add<CameraMovement>(Box("Camera", 0, 1, 0, 0, "MainCamera", 0));
        camera.transform.position = new Vector3(0, 1, -10);

        // A 0.8 by 1 box centred at y 0.5 puts the player's feet on the ground top at y 0.
        var player = Box("Player", 0, 0.5f, 0.8f, 1, "Player", PlayerLayer);
        // Children keep these local offsets, so the attack point stays 0.8 and the wall check 0.45
        // to the right of the player's centre.
        var attackPos = Child(player, "attackPos", 0.8f, 0);
        var wallCheck = Child(player, "wallCheck", 0.45f, 0);
        player.AddComponent<Rigidbody2D>().gravityScale = 3;
        var anim = player.AddComponent<Animator>();
        var deathScreen = new GameObject("DeathScreen");
        Add<Health>(player, "HealthBar", new GameObject("HealthBar").AddComponent<Image>(), "staminaBar", new GameObject("StaminaBar").AddComponent<Image>(),
            "MaxHealth", 100f, "health", 100f, "getHeal", 30f, "stamina", 100f, "healPoints", 2, "deathScreen", deathScreen, "invince", 1);
        Add<PlayerControle>(player, "wallCheck", wallCheck.transform, "wallLayer", Mask(WallLayer), "groundLayer", Mask(GroundLayer), "enemyLayer", Mask(EnemyLayer),
            "playerLayer", Mask(PlayerLayer), "radius", 2f, "Speed", 6f, "JumpForce", 12f, "jumpMultipier", 1f, "fallMultiplier", 1f, "dashPower", 20f,
            "staminaCost", 40f, "doubleJumpForce", 10f);
        Add<PlayerAttack>(player, "startTimeBtwAttack", 0.2f, "startComboContTime", 0.5f, "attackPos", attackPos.transform, "enemy", Mask(EnemyLayer),
            "attackRange", 0.8f, "damage", 10f, "anim", anim);
        Add<OneWayPlatform>(player);
        Add<PlayerEventSys>(player);

        // Prefab takes the object out of Engine.Objects, so it is not printed, run each frame or
        // killed by a scene load; it serves only as a template for copies.
        var effect = Engine.Prefab(new GameObject("HitEffect"));
        Add<attackEffect>(effect, "effect", effect);
        var arrow = Engine.Prefab(Box("Arrow", 0, 0, 0.3f, 0.3f, "Untagged", 0));
        arrow.GetComponent<Collider2D>().isTrigger = true;
        arrow.AddComponent<Rigidbody2D>().gravityScale = 0;
        Add<Projectile>(arrow, "speed", 8f, "collisionTag", "Player", "damage", 10f);

        Add<CollisionDamage>(Enemy("Enemy", 4, 0.5f, effect), "colisionDamage", 20f, "colisionTag", "Player");
        var flyer = Enemy("FlyingEnemy", 9, 3, effect);
        flyer.GetComponent<Collider2D>().isTrigger = true;
        Add<FlyingEnemy>(flyer, "speed", 5f, "startDistance", 5f, "collisionTag", "Player", "damage", 10f, "attackRange", 1f, "layer", Mask(PlayerLayer),
            "startTimeBtwAttack", 2f);
        var archer = Enemy("Archer", 16, 0.5f, effect);
        var bow = archer.GetComponent<Animator>();
        // The AttackBow trigger sends the AttackBow message 0.3 s later, 15 frames at 0.02 s each.
        Engine.Event(bow, "AttackBow", "AttackBow", 0.3f);
        Add<LongDistanceEnemy>(archer, "speed", 2f, "projectile", arrow, "moveSpots", new[] { Box("MoveSpot", 14, 0.5f, 0, 0, "Untagged", 0).transform,
            Box("MoveSpot", 18, 0.5f, 0, 0, "Untagged", 0).transform }, "startTimeBtwShoot", 1.5f, "startTimeBtwGo", 0.5f, "startWaitTime", 1f,
            "shootDistance", 6f, "Anim", bow);

        var manager = new GameObject("GameManager");
        var escScreen = new GameObject("EscScreen");
        escScreen.SetActive(false);
        Add<EscScreen>(escScreen, "EscScreenPic", escScreen);
        Add<GameManager>(manager, "EscScreenPic", escScreen);
    }

    static GameObject Enemy(string name, float x, float y, GameObject effect)
    {
        var enemy = Box(name, x, y, 1, 1, "Enemy", EnemyLayer);
        // Each enemy's Death trigger sends DestroyEnemy 0.5 s later, that is 25 frames.
        Engine.Event(enemy.AddComponent<Animator>(), "Death", "DestroyEnemy", 0.5f);
        Add<EnemyHealth>(enemy, "eMaxHealth", 30f, "ehealth", 30f, "damageTakenEffect", effect);
        return enemy;
    }

    static GameObject Box(string name, float x, float y, float width, float height, string tag, int layer)
    {
        var o = new GameObject(name) { tag = tag, layer = layer };
        o.transform.position = new Vector3(x, y, 0);
        // A width of 0 gives no collider; this is used for the move spots, the camera and the
        // platform's base.
        if (width > 0)
        {
            o.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
        }
        return o;
    }

    static GameObject Child(GameObject parent, string name, float x, float y)
    {
        var o = new GameObject(name);
        o.transform.parent = parent.transform;
        o.transform.localPosition = new Vector3(x, y, 0);
        return o;
    }

    static LayerMask Mask(int layer) => 1 << layer;

    // Adds a script with its fields set as the scene file would (name, value, name, value, ...).
    static T Add<T>(GameObject obj, params object[] fields) where T : Component, new()
    {
        var c = obj.AddComponent<T>();
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Fields are found by name, private ones included. A name that matches no field gives
            // a null FieldInfo and a NullReferenceException, and the list must come in name, value
            // pairs.
            typeof(T).GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, fields[i + 1]);
        }
        return c;
    }
}
