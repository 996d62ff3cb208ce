/*
 * When the object named tirggerName enters, tints the sprite to opaque white and opens the linked
 * door, which ignores repeat calls.
 */
using UnityEngine;

public class TriggerController : MonoBehaviour
{
    public string tirggerName;

    public DoorController door;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name==tirggerName)
        {
            GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 1);
            door.OpenDoor();
        }
    }
}
