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
        Vector3 d = transform.position;
        d.x = player.position.x;
        transform.position = d;
    }
}
