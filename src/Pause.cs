/*
 * Handles the in-game pause: Escape toggles the pause menu, Back hides it, and the menu and quit
 * actions grow the loading icon for one second before loading MainMenu or quitting. After start
 * the icon shrinks following a two-second wait, as in the other menus.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Pause : MonoBehaviour
{
    public GameObject MenuPause;
    [Space(10)]
    public int DisplayMenu;
    public Transform ChargementIcone;
    public void Start()
    {
        StartCoroutine(start());
    }
    public IEnumerator start()
    {

        yield return new WaitForSeconds(2);

        DisplayMenu = -2;

        yield return new WaitForSeconds(1);

        DisplayMenu = 0;

    }

    public void FixedUpdate()
    {

        if (DisplayMenu == -1)
        {

            ChargementIcone.localScale = Vector3.Lerp(ChargementIcone.localScale, new Vector3(30, 30, 1), (2 * Time.deltaTime) + 0.1f);

        }

        if (DisplayMenu == -2)
        {

            ChargementIcone.localScale = Vector3.Lerp(ChargementIcone.localScale, new Vector3(0, 0, 1), (2 * Time.deltaTime) + 0.1f);

        }

    }
    public void Update()
    {
        // Read in Update because GetKeyDown is true only for the frame the key goes down, which
        // FixedUpdate could miss.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            MenuPause.gameObject.SetActive(!MenuPause.gameObject.activeSelf);
        }
    }
    public void Back()
    {
        MenuPause.gameObject.SetActive(false);
    }

    public void BackMenuTrigger()
    {

        StartCoroutine(BackMenu());

    }

    public IEnumerator BackMenu()
    {
        DisplayMenu = -1;
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("MainMenu");
    }

    public void QuitGameTrigger()
    {

        StartCoroutine(QuitGame());

    }

    public IEnumerator QuitGame()
    {
        DisplayMenu = -1;
        yield return new WaitForSeconds(1);

        Application.Quit();
    }

}
