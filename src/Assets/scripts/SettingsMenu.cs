/*
 * Backs the settings screen: it fills the resolution dropdown from the screen's supported modes,
 * restores quality, resolution and fullscreen choices from PlayerPrefs, writes each change back
 * under a fixed key, and stores rebindable action keys as KeyCode integers. Start must run before
 * SetResolution, since that indexes the array Start fills. Key is static so other components, such
 * as the one-way platform logic, can read a binding without a menu instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsMenu : MonoBehaviour
{
    [SerializeField] private GameObject settingsPic;
    [SerializeField] private string letter;         //буква нашей клавиши
    public Dropdown resolutionDropdown;
    public Dropdown qualityDropdown;

    /// <summary>
    /// Filled in Start from Screen.resolutions; dropdown option i matches element i.
    /// </summary>
    Resolution[] resolutions;

    private void Start()
    {
        resolutionDropdown.ClearOptions();      //удаляет все разрешения
        List<string> options = new List<string>();  //объявление нового листа

        resolutions = Screen.resolutions;

        int currentResolutionIndex = 0;
        for(int i = 0; i < resolutions.Length; i++)
        {
            string option = resolutions[i].width + "x" + resolutions[i].height + " " + resolutions[i].refreshRateRatio + "Hz";
            options.Add(option);

            // The loop does not stop at a match, so when the current size appears at several
            // refresh rates the later entry in the array is chosen.
            if(resolutions[i].width == Screen.currentResolution.width)
            {
                if(resolutions[i].height == Screen.currentResolution.height)    //поиск подходящего разешения  
                {
                    currentResolutionIndex = i;
                }
            }
        }
        resolutionDropdown.AddOptions(options);
        resolutionDropdown.RefreshShownValue();
        LoadSettings(currentResolutionIndex);
    }
    public void SetFullScreen(bool isFullScreen)    //для кнопки фулл скрин
    {
        Screen.fullScreen = isFullScreen;
        // Stored as 1 for fullscreen and 0 for windowed.
        PlayerPrefs.SetInt("FullScreenPreference", System.Convert.ToInt32(Screen.fullScreen));
    }
    public void SetResolution(int resolutionIndex)    //устанвока своего разешения
    {
        Resolution resolution = resolutions[resolutionIndex];
        Screen.SetResolution(resolution.width, resolution.height, Screen.fullScreen);
        // The saved value is the dropdown's current selection, which LoadSettings restores as an
        // index.
        PlayerPrefs.SetInt("ResolutionPreference", resolutionDropdown.value);
    }
    public void SetQuality(int qualityIndex)             //установка своего качества (графики)
    {
        QualitySettings.SetQualityLevel(qualityIndex);
        PlayerPrefs.SetInt("QualitySettingsPreference", qualityDropdown.value);
    }
    public void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            settingsPic.SetActive(false);
        }
    }
    public void SaveSettings()
    {
        // Only flushes to disk; the setters have already written their keys.
        PlayerPrefs.Save();
    }
    public void LoadSettings(int currentResolutionIndex)
    {
        if (PlayerPrefs.HasKey("QualitySettingsPreference"))
        {
            qualityDropdown.value = PlayerPrefs.GetInt("QualitySettingsPreference");
        }
        else
        {
            // Without saved values, quality defaults to index 3, resolution to the current screen
            // size and fullscreen to on.
            qualityDropdown.value = 3;
        }

        if (PlayerPrefs.HasKey("ResolutionPreference"))
        {
            resolutionDropdown.value = PlayerPrefs.GetInt("ResolutionPreference");
        }
        else
        {
            resolutionDropdown.value = currentResolutionIndex;
        }

        if (PlayerPrefs.HasKey("FullScreenPreference"))
        {
            Screen.fullScreen = System.Convert.ToBoolean(PlayerPrefs.GetInt("FullScreenPreference"));
        }
        else
        {
            Screen.fullScreen = true;
        }

    }
    /// <summary>
    /// Each of these handlers binds the action of the same name to the key named by the given text.
    /// </summary>
    public void A(string letter)
    {
        SetKey("A", letter);
    }
    public void D(string letter)
    {
        SetKey("D", letter);
    }
    public void Down(string letter)
    {
        SetKey("Down", letter);
    }
    public void Space(string letter)
    {
        SetKey("Space", letter);
    }
    public void Attack(string letter)
    {
        SetKey("Attack", letter);
    }
    public void Desh(string letter)
    {
        SetKey("Desh", letter);
    }
    public void Heal(string letter)
    {
        SetKey("Heal", letter);
    }
    public void F(string letter)
    {
        SetKey("F", letter);
    }
    private void SetKey(string action, string letter)      //клавиша действия по её имени, не клавиша - без изменений
    {
        // Every KeyCode name is compared case-insensitively with the text, so "space" maps to
        // KeyCode.Space; text naming no key leaves the binding unchanged.
        foreach (KeyCode key in System.Enum.GetValues(typeof(KeyCode)))
        {
            if (string.Equals(key.ToString(), letter, System.StringComparison.OrdinalIgnoreCase))
            {
                PlayerPrefs.SetInt(action, (int)key);
            }
        }
    }
    public static KeyCode Key(string action, KeyCode defaultKey)      //выбранная клавиша действия или по умолчанию
    {
        return PlayerPrefs.HasKey(action) ? (KeyCode)PlayerPrefs.GetInt(action) : defaultKey;
    }
}
