/*
 * Plays fights in the first level and checks health, bars, heals, combos and enemy behaviour
 * through public fields and Animator parameters. Each test starts in scene 1, loaded by the
 * constructor's menu call after the base constructor boots; at 0.02 s a frame, 50 frames make a
 * second.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightingTests : Game
{
    public FightingTests() => Play("call menu.Scenes 1");

    static Health Player => Get<Health>("Player");

    [Fact]
    public void Q_or_the_mouse_hits_an_enemy_in_range_and_quick_hits_run_a_combo()
    {
        // The attack point is at x 0.8 and the enemy's box starts at 3.5, so Q from the start hits
        // nothing.
        Play("Q", "- 40");
        Assert.Equal(30, Get<EnemyHealth>("Enemy").ehealth);
        // Two Q presses 0.04 s apart are expected to take only one 10-point hit.
        Play("D 20", "Q", "-", "Q", "- 9");
        Assert.Equal(20, Get<EnemyHealth>("Enemy").ehealth);
        var combo = Enumerable.Range(0, 3).Select(_ =>
        {
            // 11 frames put 0.22 s between clicks, and combo is expected to count 2, then 3, then
            // wrap to 1.
            Play("Mouse0", "- 11");
            return Get<Animator>("Player").parameters["combo"];
        }).ToArray();
        Assert.Equal(new object[] { 2, 3, 1 }, combo);
        Assert.Equal(5, Get<Animator>("Player").parameters["AtackUUU"]);
    }

    [Fact]
    public void Hits_show_an_effect_and_the_death_clip_removes_the_enemy()
    {
        Play("D 20", "Q");
        Assert.NotNull(Find("HitEffect(Clone)"));
        Play("- 6");
        Assert.Null(Find("HitEffect(Clone)"));
        Play("- 5", "Q", "- 12", "Q");
        Assert.Equal(1, Get<Animator>("Enemy").parameters["Death"]);
        // The third 10-point hit leaves 0 of the enemy's 30 and sets Death; DestroyEnemy is due 25
        // frames later, so the enemy is still there after 20 frames and gone after 26.
        Play("- 20");
        Assert.NotNull(Find("Enemy"));
        Play("- 6");
        Assert.Null(Find("Enemy"));
    }

    [Fact]
    public void Damage_takes_health_and_the_bar_then_the_player_is_invulnerable_for_a_while()
    {
        Player.TakeDamage(30);
        Assert.Equal(0.7f, Get<Image>("HealthBar").fillAmount, 0.001f);
        Player.TakeDamage(30);
        Assert.Equal(70, Player.health);
        Play("- 50");
        Player.TakeDamage(70);
        Play("-");
        Assert.Null(Find("Player"));
        Assert.True(Find("DeathScreen").activeInHierarchy);
    }

    [Fact]
    public void The_death_floor_removes_the_player_and_shows_the_death_screen()
    {
        Play("-");
        Assert.False(Find("DeathScreen").activeInHierarchy);
        PutPlayerAt(21, 0.5f);
        Play("- 40");
        Assert.Null(Find("Player"));
        Assert.True(Find("DeathScreen").activeInHierarchy);
    }

    [Fact]
    public void E_spends_a_heal_point_and_never_heals_above_MaxHealth()
    {
        Player.TakeDamage(20);
        Play("E", "-");
        // Health 80 plus getHeal 30 is expected to stop at 100, spending one of the two heal
        // points.
        Assert.Equal((100f, 1), (Player.health, Player.healPoints));
    }

    [Fact]
    public void The_last_heal_point_stops_at_MaxHealth_and_none_left_heals_nothing()
    {
        (Player.health, Player.healPoints) = (90, 1);
        Play("E", "-");
        Assert.Equal((100f, 0), (Player.health, Player.healPoints));
        Player.health = 50;
        Play("E", "-");
        Assert.Equal(50, Player.health);
    }

    [Fact]
    public void Touching_an_enemy_hurts_the_player()
    {
        // 30 frames of walking reach the enemy at x 4, whose colisionDamage of 20 leaves 80.
        Play("D 30");
        Assert.Equal(80, Player.health);
    }

    [Fact]
    public void The_flying_enemy_hits_the_player_near_then_draws_back_and_comes_again()
    {
        // The player at (6.4, 0.5) is about 3.6 from the flyer at (9, 3), inside its startDistance
        // of 5.
        PutPlayerAt(6.4f, 0.5f);
        Play("- 40");
        Assert.Equal(90, Player.health);
        Play("- 40");
        Assert.True(Vector2.Distance(At("FlyingEnemy"), At("Player")) > 1.5f);
        Assert.True(Vector2.Distance(At("FlyingEnemy"), new Vector2(9, 3)) <= 0.5f);
        Play("- 200");
        Assert.Equal(80, Player.health);
    }

    [Fact]
    public void The_archer_walks_between_its_spots_and_shoots_at_the_player_in_range()
    {
        Play("- 100");
        Assert.NotEqual(16, At("Archer").x);
        Assert.Null(Find("Arrow(Clone)"));
        // At x 14 the player is 2 from the archer, inside shootDistance 6; the arrow is expected
        // to fly left at its speed of 8.
        PutPlayerAt(14, 0.5f);
        Play("- 17");
        Assert.Equal(1, Get<Animator>("Archer").parameters["AttackBow"]);
        Assert.Equal(-8, Get<Rigidbody2D>("Arrow(Clone)").velocity.x, 0.01f);
        Assert.True(Find("Archer").transform.localScale.x > 0);
    }

    [Fact]
    public void An_arrow_hurts_the_player_it_reaches_and_goes_after_two_seconds_when_it_misses()
    {
        PutPlayerAt(14, 0.5f);
        Play("- 46");
        Assert.Equal(90, Player.health);
        Assert.Null(Find("Arrow(Clone)"));
        Play("- 46");
        PutPlayerAt(-8, 0.5f);
        Play("- 60");
        Assert.NotNull(Find("Arrow(Clone)"));
        Play("- 50");
        Assert.Null(Find("Arrow(Clone)"));
        Assert.Equal(90, Player.health);
    }
}
