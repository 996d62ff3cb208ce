/*
 * Runs the level sequence. Awake spawns the first level prefab and puts the player at x = -20.
 * NextScene, run as a coroutine from a door, hides the player, fades to black, swaps in the next
 * level and respawns the player. It also places and hides the player's shadow copy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MainController : MonoBehaviour
{
    public GameObject[] Levels;
    private int levelIndex;
    public SceneFadeInOut fade;

    public GameObject NowLevel;

    public GameObject player;
    public GameObject yin;
    public static MainController Instance
    {
        get;private set;
    }

    public int Value
    {
        get;
        set;
    }

    private void Awake()
    {
        Instance = this;
        levelIndex = 0;
        fade.gameObject.SetActive(true);
        NowLevel = Instantiate(Levels[levelIndex]);
        NowLevel.SetActive(true);
        player.transform.position = new Vector3(-20, player.transform.position.y, 0);
        player.SetActive(true);
    }

    public void ShowYin(bool isTrue)
    {
        // The shadow takes the player's x but a fixed y of -1.5; its isTrue decides whether its
        // horizontal input is mirrored.
        yin.transform.position = new Vector3(player.transform.position.x, -1.5f, 0);
        yin.GetComponent<PlayerMove>().isTrue = isTrue;
        yin.SetActive(true);
    }

    public void HideYin()
    {
        yin.SetActive(false);
    }

    public IEnumerator NextScene()
    {
        //关玩家
        player.SetActive(false);
        //过场动画
        fade.sceneEnding = true;
        // The wait lets the overlay darken before the old level is destroyed, so the swap happens
        // out of sight.
        yield return new WaitForSeconds(1.5f);
        //删除关卡
        Destroy(NowLevel);
        levelIndex++;
        // Past the last prefab no level is spawned and the player stays inactive; with three
        // levels this happens when levelIndex reaches 3.
        if(levelIndex>=Levels.Length)
        {
            print("最后一关");
            fade.sceneEnding = true;
            fade.text.text = "未完待续";
            yield break;
        }
        NowLevel = Instantiate(Levels[levelIndex]);
        NowLevel.SetActive(true);
        player.transform.position = new Vector3(-20, player.transform.position.y, 0);
        player.SetActive(true);
    }
}
