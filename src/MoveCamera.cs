/*
 * Keeps the camera at the offset from the player it had at Start.
 */
using UnityEngine;

public class MoveCamera : MonoBehaviour
{
    public Transform player;
    Vector3 pos;
    void Start()
    {
        pos = player.position - transform.position;
    }

    void Update()
    {
        transform.position = player.position - pos;
    }
}
