/*
 * Drives the player: horizontal moves in FixedUpdate, and grounding, jumps, coyote time and
 * footstep sounds in Update, all through the Animator bools. xAxis picks whether Move's X input
 * moves along world X or Z, and other scripts flip it. Other scripts also turn playerInputs off
 * and on while the player is hit or a menu is open. Dies disables input, plays the death animation
 * and shows the death canvas after two seconds.
 */
using System.Collections;
using UnityEngine;

public class CharacterMovement : MonoBehaviour
{
    private AudioManagerScript audioManager;
    public float speed = 5;
    public float runSpeed = 7;
    private bool isGrounded = true;
    public bool xAxis = true;
    public float idleTime = 0.1f;
    /// <summary>
    /// How long after leaving ground a normal jump is still allowed; refilled while grounded.
    /// </summary>
    private float coyoteTime = 0.3f;
    public float groundCheckDistance = 0.5f;
    public PlayerInputs playerInputs;
    private Rigidbody rb;
    public bool canDoubleJump;
    private bool isDead;
    private Animator animator;
    public GameObject deathCanvas;
    public float idleTimer;
    private float coyoteTimeCounter;
    public LayerMask groundLayer;
    public Transform groundCheck;
    /// <summary>
    /// Set to 0.28 when sprinting and 0.3 when running; the 0.5 here is overwritten before first
    /// use.
    /// </summary>
    private float runningSoundInterval = 0.5f;
    private float runningSoundTimer;
    
    private void Awake()
    {
        playerInputs = new PlayerInputs();
        // Needs a GameObject tagged "Audio" with AudioManagerScript, as it is looked up in Awake.
        audioManager = GameObject.FindGameObjectWithTag("Audio").GetComponent<AudioManagerScript>();
    }
    private void OnEnable()
    {
        playerInputs.Enable();
    }

    private void OnDisable()
    {
        playerInputs.Disable();
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        // Turns the player 90 degrees about Y at start.
        transform.localRotation = Quaternion.Euler(0f, 90f, 0f);
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (isGrounded)
        {
            // Footsteps play at once when running starts, as the timer was zeroed, then every 0.3
            // s, or 0.28 s when sprinting.
            if (animator.GetBool("isRunning") || animator.GetBool("isSprinting"))
            {
                runningSoundTimer -= Time.deltaTime;

                if (runningSoundTimer <= 0)
                {
                    audioManager.PlaySFX(audioManager.running);

                    if (animator.GetBool("isSprinting"))
                    {
                        runningSoundInterval = 0.28f;
                    }
                    else
                    {
                        runningSoundInterval = 0.3f;
                    }

                    runningSoundTimer = runningSoundInterval;
                }
            }
            else
            {
                runningSoundTimer = 0f;
            }
        }

        // Vertical speed is read before the ground check, for the rising or falling animation
        // below.
        float verticalSpeed = rb.velocity.y;

        CheckIfGrounded();

        if (!isGrounded)
        {
            if (verticalSpeed > 0f)
            {
                animator.SetBool("isJumping", true);
                animator.SetBool("isFalling", false);
            }
            else if (verticalSpeed < 0f)
            {
                animator.SetBool("isJumping", false);
                animator.SetBool("isFalling", true);
            }

            // Ticks the coyote window down only in the air; CheckIfGrounded refills it on any
            // ground hit.
            if (coyoteTimeCounter > 0)
            {
                coyoteTimeCounter -= Time.deltaTime;
            }
          
        }
        else if (isGrounded)
        {
            // Landing refills the double jump, so it is false only after a double jump in the air.
            canDoubleJump = true;
            coyoteTimeCounter = coyoteTime;
            animator.SetBool("isJumping", false);
            animator.SetBool("isFalling", false);
        }

        if (playerInputs.PlayerActions.Jump.triggered)
        {
            // A ground jump is allowed up to coyoteTime (0.3 s) after walking off a ledge; zeroing
            // the counter stops a second ground jump, so the next press uses the double jump.
            if (isGrounded || coyoteTimeCounter > 0)
            {
                audioManager.PlaySFX(audioManager.jump);
                isGrounded = false;
                coyoteTimeCounter = 0;
                // Setting velocity outright gives the same jump height whatever the fall speed;
                // horizontal movement comes from MovePosition, so zero X and Z here do not stop
                // running.
                rb.velocity = new Vector3(0, 6, 0);
            }
            else if (canDoubleJump)
            {
                audioManager.PlaySFX(audioManager.jump);
                canDoubleJump = false;
                rb.velocity = new Vector3(0, 5, 0);
            }
        }
    }

    public void Dies()
    {
        // Called each frame by HealthManager while health is 0; the flag makes the later calls do
        // nothing.
        if (isDead)
        {
            return;
        }

        playerInputs.Disable();
        isDead = true;
        animator.SetBool("hasDied", true);
        StartCoroutine(DeathCanvasAfterDeath());
    }

    private IEnumerator DeathCanvasAfterDeath()
    {
        // WaitForSeconds uses scaled time, so the canvas waits while Time.timeScale is 0.
        yield return new WaitForSeconds(2f);
        deathCanvas.SetActive(true);
    }

    void FixedUpdate()
    {
        float move = playerInputs.PlayerActions.Move.ReadValue<Vector2>().x;

        // Turns analog stick input into -1, 0 or 1, so any push past the dead zone moves at full
        // speed.
        move = IntMovement(move);

        float currentSpeed = playerInputs.PlayerActions.Run.IsPressed() ? runSpeed : speed;
         
        Vector3 moveDirection = Vector3.zero;

        if (move != 0)
        {
            Vector3 direction = xAxis ? new Vector3(move, 0f, 0f) : new Vector3(0f, 0f, move);
            // Example: speed 5 with a 0.02 s fixed step moves 0.1 units per step; holding Run uses
            // 7 for 0.14.
            moveDirection = direction * currentSpeed * Time.fixedDeltaTime;
            // Faces the player along the direction of travel on the active axis.
            transform.rotation = Quaternion.LookRotation(direction);
            idleTimer = 0;   
            animator.SetBool("isRunning", true);
            
            if (playerInputs.PlayerActions.Run.IsPressed())
            {
                animator.SetBool("isSprinting", true);
            }
            else
            {
                animator.SetBool("isSprinting", false);
            }
        }
        else
        {
            idleTimer += Time.fixedDeltaTime;
            // Running animation stops only after idleTime (0.1 s) without input, so brief zero
            // readings while turning do not flicker it; the timer is then held at idleTime.
            if(idleTime <= idleTimer)
            {
                animator.SetBool("isRunning", false);
                animator.SetBool("isSprinting", false);
                idleTimer = idleTime;
            }
        }

        // MovePosition moves the body by position, so horizontal speed is never kept in the
        // Rigidbody velocity.
        rb.MovePosition(rb.position + moveDirection);
    }

    private float IntMovement(float inputX)
    {
        // Dead zone: -0.3 < x < 0.3 gives 0, 0.5 gives 1, -0.8 gives -1.
        if (inputX > -0.3f && inputX < 0.3f)
        {
            return 0;
        }
        else if (inputX >= 0.3f)
        {
            return 1;
        }
        else if (inputX <= -0.3f)
        {
            return -1;
        }
        return 0;
    }

    private void CheckIfGrounded()
    {
        // The ray starts 0.1 above groundCheck, so with groundCheckDistance 0.5 it finds
        // groundLayer up to 0.4 below it.
        Vector3 rayStart = groundCheck.position + new Vector3(0, 0.1f, 0);
        RaycastHit hit;

        if (Physics.Raycast(rayStart, Vector3.down, out hit, groundCheckDistance, groundLayer))
        {
            isGrounded = true;
            coyoteTimeCounter = coyoteTime;
        }
        else
        {
            isGrounded = false;
        }
    }
}
