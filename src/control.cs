/*
 * Reads the raw movement axes each frame, drives the Walking animation and the sprite's facing,
 * and sets the Rigidbody2D's velocity from a speed rebuilt from item counts. Diagonal input is
 * scaled by moveLimiter, and speed never drops below 1. The static instance keeps the first
 * control, and any later one destroys its own GameObject in Start. GetMovementDirection returns
 * the smoothed axes, not the raw ones.
 */
using UnityEngine;

public class control : MonoBehaviour
{
    public float runSpeed = 10f;
    private Rigidbody2D body;
    private float horizontal;
    private float vertical;
    private float moveLimiter = 0.8f;
    public Animator animator;
    /// <summary>
    /// This keeps the last nonzero horizontal input, so the facing holds while the player stands
    /// still or moves only up or down.
    /// </summary>
    private float lastMovedDirection;
    public static control instance;
    public SpriteRenderer spriteRenderer;

    void Start()
    {
        body = GetComponent<Rigidbody2D>();
        if (instance == null)
        {
         instance = this;
        }
        else 
        {
         Destroy(this.gameObject);
        }
    }

    private void Update()
    {
        horizontal = Input.GetAxisRaw("Horizontal");
        vertical = Input.GetAxisRaw("Vertical");

        if (horizontal != 0 || vertical != 0)
        {
            animator.SetBool("Walking", true);
        }
        else
        {
            animator.SetBool("Walking", false);
        }

       
        if (horizontal != 0)
        {
            lastMovedDirection = horizontal;
        }

        
        // Before any horizontal input the value is 0, so the sprite faces right.
        if (lastMovedDirection < 0)
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            spriteRenderer.flipX = false;
        }

    if (horizontal != 0 && vertical != 0) // Check for diagonal movement
    {
        // limit movement speed diagonally, so you move at 80% speed
        horizontal *= moveLimiter;
        // Raw input (1, 1) becomes (0.8, 0.8), which has a length of about 1.13 instead of 1.41.
        vertical *= moveLimiter;
    }

        string itemName = "SpeedUp"; 
        int itemCount = ItemManager.Instance.GetItemCount(itemName);
    
    string itemName2 = "CursedHP"; 
        int itemCount2 = ItemManager.Instance.GetItemCount(itemName2);

        string NukeJuiceItem = "NukeJuice";
        int NukeJuiceCount = ItemManager.Instance.GetItemCount(NukeJuiceItem);
        string CorruptAmethistItem = "Corrupt Amethist";
        int CorruptAmethistCount = ItemManager.Instance.GetItemCount(CorruptAmethistItem);
        string AmethistSlimeItem = "Amethist Slime";
        int AmethistSlimeCount = ItemManager.Instance.GetItemCount(AmethistSlimeItem);

    // With 2 SpeedUp and 1 CursedHP, speed is 10 + 1.4 - 1 = 10.4. NukeJuice adds speed here while
    // it lowers sword damage in ChargeAttack.
    runSpeed = 10f + itemCount * 0.7f + NukeJuiceCount * 2f - itemCount2 * 1f - CorruptAmethistCount * 1f + AmethistSlimeCount * 2f; // increase the player run speed based on number of collected items

    // The floor stops a pile of penalty items from halting or reversing the player.
    if (runSpeed < 1f)
    {
        runSpeed = 1f;
    }

        // Setting velocity directly each frame replaces whatever physics forces did since the last
        // frame.
        body.velocity = new Vector2(horizontal * runSpeed, vertical * runSpeed);
    }

    public Vector2 GetMovementDirection()
{
    // GetAxis is smoothed by the input settings, unlike the GetAxisRaw values Update uses, so this
    // can be nonzero just after a key is released.
    float horizontal = Input.GetAxis("Horizontal");
    float vertical = Input.GetAxis("Vertical");

    
    return new Vector2(horizontal, vertical);
}

     
}
