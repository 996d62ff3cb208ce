/*
 * When the object named triggerName enters this trigger, MainController shows the shadow with this
 * light's isTrue flag; leaving hides it.
 */
using UnityEngine;

public class LightController : MonoBehaviour
{
    public string triggerName;

    public bool isTrue=false;//true是阳光照射的

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.name==triggerName)
        {
            //显示影子
            MainController.Instance.ShowYin(isTrue);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.name==triggerName)
        {
            //隐藏影子
            MainController.Instance.HideYin();
        }
    }
}
