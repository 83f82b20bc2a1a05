/*
 * Drives the pause panel's buttons: Escape or Continue hides the panel, Retry reloads the active
 * scene by build index, MainMenu loads build index 0, and Exit quits.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class EscScreen : MonoBehaviour
{
    [SerializeField] private GameObject EscScreenPic;
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Continue();
        }
    }
    public void Exit()
    {
        Application.Quit();
    }
    public void Retry()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
    }
    public void Continue()
    {
        EscScreenPic.SetActive(false);
    }
    public void MainMenu()
    {
        SceneManager.LoadScene(0);
    }
}
