/*
 * Lets the player drop through platforms tagged OneWayPlatform: collisions record the platform
 * being touched, and pressing the bound Down key (S by default) or the down arrow briefly turns
 * off collision with it.
 */
using System.Collections;
using UnityEngine;

public class OneWayPlatform : MonoBehaviour
{
    private GameObject currentPlatform;
    private BoxCollider2D playerCollider;

    void Start()
    {
        playerCollider = GetComponent<BoxCollider2D>();
    }

    void Update()
    {
        if(Input.GetKeyDown(SettingsMenu.Key("Down", KeyCode.S)) || Input.GetKeyDown(KeyCode.DownArrow))
        {
            // Without a recorded platform there is nothing to pass through, and DisableCollision
            // reads components from currentPlatform.
            if(currentPlatform != null)
            {
                StartCoroutine(DisableCollision());
            }
        }
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("OneWayPlatform"))
        {
            currentPlatform = collision.gameObject;
        }
    }
    private void OnCollisionExit2D(Collision2D collision)
    {
        if(collision.gameObject.CompareTag("OneWayPlatform"))
        {
            currentPlatform = null;
        }
    }
    private IEnumerator DisableCollision()
    {
        CompositeCollider2D platformCollider = currentPlatform.GetComponent<CompositeCollider2D>();
        // Collision between the player's box collider and the platform's composite collider is
        // ignored for 0.25 seconds, then restored.
        Physics2D.IgnoreCollision(playerCollider, platformCollider);
        yield return new WaitForSeconds(0.25f);
        Physics2D.IgnoreCollision(platformCollider, playerCollider, false);
    }
}
