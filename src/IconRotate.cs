/*
 * Starts at a random z angle below 100 degrees, then turns one degree each frame.
 */
using UnityEngine;

public class IconRotate : MonoBehaviour
{
    void Start()
    {
        transform.eulerAngles += new Vector3(0, 0, Random.Range(0, 100f));
    }

    void Update()
    {
        transform.eulerAngles += new Vector3(0, 0, 1);
    }
}
