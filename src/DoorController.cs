/*
 * Starts with the opened look hidden and the trigger collider off. OpenDoor turns both on and
 * plays the door sound. After that, an object named triggerName entering the collider starts
 * MainController's level change.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    public string triggerName;

    public GameObject OpenItem;

    private void Start()
    {
        GetComponent<BoxCollider2D>().enabled = false;
        OpenItem.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name== triggerName)
        {
            StartCoroutine(MainController.Instance.NextScene());
        }
    }

    public void OpenDoor()
    {
        // The collider's enabled flag doubles as the opened state, so repeated calls do nothing.
        if(!GetComponent<BoxCollider2D>().enabled)
        {
            OpenItem.SetActive(true);
            GetComponent<BoxCollider2D>().enabled = true;
            AudioManger.current.PlayOpenDoor();
        }
    }
}
