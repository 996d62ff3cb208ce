/*
 * Lights up when the object named triggerName touches it: swaps in the lit sprite, reveals
 * ShowItem and plays the light sound; while ShowItem is active, further contacts do nothing.
 */
using UnityEngine;

public class LitLightController : MonoBehaviour
{
    public Sprite sprite;
    public string triggerName;

    public GameObject ShowItem;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name==triggerName&&!ShowItem.activeSelf)
        {
            GetComponent<SpriteRenderer>().sprite = sprite;
            ShowItem.SetActive(true);
            //　　播放声音
            AudioManger.current.PlayLight();
        }
    }
}
