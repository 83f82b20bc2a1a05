/*
 * Drives the main menu, the pause screen, the scene changer and the settings panel through the
 * same call and key steps the console start reads. It checks the scene index, visibility,
 * quitting, stored prefs and rebound keys. Each test boots with prefs in memory only, except the
 * settings test, which boots again with a temporary file so Save writes there.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Game
{
    static int Scene => SceneManager.GetActiveScene().buildIndex;

    [Fact]
    public void The_main_menu_opens_settings_reloads_plays_and_quits()
    {
        var menu = Find("Menu");
        Play("call menu.settings");
        Assert.True(Find("SettingsPanel").activeInHierarchy);
        Play("call menu.Reset");
        // Reset is expected to rebuild the scene, giving a new Menu object with the panel hidden
        // again.
        Assert.NotSame(menu, Find("Menu"));
        Assert.False(Find("SettingsPanel").activeInHierarchy);
        Play("call menu.Scenes 1");
        Assert.Equal(1, Scene);
        Play("Escape", "call EscScreen.MainMenu", "call menu.Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Escape_pauses_and_the_Esc_screen_continues_retries_goes_to_the_menu_and_exits()
    {
        Play("call menu.Scenes 1", "D 10", "Escape");
        Assert.True(Find("EscScreen").activeInHierarchy);
        // A frame with no key comes between Escape presses, since GetKeyDown needs the key to be
        // absent the frame before.
        Play("-", "Escape");
        Assert.False(Find("EscScreen").activeInHierarchy);
        Play("-", "Escape", "call EscScreen.Continue");
        Assert.False(Find("EscScreen").activeInHierarchy);
        Play("Escape", "call EscScreen.Retry");
        Assert.Equal((1, 0f), (Scene, At("Player").x));
        Play("Escape", "call EscScreen.MainMenu");
        Assert.Equal(0, Scene);
        Play("call menu.Scenes 1", "Escape", "call EscScreen.Exit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void Touching_the_scene_changer_loads_the_next_level_once_also_after_a_retry()
    {
        Play("call menu.Scenes 1", "Escape", "call EscScreen.Retry");
        // After a retry, EventBus.Dialog is expected to hold one handler, not one per load.
        Assert.Single(EventBus.Dialog.GetInvocationList());
        // At x 27.2 the player's right edge, 27.6, overlaps the scene changer, which starts at
        // 27.5.
        PutPlayerAt(27.2f, 0.5f);
        Play("-");
        Assert.Equal(2, Scene);
        Assert.Equal(0, At("Player").x);
    }

    [Fact]
    public void Settings_list_the_resolutions_apply_a_choice_store_it_and_load_it_back()
    {
        var file = Path.GetTempFileName();
        Program.Boot(file);
        Play("call menu.settings");
        var resolution = Get<Dropdown>("ResolutionDropdown");
        Assert.Equal(new[] { "1280x720 60Hz", "1600x900 60Hz", "1920x1080 60Hz" }, resolution.options);
        // With an empty prefs file the settings are expected to show resolution index 2, quality 3
        // and full screen on.
        Assert.Equal((2, 3, true), (resolution.value, QualitySettings.GetQualityLevel(), Screen.fullScreen));
        // SetResolution and SetQuality go through their dropdowns' value, and "false" is converted
        // to a bool.
        Play("call SettingsMenu.SetResolution 0", "call SettingsMenu.SetQuality 1", "call SettingsMenu.SetFullScreen false");
        Assert.Equal((1280, 1, false), (Screen.currentResolution.width, QualitySettings.GetQualityLevel(), Screen.fullScreen));
        Play("Escape", "-");
        Assert.False(Find("SettingsPanel").activeInHierarchy);
        Play("call menu.Scenes 1", "Escape", "call EscScreen.MainMenu", "call menu.settings");
        Assert.Equal((0, 1, false), (Get<Dropdown>("ResolutionDropdown").value, Get<Dropdown>("QualityDropdown").value, Screen.fullScreen));
        Play("call SettingsMenu.SaveSettings");
        Assert.Contains("ResolutionPreference=0", File.ReadAllLines(file));
        File.Delete(file);
    }

    [Fact]
    public void A_key_chosen_in_settings_takes_over_its_action()
    {
        // The lowercase l is expected to bind L; the player then walks with L and jumps with
        // UpArrow.
        Play("call menu.settings", "call SettingsMenu.Heal R", "call SettingsMenu.D l", "call SettingsMenu.Space UpArrow", "call menu.Scenes 1");
        Get<Health>("Player").TakeDamage(30);
        Play("E", "-");
        Assert.Equal(70, Get<Health>("Player").health);
        Play("R", "-");
        Assert.Equal(100, Get<Health>("Player").health);
        Play("L 5", "UpArrow");
        Assert.True(At("Player").x > 0.3f);
        Assert.True(Get<Rigidbody2D>("Player").velocity.y > 10);
    }

    [Fact]
    public void A_name_that_is_no_key_leaves_the_key_as_it_was()
    {
        // No argument, a digit and a two-letter name are each expected to leave E as the heal key.
        Play("call menu.settings", "call SettingsMenu.Heal", "call SettingsMenu.Heal 3", "call SettingsMenu.Heal Rr", "call menu.Scenes 1");
        Get<Health>("Player").TakeDamage(30);
        Play("E", "-");
        Assert.Equal(100, Get<Health>("Player").health);
    }
}
