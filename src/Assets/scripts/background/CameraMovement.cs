/*
 * Sets the camera's x to the player's every frame and leaves its own y and z unchanged, so the
 * camera scrolls only horizontally.
 */
using UnityEngine;

public class CameraMovement : MonoBehaviour
{
    private Transform player;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 position = transform.position;
        position.x = player.position.x;
        transform.position = position;
    }
}
