/*
 * Drives a 2D character from keyboard keys and the on-screen UIInput buttons, as either the main
 * player or its upside-down shadow, chosen by isMain. Update only records jump and attack presses;
 * FixedUpdate does the ground check, sets velocity, applies jumps and feeds the Animator. The
 * shadow path flips vertical signs: it jumps downward, gets an upward push each step, and swaps
 * its jump and fall animation tests. isTrue, set by MainController, also reverses the shadow's
 * horizontal input.
 */
using UnityEngine;

public class PlayerMove : MonoBehaviour
{
    public bool isMain = true;

    [HideInInspector]
    public bool isTrue = true;
    private Rigidbody2D rb;
    private Collider2D coll;
    private Animator anim;

    public float speed;
    public float jumpForce;

    public Transform groundCheck;
    public LayerMask ground;

    public bool isGround, isJump;
    private bool jumpPressed;
    public int jumpCount;

    bool attackPressed;

    public UIInput uiInput;

    private void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        coll = GetComponent<Collider2D>();
        anim = GetComponent<Animator>();
    }

    private void Update()
    {
        // A press is kept in jumpPressed until FixedUpdate consumes it, since a key-down frame can
        // fall between physics steps.
        if (Input.GetKeyDown(KeyCode.Space) && jumpCount > 0)
        {
            jumpPressed = true;
        }
        if (Input.GetKeyDown(KeyCode.X))
        {
            anim.SetTrigger("attack");
        }

        if(uiInput.jump&&jumpCount>0)
        {
            jumpPressed = true;
        }
        if(uiInput.attack)
        {
            anim.SetTrigger("attack");
        }
    }

    void FixedUpdate()
    {
        if (isMain)
        {
            // Grounded means a collider on the ground layers lies within 0.05 units of
            // groundCheck.
            isGround = Physics2D.OverlapCircle(groundCheck.position, .05f, ground);

            GroundMovement();

            Jump();

            UpdateAnimator();
        }
        else
        {
            isGround = Physics2D.OverlapCircle(groundCheck.position, .05f, ground);

            GroundMovement2();

            Jump2();

            UpdateAnimator2();
        }
    }

    void GroundMovement()
    {
        float h = Input.GetAxisRaw("Horizontal");
        // A nonzero button value overrides the keyboard axis.
        if (uiInput.h != 0)
        {
            h = uiInput.h;
        }
        rb.velocity = new Vector2(h * speed, rb.velocity.y);

        //控制方向
        if (h != 0)
        {
            // Scale x becomes 2 or -2 with the sign of h, turning the sprite to face the movement.
            transform.localScale = new Vector3(h * 2, transform.localScale.y, transform.localScale.z);
        }

        //修正地板
        rb.velocity += new Vector2(0, -0.9f);
    }

    void GroundMovement2()
    {
        float h = Input.GetAxisRaw("Horizontal");
        if (uiInput.h != 0)
        {
            h = uiInput.h;
        }
        if (!isTrue)
        {
            h = h * -1;
        }
        rb.velocity = new Vector2(h * speed, rb.velocity.y);

        //控制方向
        if (h != 0)
        {
            transform.localScale = new Vector3(h * 2, transform.localScale.y, transform.localScale.z);
        }

        //修正地板
        rb.velocity += new Vector2(0, 0.9f);
    }

    void Jump()
    {
        // Touching ground restores two jumps. A ground jump spends one and sets isJump; the second
        // branch allows one more jump in the air, but only after a real jump, so walking off a
        // ledge leaves no air jump.
        if (isGround)
        {
            jumpCount = 2;
            isJump = false;
        }

        if (jumpPressed && isGround)
        {
            isJump = true;
            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            jumpCount--;
            jumpPressed = false;

        }
        else if (jumpPressed && jumpCount > 0 && isJump)
        {

            rb.velocity = new Vector2(rb.velocity.x, jumpForce);
            jumpCount--;
            jumpPressed = false;
        }
    }

    void Jump2()
    {
        if (isGround)
        {
            jumpCount = 2;
            isJump = false;
        }

        if (jumpPressed && isGround)
        {
            isJump = true;
            rb.velocity = new Vector2(rb.velocity.x, jumpForce * -1);
            jumpCount--;
            jumpPressed = false;

        }
        else if (jumpPressed && jumpCount > 0 && isJump)
        {

            rb.velocity = new Vector2(rb.velocity.x, jumpForce * -1);
            jumpCount--;
            jumpPressed = false;
        }
    }

    private void UpdateAnimator()
    {

        anim.SetFloat("running", Mathf.Abs(rb.velocity.x));

        // Rising sets jumping; zero or falling y velocity switches to falling, which clears again
        // on landing.
        if (isGround)
        {
            anim.SetBool("falling", false);
        }
        else if (!isGround && rb.velocity.y > 0)
        {
            anim.SetBool("jumping", true);
        }
        else if (rb.velocity.y <= 0)
        {
            anim.SetBool("jumping", false);
            anim.SetBool("falling", true);
        }
    }

    private void UpdateAnimator2()
    {

        anim.SetFloat("running", Mathf.Abs(rb.velocity.x));

        if (isGround)
        {
            anim.SetBool("falling", false);
        }
        else if (!isGround && rb.velocity.y < 0)
        {
            anim.SetBool("jumping", true);
        }
        else if (rb.velocity.y >= 0)
        {
            anim.SetBool("jumping", false);
            anim.SetBool("falling", true);
        }
    }

    public void PlayRun()
    {
        print("run111111111");
        // Only the object named Player plays footsteps, so the shadow copy stays silent.
        if (name == "Player")
        {
            AudioManger.current.PlayRunAudio();
        }
    }
}
