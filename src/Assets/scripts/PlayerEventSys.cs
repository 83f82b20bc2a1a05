/*
 * Raises EventBus.Dialog, if anything subscribes, when colliding with an object tagged
 * SceneChanger.
 */
using UnityEngine;

public class PlayerEventSys : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("SceneChanger"))
        {
            EventBus.Dialog?.Invoke();
        }
    }
}
