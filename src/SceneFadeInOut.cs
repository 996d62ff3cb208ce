/*
 * Controls a full-screen RawImage overlay. It first shows each story line for five seconds, or
 * until the skip button is pressed, then fades the overlay away. Setting sceneEnding fades it to
 * black and then back to clear, which MainController uses around a level change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class SceneFadeInOut : MonoBehaviour
{

    public float fadeSpeed = 1.5f;
    public bool sceneStarting;
    public bool sceneEnding;
    private RawImage rawImage;

    public string[] Storys;
    public Text text;

    private Coroutine current;

    public GameObject JumpTextButton;
    void Awake()
    {
        rawImage = GetComponent<RawImage>();
        current=StartCoroutine(Countdown());
    }

    void Start()
    {


    }

    void Update()
    {
        if (sceneStarting)
            StartScene();
        if (sceneEnding)
            EndScene();
    }

    public void OnClickJump()
    {
        StopCoroutine(current);
        text.text = "";
        sceneStarting = true;
        JumpTextButton.SetActive(false);
    }

    private IEnumerator Countdown()
    {
        // Blocks clicks to the UI beneath while the story plays; cleared when the fade finishes.
        rawImage.raycastTarget = true;
        for (int i = 0; i < Storys.Length; i++)
        {
            text.text = Storys[i];
            yield return new WaitForSeconds(5);
        }
        text.text = "";
        sceneStarting = true;
        JumpTextButton.SetActive(false);
    }

    void FadeToClear()
    {
        // Lerp moves fadeSpeed × deltaTime of the remaining distance each frame, so it only
        // approaches the target. At 1.5 and 60 frames per second that is 2.5% per frame, and alpha
        // falls from 1 below 0.05 after about 118 frames, roughly two seconds. The thresholds
        // below end the fade.
        rawImage.color = Color.Lerp(rawImage.color, Color.clear, fadeSpeed * Time.deltaTime);
    }

    void FadeToBlack()
    {
        rawImage.color = Color.Lerp(rawImage.color, Color.black, fadeSpeed * Time.deltaTime);
    }

    void StartScene()
    {
        FadeToClear();
        if (rawImage.color.a < 0.05f)
        {
            rawImage.color = Color.clear;
            rawImage.enabled = false;
            sceneStarting = false;
            rawImage.raycastTarget = false;
        }
    }

    void EndScene()
    {
        rawImage.enabled = true;
        FadeToBlack();
        if (rawImage.color.a > 0.95f)
        {
            sceneEnding = false;
            sceneStarting = true;

        }
    }
}
