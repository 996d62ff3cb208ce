/*
 * Gates play by age using an 18-character ID number. The entered ID is validated and stored in
 * PlayerPrefs, and its birth year decides adulthood before scene 1 loads; on later runs a stored
 * ID skips the form. For a minor, Update quits outside the allowed days and hour.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Fangchenmi : MonoBehaviour
{
    private string birthYear;
    public GameObject fang;
    public InputField IDtext;
    public InputField Nametext;
    public GameObject ShowError;


    public static Fangchenmi instance;
    private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    bool isAdult;

    void Start()
    {
        if(instance==null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }

        isAdult = true;
        if (PlayerPrefs.HasKey("IdCard"))
        {
            // Characters 6 to 9 hold the birth year; age is only the difference in years, so a
            // difference of 18 counts as adult whatever the birth month.
            birthYear = PlayerPrefs.GetString("IdCard").Substring(6, 4);
            int age = (int.Parse(DateTime.Now.ToString("yyyy")) - int.Parse(birthYear));
            print(age);
            if (age >= 18)
            {
                isAdult = true;
            }
            else
            {
                isAdult = false;
            }
            SceneManager.LoadScene(1);
            fang.SetActive(false);
        }
    }
    private int weekDay;

    void Update()
    {
        if (isAdult)
        {

            return;
        }
        else
        {
            if (birthYear == null)
            {
                return;
            }

            // DayOfWeek numbers Sunday as 0, so 5, 6 and 0 are Friday, Saturday and Sunday; any
            // other day quits.
            weekDay = (int)System.DateTime.Now.DayOfWeek;

            if (weekDay != 5 && weekDay != 6 && weekDay != 0)
            {
                Application.Quit();
                print("不是周五周六周天关闭游戏");
                return;
            }

            // Only the hour from 20:00 to 20:59 is allowed, and the check runs every frame, so
            // play stops once that hour ends.
            if (DateTime.Now.Hour != 20)
            {
                print("不是晚上八点关闭游戏");
                Application.Quit();
                return;
            }
        }
    }


    public void OnClickForTrue()
    {
        if (CheckIDCard18(IDtext.text) && !string.IsNullOrEmpty(Nametext.text))
        {
            birthYear = IDtext.text.Substring(6, 4);
            PlayerPrefs.SetString("IdCard", IDtext.text);
            int age = (int.Parse(DateTime.Now.ToString("yyyy")) - int.Parse(birthYear));
            print(age);
            if (age >= 18)
            {
                isAdult = true;
                SceneManager.LoadScene(1);
            }
            else
            {
                isAdult = false;
                SceneManager.LoadScene(1);
            }
            fang.SetActive(false);
        }
        else
        {
            ShowError.SetActive(true);
            Invoke("HideError", 2);
        }
    }

    void HideError()
    {
        ShowError.SetActive(false);
    }

    /// <summary>验证18位身份证的有效性</summary>
    /// <param name="Id">身份证号</param>
    bool CheckIDCard18(string Id)
    {
        if (Id.Length != 18) return false;
        long n = 0;
        // The first 17 characters must be digits with no leading zero (at least 10^16), and the
        // whole ID must parse once x or X becomes 0, leaving only a digit or x as the final
        // character.
        if (long.TryParse(Id.Remove(17), out n) == false
            || n < Math.Pow(10, 16)
            || long.TryParse(Id.Replace('x', '0').Replace('X', '0'), out n) == false)
        {
            return false;//数字验证
        }
        string address = "11x22x35x44x53x12x23x36x45x54x13x31x37x46x61x14x32x41x50x62x15x33x42x51x63x21x34x43x52x64x65x71x81x82x91";
        // The first two digits must appear in the address string; the x separators keep a pair
        // from matching across two entries.
        if (address.IndexOf(Id.Remove(2)) == -1)
        {
            return false;//省份验证
        }
        // YYYYMMDD at positions 6 to 13 becomes YYYY-MM-DD, so an impossible month or day fails
        // TryParse.
        string birth = Id.Substring(6, 8).Insert(6, "-").Insert(4, "-");
        DateTime time = new DateTime();
        if (DateTime.TryParse(birth, out time) == false)
        {
            return false;//生日验证
        }
        string[] arrVarifyCode = ("1,0,x,9,8,7,6,5,4,3,2").Split(',');
        string[] Wi = ("7,9,10,5,8,4,2,1,6,3,7,9,10,5,8,4,2").Split(',');
        char[] Ai = Id.Remove(17).ToCharArray();
        int sum = 0;
        for (int i = 0; i < 17; i++)
        {
            sum += int.Parse(Wi[i]) * int.Parse(Ai[i].ToString());
        }
        int y = -1;
        // Each of the first 17 digits is multiplied by its weight, and the remainder of the sum by
        // 11 picks the expected check character; a remainder of 2 picks x, so the ID must end in x
        // or X.
        Math.DivRem(sum, 11, out y);
        if (arrVarifyCode[y] != Id.Substring(17, 1).ToLower())
        {
            return false;//校验码验证
        }
        return true;//符合GB11643-1999标准
    }
}
