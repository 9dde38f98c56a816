/*
 * Loads the MainMenu scene when Return is called; Start and Update do nothing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DeckConstMenu : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Return() {

        SceneManager.LoadScene("MainMenu");

    }
}
