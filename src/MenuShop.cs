/*
 * Runs the shop scene: the camera turns between three yaw angles picked by placementCamera, Left
 * and Right step that value and hide the button at each end, and the loading icon shrinks after
 * start and grows before going back to MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MenuShop : MonoBehaviour
{
    public Transform Cam;
    public GameObject BTLeft;
    public GameObject BTRight;

    [Space(10)]
    public int placementCamera = 2;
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


        // Eases the angles by deltaTime+0.1 of the gap each fixed step.
        Cam.eulerAngles = Vector3.Lerp(Cam.eulerAngles, (placementCamera == 1) ? new Vector3(0, 0, 0) : (placementCamera == 2) ? new Vector3(0, 90, 0) : new Vector3(0, 180, 0) , Time.deltaTime + 0.1f);
      
        if (DisplayMenu == -1)
        {

            ChargementIcone.localScale = Vector3.Lerp(ChargementIcone.localScale, new Vector3(30, 30, 1), (2 * Time.deltaTime) + 0.1f);

        }

        if (DisplayMenu == -2)
        {

            ChargementIcone.localScale = Vector3.Lerp(ChargementIcone.localScale, new Vector3(0, 0, 1), (2 * Time.deltaTime) + 0.1f);

        }

    }

    public void BackToMenuTrigger()
    {
        StartCoroutine(BackToMenu());
        DisplayMenu = -1;
    }

    public IEnumerator BackToMenu()
    {
        yield return new WaitForSeconds(1);

        SceneManager.LoadScene("MainMenu");
    }

    public void Left()
    {

        // From 2 going left reaches 1, the end, so Left hides; from 3 it reaches 2, so Right is
        // shown again.
        if (placementCamera == 2)
        {
            BTLeft.SetActive(false);
        }
        else
        {
            BTRight.SetActive(true);
        }
        placementCamera --;
    }
    public void Right()
    {
        if (placementCamera == 2)
        {
            BTRight.SetActive(false);
        }
        else
        {
            BTLeft.SetActive(true);
        }
        placementCamera ++;
    }

}
