/*
 * xUnit tests that drive the player with scripted input and check its movement, stamina, health
 * and camera behaviour. xUnit builds a fresh instance for each test, so the constructor's Play
 * call runs before every test. Each test passes input strings to Play, then reads positions
 * through At and components through Get or Find.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : Game
{
    public PlayerTests() => Play("call menu.Scenes 1");

    static Vector2 Velocity => Get<Rigidbody2D>("Player").velocity;

    // Holds Space for the given frames, then lets go until the player lands; returns the highest point.
    static float Jump(int held)
    {
        float top = 0;
        // The loop runs at least held+5 frames and then continues while the player is above 0.51,
        // which is just over the 0.5 ground height, so it returns after landing. The 120-frame cap
        // ends the loop if the player never lands. For example, Jump(2) presses Space on frames 0
        // and 1.
        for (int i = 0; i < 120 && (i < held + 5 || At("Player").y > 0.51f); i++)
        {
            Play(i < held ? "Space" : "-");
            top = Math.Max(top, At("Player").y);
        }
        return top;
    }

    [Fact]
    public void A_and_D_run_at_speed_and_turn_the_player()
    {
        Play("D 11");
        Assert.Equal(1.2f, At("Player").x, 0.01f);
        Assert.Equal(1, Find("Player").transform.localScale.x);
        Play("A 2");
        Assert.Equal(-6, Velocity.x);
        Assert.Equal(-1, Find("Player").transform.localScale.x);
    }

    [Fact]
    public void Space_jumps_higher_when_held_and_the_player_lands()
    {
        // Jump returns only after landing, so the tapped jump also starts from the ground.
        float held = Jump(30), tapped = Jump(2);
        Assert.True(tapped > 1.5f);
        Assert.True(held > tapped + 0.5f);
        Assert.Equal(0.5f, At("Player").y, 0.01f);
    }

    [Fact]
    public void Space_pressed_in_the_air_after_the_double_jump_is_kept_until_landing()
    {
        Play("Space", "- 15", "Space", "- 5");
        // Waits for the fall after the double jump to bring the player below 1.2, so the next
        // Space is pressed in the air.
        while (At("Player").y > 1.2f)
        {
            Play("-");
        }
        Play("Space");
        Assert.True(Velocity.y < 0);
        Play("- 5");
        Assert.True(Velocity.y > 0);
    }

    [Fact]
    public void A_second_Space_in_the_air_jumps_once_more()
    {
        Play("Space", "- 15", "Space");
        Assert.Equal(10, Velocity.y);
        Play("- 5", "Space");
        Assert.True(Velocity.y < 10);
    }

    [Fact]
    public void Against_a_wall_the_player_slides_and_jumps_off()
    {
        Play("A 80", "A+Space 10", "A 20");
        Assert.Equal(-1, Velocity.y);
        Play("A+Space");
        Assert.Equal(new Vector2(8, 14), Velocity);
        Assert.Equal(1, Find("Player").transform.localScale.x);
    }

    [Fact]
    public void LeftShift_dashes_through_an_enemy_for_stamina_and_takes_no_damage()
    {
        Play("D 20", "LeftShift");
        Assert.Equal(20, Velocity.x);
        Assert.Equal(0.6f, Get<Image>("StaminaBar").fillAmount, 0.01f);
        Play("-");
        // The damage lands during the dash, and the test expects health to stay at 100.
        Get<Health>("Player").TakeDamage(10);
        Assert.Equal(100, Get<Health>("Player").health);
        Play("- 9");
        Assert.True(At("Player").x > At("Enemy").x);
        // The test expects the final LeftShift to produce no dash, leaving the horizontal velocity
        // at 0.
        Play("- 10", "LeftShift", "- 20", "LeftShift");
        Assert.Equal(0, Velocity.x);
    }

    [Fact]
    public void S_drops_through_the_one_way_platform_which_is_solid_again_after()
    {
        Play("A 15", "A+Space 25", "- 20");
        Assert.Equal(2.5f, At("Player").y, 0.01f);
        Play("S", "- 30");
        Assert.Equal(0.5f, At("Player").y, 0.01f);
        // Once the player is back on the ground, a long jump must stay below 1.1, because the
        // platform above is solid again.
        Assert.True(Jump(25) < 1.1f);
    }

    [Fact]
    public void The_camera_follows_the_player_across()
    {
        Play("D 20");
        Assert.Equal(At("Player").x, At("Camera").x);
        Assert.Equal(1, At("Camera").y);
        Assert.Equal(-10, At("Camera").z);
    }
}
