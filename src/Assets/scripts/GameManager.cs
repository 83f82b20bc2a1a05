/*
 * Shows the pause panel on Escape and, while enabled, listens on EventBus.Dialog to load the scene
 * at build index 2.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    [SerializeField] private GameObject EscScreenPic;
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            EscScreenPic.SetActive(true);
        }
    }
    private void OnEnable()
    {
        EventBus.Dialog += ChangeScene;
    }
    private void OnDisable()
    {
        // Unsubscribing keeps a disabled or destroyed manager from being called by the event.
        EventBus.Dialog -= ChangeScene;
    }

    private void ChangeScene()
    {
        SceneManager.LoadScene(2);
    }
}
