/*
 * Drives the main menu: on start it restores the saved screen mode into its dropdown, creates the
 * deck files if missing, and after a loading delay shows the main panel. DisplayMenu is the shared
 * state: buttons set it, and FixedUpdate eases the four panels or the loading icon toward what
 * that value selects. Scene changes and quitting first set it to -1 so the icon grows, then act
 * one second later. The two dropdowns set quality and screen mode, and the mode is saved to
 * PlayerPrefs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.IO;

public class MainMenu : MonoBehaviour
{

    //Menu
    public int DisplayMenu;
    public Vector3 PositionCacher;
    public Vector3 PositionDisplay;
    public Transform MainMenuUI;
    public Transform PlayUI;
    public Transform ResearchGameUI;
    public Transform SettingsUI;
    public Transform ChargementIcone;
    /// <summary>
    /// Set only when AllDecks.txt had to be created, so start writes the default deck line just
    /// that once.
    /// </summary>
    private bool creationOfFile;
    public Dropdown PresetSettings;
    public Dropdown DisplaySettings;

    void Start()
    {

        // Reads the mode saved by ChangeScreen; with no saved key GetInt returns 0, the windowed
        // entry.
        DisplaySettings.value = PlayerPrefs.GetInt("Screen");

        // Relative paths, so the files sit in the process working directory; Dispose releases the
        // handle that Create leaves open.
        if (!File.Exists("DeckNum0.txt"))
        {
            File.Create("DeckNum0.txt").Dispose();

        }

        if (!File.Exists("AllDecks.txt"))
        {

            File.Create("AllDecks.txt").Dispose();
            creationOfFile = true;

        }

        // All four panels share these two points: the main panel's start position and a point 1620
        // units left of it.
        PositionDisplay = MainMenuUI.position;
        PositionCacher = new Vector3(MainMenuUI.position.x - 1620, MainMenuUI.position.y, MainMenuUI.position.z);

        StartCoroutine(start());

    }

    public IEnumerator start() {
        
        // Two seconds with the icon as is, then -2 shrinks it; one more second and 0 slides the
        // main panel in.
        yield return new WaitForSeconds(2);

        DisplayMenu = -2;

        if (creationOfFile)
        {
            // Writes the single default entry as a name and a number, separated by a comma, and
            // ends its line so that a deck created later is appended on a line of its own.
            File.WriteAllText("AllDecks.txt", "Deck 0," + "0" + System.Environment.NewLine);

        }

        yield return new WaitForSeconds(1);

        DisplayMenu = 0;

    }

    void FixedUpdate()
    {

        if (DisplayMenu == 0)
        {

            // The factor is 10*deltaTime+0.01: with a 0.02 s fixed step each call covers 21% of
            // the remaining gap, so panels ease into place.
            MainMenuUI.position = Vector3.Lerp(MainMenuUI.position, PositionDisplay, (10 * Time.deltaTime) + 0.01f);
            PlayUI.position = Vector3.Lerp(PlayUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            ResearchGameUI.position = Vector3.Lerp(ResearchGameUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            SettingsUI.position = Vector3.Lerp(SettingsUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);

        }

        if (DisplayMenu == 1)
        {

            MainMenuUI.position = Vector3.Lerp(MainMenuUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            PlayUI.position = Vector3.Lerp(PlayUI.position, PositionDisplay, (10 * Time.deltaTime) + 0.01f);
            ResearchGameUI.position = Vector3.Lerp(ResearchGameUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            SettingsUI.position = Vector3.Lerp(SettingsUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);

        }

        if (DisplayMenu == 2)
        {

            MainMenuUI.position = Vector3.Lerp(MainMenuUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            PlayUI.position = Vector3.Lerp(PlayUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            ResearchGameUI.position = Vector3.Lerp(ResearchGameUI.position, PositionDisplay, (10 * Time.deltaTime) + 0.01f);
            SettingsUI.position = Vector3.Lerp(SettingsUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);

        }

        if (DisplayMenu == 3)
        {

            MainMenuUI.position = Vector3.Lerp(MainMenuUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            PlayUI.position = Vector3.Lerp(PlayUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            ResearchGameUI.position = Vector3.Lerp(ResearchGameUI.position, PositionCacher, (10 * Time.deltaTime) + 0.01f);
            SettingsUI.position = Vector3.Lerp(SettingsUI.position, PositionDisplay, (10 * Time.deltaTime) + 0.01f);

        }

        if (DisplayMenu == -1)
        {

            // With a 0.02 s step the factor is 0.14, so the icon closes 14% of its gap toward
            // scale 30 each step.
            ChargementIcone.localScale = Vector3.Lerp(ChargementIcone.localScale, new Vector3(30, 30, 1), (2 * Time.deltaTime) + 0.1f);

        }

        if (DisplayMenu == -2)
        {

            ChargementIcone.localScale = Vector3.Lerp(ChargementIcone.localScale, new Vector3(0, 0, 1), (2 * Time.deltaTime) + 0.1f);

        }

    }

    public void Play() {

        DisplayMenu = 1;

    }

    public void ResearchGame() {

        DisplayMenu = 2;

    }

    public void LocalTrigger() {

        StartCoroutine(Local());
        // StartCoroutine returns at the first yield, so this runs at once and the icon grows
        // during the one-second wait.
        DisplayMenu = -1;

    }

    public IEnumerator Local() {
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("Local");
    }

    public void CoopVsIaTrigger()
    {

        StartCoroutine(CoopVsIa());
        DisplayMenu = -1;

    }

    public IEnumerator CoopVsIa()
    {
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("Coop vs IA");
    }

    public void ReturnToPlay() {

        DisplayMenu = 1;

    }

    public void DeckConstructorTrigger() {

        StartCoroutine(DeckConstructor());
        DisplayMenu = -1;

    }

    public IEnumerator DeckConstructor()
    {
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("DeckConst");
    }

    public void Settings()
    {

        DisplayMenu = 3;

    }

    public void ChangePresetQuality() {

        // The dropdown index is used directly as the quality level index.
        QualitySettings.SetQualityLevel(PresetSettings.value);

    }

    public void ChangeScreen() {

        // Index 0 is windowed, 1 exclusive fullscreen, any other index fullscreen window, all at
        // the current resolution.
        if (DisplaySettings.value == 0)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.Windowed);
        }
        else if (DisplaySettings.value == 1)
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.ExclusiveFullScreen);
        }
        else
        {
            Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height, FullScreenMode.FullScreenWindow);
        }

        // Saved straight away so the next Start can show this choice.
        PlayerPrefs.SetInt("Screen", DisplaySettings.value);

        PlayerPrefs.Save();

    }

    public void ReturnToMainMenu()
    {

        DisplayMenu = 0;

    }

    public void ExitTrigger() {

        StartCoroutine(Exit());

    }

    public IEnumerator Exit()
    {
        // Prefs are written before the icon grows and the app quits.
        PlayerPrefs.Save();
        DisplayMenu = -1;
        yield return new WaitForSeconds(1);

        Application.Quit();
    }

}
