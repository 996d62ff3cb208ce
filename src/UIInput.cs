/*
 * Turns the four on-screen buttons into a horizontal axis and one-frame press signals that
 * PlayerMove reads.
 */
using UnityEngine;

public class UIInput : MonoBehaviour
{

    public ButtonInfo leftBtn;
    public ButtonInfo rightBtn;
    public ButtonInfo attackBtn;
    public ButtonInfo jumpBtn;

    [HideInInspector]
    public float h = 0;
    public bool jump = false;
    private bool lastJump = false;
    public bool attack = false;
    private bool lastAttack = false;

    /// <summary>
    /// h is right minus left, so it is -1, 0 or 1, and holding both gives 0.
    /// </summary>
    void Update()
    {
        //-1,1,0
        h = -this.leftBtn.value + this.rightBtn.value;

        //获得按下时的瞬发信号
        //跳跃按键的瞬发信号
        bool _jumpDown = jumpBtn.IsPress;
        // jump is true only on the frame the button goes from released to pressed; holding it
        // keeps jump false, so one touch gives one jump. Attack works the same way.
        if ((lastJump != _jumpDown) && _jumpDown == true)
        {
            jump = true;
        }
        else
        {
            jump = false;
        }
        lastJump = _jumpDown;

        //攻击按键的瞬发信号
        bool _attackDown = attackBtn.IsPress;
        if (lastAttack != _attackDown && _attackDown == true)
        {
            attack = true;
        }
        else
        {
            attack = false;
        }
        lastAttack = _attackDown;
    }
}
