/*
 * Runs the player's platforming: running, buffered and coyote-time jumps with shaped gravity, a
 * double jump, wall slide and wall jump, and a dash paid for with stamina. Update reads the
 * rebindable keys through SettingsMenu.Key and handles timers, jumps and stamina, while
 * FixedUpdate applies run speed. Both stop during a dash, and FixedUpdate also yields to a wall
 * jump. Start takes stamina and the stamina bar from the Health component on the same object, and
 * Health reads isDashing back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerControle : MonoBehaviour
{
    #region Variables
    private Image staminaBar;

    [SerializeField] private Animator anim;
    [SerializeField] private Transform GroundCheck;     

    [SerializeField] private Transform wallCheck;
    [SerializeField] private LayerMask wallLayer;

    [SerializeField] private LayerMask groundLayer;
    [SerializeField] private LayerMask enemyLayer;
    [SerializeField] private LayerMask playerLayer;
    [SerializeField] private float radius;

    public float Speed;             //скорость перса
    public float JumpForce;             //сила прыжка перса
    public float jumpMultipier;  
    public float fallMultiplier;
    public float dashPower;             //сила рывка перса
    private float fullStamina;
    public float staminaCost;
    public float doubleJumpForce;

    private float jumpTime = 0.4f;  
    private float dashTime = 0.2f;
    private float wallJumpTime = 0.15f;
    private float wallJumpDuration = 0.15f;

    private float coyoteTime = 0.1f;
    private float jumpBufferTime = 0.15f;

    private float wallSlideSpeed = 1f;
    private Vector2 wallJumpPower = new Vector2(8f, 14f);

    private SpriteRenderer _SpriteRenderer;     //отражение объекта, спрайт какой
    private Rigidbody2D _rigidBody;             //бревно на которое воздействует сила
    

    Vector2 vecGravity;     //вектор для ускорения падения

    private float move;         //с какой скоростью будет двигаться перс
    private bool isFacingRight = true;
    public bool isDashing;      //двигается ли в рывке перс
    private bool canDash = true;       //сброс на земле для след рывка
    private float stamina;

    private bool isJumping;
    private float jumpCounter;

    private float coyoteTimeCounter;
    private float jumpBufferCounter;
    private bool doubleJump;

    private bool isWallSlide;
    private bool isWallJump;
    private float wallJumpDirection;
    private float wallJumpCounter;

    private Transform enemy;
    private BoxCollider2D _boxCollider2D;
    #endregion
   

    private void Start()
    {
        _boxCollider2D = GetComponent<BoxCollider2D>();
        fullStamina = GetComponent<Health>().stamina;
        stamina = fullStamina;
        staminaBar = GetComponent<Health>().staminaBar;
        // Holds the upward magnitude of gravity, which is positive under the usual downward
        // gravity. It is added to boost a rise and subtracted to speed a fall.
        vecGravity = new Vector2(0, -Physics2D.gravity.y);
        _rigidBody = GetComponent<Rigidbody2D>();
        anim = GetComponent<Animator>();
        _SpriteRenderer = GetComponent<SpriteRenderer>();
    }
    public void Update()
    {
        // Yields -1, 0 or 1; holding both keys cancels to 0.
        move = (Input.GetKey(SettingsMenu.Key("D", KeyCode.D)) ? 1f : 0f) - (Input.GetKey(SettingsMenu.Key("A", KeyCode.A)) ? 1f : 0f);      //видит горизантальное направление по клавише (влево вправо)

        if (isDashing)
        {
            return;
        }
        if (IsWall()|| OnGround())      //если на земле то рывок сброшен на доступ
        {
            canDash = true;
        }
        #region CountersInput
        // Refilled on every grounded frame and drained in the air, so a jump is still accepted up
        // to coyoteTime (0.1 s) after walking off a ledge.
        if(OnGround())
        {
            coyoteTimeCounter = coyoteTime;
        }
        else
        { 
            coyoteTimeCounter -= Time.deltaTime;
        }
        anim.SetBool("IsRunning", false);
        #endregion


        #region JumpInput
        // A dash needs strictly more stamina than staminaCost, and on frames without a dash
        // stamina refills at 3 per second. For example, with fullStamina 10 and cost 3, stamina
        // drops from 10 to 7 (bar 0.7) and is full again after one second.
        if (Input.GetKeyDown(SettingsMenu.Key("Desh", KeyCode.LeftShift)) && canDash)
        {
            if (stamina > staminaCost)
            {
                StartCoroutine(Dash());
                stamina -= staminaCost;
                staminaBar.fillAmount = stamina / fullStamina;
            }
        }
        else
        {
            if (stamina < fullStamina)
            {
                stamina += Time.deltaTime * 3;          //множитель востановления
                staminaBar.fillAmount = stamina / fullStamina;
            }
        }
        // A press is remembered for jumpBufferTime (0.15 s), so pressing just before landing still
        // jumps.
        if (Input.GetKeyDown(SettingsMenu.Key("Space", KeyCode.Space)))
        {
            jumpBufferCounter = jumpBufferTime;
        }
        else
        {
            jumpBufferCounter -= Time.deltaTime;
        }
        if (jumpBufferCounter > 0 && coyoteTimeCounter > 0)
        {
            _rigidBody.velocity = new Vector2(_rigidBody.velocity.x, JumpForce);
            isJumping = true;
            jumpCounter = 0;

            // Clearing both counters stops the same press from jumping again on the next frame. A
            // zero coyote counter also fails DoubleJump's below-zero check, so one press cannot
            // trigger both jumps.
            coyoteTimeCounter = 0;
            jumpBufferCounter = 0;
        }
        DoubleJump();
        // While rising, a full jumpMultipier push is added for the first half of jumpTime, then it
        // tapers linearly to zero. For example, jumpTime 0.4 and jumpCounter 0.3 give t = 0.75 and
        // a quarter of the push.
        if (_rigidBody.velocity.y > 0 && isJumping)
        {
            jumpCounter += Time.deltaTime;
            if (jumpCounter > jumpTime) isJumping = false;

            float t = jumpCounter / jumpTime;
            float currentJumpM = jumpMultipier;

            if (t > 0.5f)
            {
                currentJumpM = jumpMultipier * (1 - t);
            }

            _rigidBody.velocity += vecGravity * currentJumpM * Time.deltaTime;
        }
        if (_rigidBody.velocity.y < 0)
        {
            _rigidBody.velocity -= vecGravity * fallMultiplier * Time.deltaTime;
        }
        // Releasing the key ends the boost and keeps 60% of the upward speed, so taps give shorter
        // hops.
        if (Input.GetKeyUp(SettingsMenu.Key("Space", KeyCode.Space)))
        {
            isJumping = false;
            jumpCounter = 0;
            if (_rigidBody.velocity.y > 0)
            {
                _rigidBody.velocity = new Vector2(_rigidBody.velocity.x, _rigidBody.velocity.y * 0.6f);
            }
        }
        WallSlide();
        WallJump();
        if (!isWallJump)
        {
            Flip();
        }

        #endregion

    }
    private void FixedUpdate()
    {
        if (isDashing)
        {
            return;
        }
        if (!isWallJump)
        {
            // Horizontal velocity is set outright on each physics step, and the vertical part from
            // jumps and gravity is kept.
            _rigidBody.velocity = new Vector2(move * Speed, _rigidBody.velocity.y);
        }
    }
    private void Flip()
    {
        // Flips by negating scale x; dash and wall jump both read their direction from that sign.
        if (isFacingRight && move < 0f || !isFacingRight && move > 0f)
        {
            Vector3 localScale = transform.localScale;
            isFacingRight = !isFacingRight;
            localScale.x *= -1f;
            transform.localScale = localScale;
        }
    }

    #region Checks
    public bool OnGround()
    {
        // Casts the collider's own box 0.1 units downward against groundLayer, and any hit counts
        // as grounded.
        return Physics2D.BoxCast(_boxCollider2D.bounds.center, _boxCollider2D.bounds.size, 0f, Vector2.down, 0.1f, groundLayer);
    }

    public bool IsWall()
    {
        return Physics2D.OverlapCapsule(wallCheck.position, new Vector2(0.1f, 0.3f), CapsuleDirection2D.Vertical, 0.0f, wallLayer);

    }
    #endregion

    #region WallOperations
    private void WallSlide()
    {
        // Sliding needs wall contact, being airborne and pressing a direction. Fall speed is
        // capped at wallSlideSpeed, while upward speed is left alone.
        if (IsWall() && !OnGround() && move != 0f)
        {
            isWallSlide = true;
            _rigidBody.velocity = new Vector2(_rigidBody.velocity.x, Mathf.Clamp(_rigidBody.velocity.y, -wallSlideSpeed, float.MaxValue));
        }
        else
        {
            isWallSlide = false;
        }
    }
    private void WallJump()
    {
        // While sliding, the jump direction is set away from the wall and the counter is refilled.
        // After leaving the wall the counter drains, giving wallJumpTime (0.15 s) of grace; any
        // pending StopWallJump is cancelled.
        if (isWallSlide)
        {
            isWallJump = false;
            wallJumpDirection = -transform.localScale.x;
            wallJumpCounter = wallJumpTime;

            CancelInvoke(nameof(StopWallJump));
        }
        else
        {
            wallJumpCounter -= Time.deltaTime;
        }
        if (Input.GetKeyDown(SettingsMenu.Key("Space", KeyCode.Space)) && wallJumpCounter > 0f)
        {
            isWallJump = true;
            // Launches at (direction × 8, 14), turns the sprite to match, and hands horizontal
            // control back after wallJumpDuration through StopWallJump.
            _rigidBody.velocity = new Vector2(wallJumpDirection * wallJumpPower.x, wallJumpPower.y);
            wallJumpCounter = 0f;

            if (transform.localScale.x != wallJumpDirection)
            {
                isFacingRight = !isFacingRight;
                Vector3 localScale = transform.localScale;
                localScale.x *= -1f;
                transform.localScale = localScale;
            }

            Invoke(nameof(StopWallJump), wallJumpDuration);
        }
    }
    private void StopWallJump()
    {
        isWallJump = false;
    }

    #endregion
    #region Operations
    public IEnumerator Dash()
    {
        // Enemy colliders near the player get the player layer excluded for the dash so the player
        // passes through them. The same list is reset afterwards.
        Collider2D[] enemies = Physics2D.OverlapCircleAll(transform.position, radius, enemyLayer);
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<Collider2D>().excludeLayers = playerLayer;
        }
        anim.SetBool("IsRunning", true);
        canDash = false;
        isDashing = true;
        // Gravity is off and vertical speed is zero for dashTime (0.2 s), giving a flat dash along
        // the sign of scale x.
        float originalGravity = _rigidBody.gravityScale;
        _rigidBody.gravityScale = 0f;
        _rigidBody.velocity = new Vector2(transform.localScale.x * dashPower, 0f);        //скорость рывка
        
        yield return new WaitForSeconds(dashTime);

        _rigidBody.gravityScale = originalGravity;
        
        isDashing = false;
        for (int i = 0; i < enemies.Length; i++)
        {
            enemies[i].GetComponent<Collider2D>().excludeLayers = 0;
        }
    }

    public void DoubleJump()
    {
        if (OnGround() || IsWall())
        {
            doubleJump = true;
        }
        // The air jump fires only when off both ground and wall, after the wall-jump and coyote
        // grace periods have both expired.
        if (Input.GetKeyDown(SettingsMenu.Key("Space", KeyCode.Space)) && doubleJump && !OnGround() && !IsWall() && wallJumpCounter <= 0f && coyoteTimeCounter < 0f)
        {
            _rigidBody.velocity = new Vector2(_rigidBody.velocity.x, doubleJumpForce);
            doubleJump = false;
        }
    }
    #endregion
}
