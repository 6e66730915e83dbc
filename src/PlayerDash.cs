using UnityEngine;

public class PlayerDash : MonoBehaviour
{
    public float dashSpeed = 10f;
    public float dashTime = 0.2f;
    public float dashCooldown = 2f;

    public KeyCode dashKey = KeyCode.LeftShift;

    private float dashDistance;
    private bool isDashing;
    private float dashStartTime;
    private Vector2 dashDirection;
    private float lastDashTime;

    public Animator animator; // Assign the Animator component in the Inspector

    private void Update()
    {
        // Check if there is any movement input
        float horizontalInput = Input.GetAxisRaw("Horizontal");
        float verticalInput = Input.GetAxisRaw("Vertical");

        // Check if the player is moving and the dash key is pressed and not currently dashing and cooldown is complete
        if ((horizontalInput != 0 || verticalInput != 0) && Input.GetKeyDown(dashKey) && !isDashing && Time.time - lastDashTime >= dashCooldown)
        {
            StartDash();
            lastDashTime = Time.time;
        }
    }

    private void FixedUpdate()
    {
        string DashCooldownDown = "DashCooldownDown";
        int DashCooldownDownCount = ItemManager.Instance.GetItemCount(DashCooldownDown);

        string SlowdownDash = "SlowdownDash";
        int SlowdownCount = ItemManager.Instance.GetItemCount(SlowdownDash);

        // Adjust dash cooldown based on the item count
        dashCooldown = 0.5f - (0.1f * DashCooldownDownCount) + (0.1f * SlowdownCount);

        string DashUp = "DashUp";
        int DashUpCount = ItemManager.Instance.GetItemCount(DashUp);

        string Ruler = "Ruler";
        int RulerCount = ItemManager.Instance.GetItemCount(Ruler);

        // For example, the default speed 10 with 1 DashUp and 1 Ruler gives 10 + 2 - 4 = 8 units
        // per second.
        dashDistance = dashSpeed + (2 * DashUpCount) - (4 * RulerCount);

        // Dash if currently dashing
        if (isDashing)
        {
            animator.SetBool("Dashing", true);
            Dash();
        }else{animator.SetBool("Dashing", false);}

    }

    private void StartDash()
    {
        dashStartTime = Time.time;
        dashDirection = GetComponent<control>().GetMovementDirection(); // Get the movement direction from control.cs
        dashDirection.Normalize(); // Normalize the dash direction to ensure consistent speed in all directions

        string SlowdownDash = "SlowdownDash";
        int SlowdownCount = ItemManager.Instance.GetItemCount(SlowdownDash);
        
        // Each SlowdownDash slows the game by 10% during the dash, down to a tenth of normal speed
        // at 9 or more, so the scale never reaches zero.
        Time.timeScale = 1 - (0.1f * Mathf.Min(SlowdownCount, 9));
        
        isDashing = true;
    }

    private void Dash()
{
    // The dash runs for dashTime seconds of scaled time, so slow motion makes it last longer in
    // real time.
    if (Time.time - dashStartTime < dashTime)
    {
        // Scale dash distance by the fixed time step
        float scaledDashSpeed = dashDistance * Time.fixedDeltaTime;

        Vector2 dashVelocity = dashDirection * scaledDashSpeed;

        transform.Translate(dashVelocity, Space.World);
    }
    else
    {
        // Ending the dash always sets the time scale back to 1, including when slow motion came
        // from elsewhere.
        Time.timeScale = 1;
        isDashing = false;
    }
}

    public bool CheckDash(){
        return isDashing;
    }
    
    public float GetDashDistance()
    {
        return dashDistance;
    }
}
