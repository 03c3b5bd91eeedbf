/*
 * Drives a 2D platformer character each frame. It reads keyboard, joystick and on-screen button
 * input, turns it into a velocity with gravity and smoothing, and hands the per-frame displacement
 * to the attached Controller2D. The collision flags that Controller2D reports feed back into
 * grounding, jump resets and animation. Attacks, crouching, damage knockback, freeze and death are
 * kept as state flags, many of them static so other scripts can read or set them. Coroutines time
 * the invulnerability blink, the knockback delay and the death sequence, while score and life are
 * loaded on wake and saved on level exit and on death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Controller2D))]
public class PlayerController : MonoBehaviour {
	float maxJumpHeight;
	float minJumpHeight;
	float timeToJumpApex;
	float moveSpeed;
    /// <summary>
    /// Static state is shared with other scripts and outlives scene reloads, which is why Awake
    /// clears it again.
    /// </summary>
    public static float minJumpVelocity;
    /// <summary>
    /// A value of 1 means one jump is used and an air jump is still allowed; 0 means grounded, or
    /// that the air jump is already spent.
    /// </summary>
    public static int jumpCount = 0;
    public static float maxJumpVelocity = 0;

	Vector2 input;
    public static Vector3 velocity;
    /// <summary>
    /// These are SmoothDamp smoothing times, so horizontal speed changes much more slowly in the
    /// air than on the ground.
    /// </summary>
    float accelerationTimeAirborne = .2f;
    float accelerationTimeGrounded = .01f;
    float velocityXSmoothing;

    float gravity;

    Controller2D controller;
    SpriteRenderer spriteRenderer;
    Animator anim;

    public Joystick joystick;
    public GameObject fixedController;
    FixedController fController;

    public static bool hitting;
    public static bool crouch;
    public static bool freeze;
    bool crouchHitting;
    public static bool increaseSpeed;
    public static bool damaged;
    /// <summary>
    /// Stays false from a hit until DoBlinks finishes, giving roughly one second of
    /// invulnerability.
    /// </summary>
    bool canBeDamaged;
    public static bool isDead;
    bool deadPlayed;
    /// <summary>
    /// damageJump stays false for 0.05 s after knockback starts, so the knockback velocity is
    /// reapplied every frame in that window; damageJumped makes sure only one DamageJump coroutine
    /// starts per hit.
    /// </summary>
    bool damageJump; 
    bool damageJumped;

    public static int hearts;

    /// <summary>
    /// Counts deaths: DeathSettings adds one, and Death compares the saved value with 3.
    /// </summary>
    [HideInInspector]public int life;
    [HideInInspector]public int score;

    public AudioClip damagedClip;
    public AudioClip deathClip;
    public AudioClip potClip;
    AudioSource source;

	void Awake()
    {
        // Static values persist across scene reloads, so the shared flags must be cleared before a
        // reloaded level runs.
        hitting = false;
        crouch = false;
        freeze = false;
        increaseSpeed = false;
        crouchHitting = false;
        canBeDamaged = true;
        isDead = false;
        deadPlayed = false;
        damageJump = false;
        damageJumped = false;
        isDead = false;

        anim = GetComponent<Animator>();
        source = GetComponent<AudioSource>();

        spriteRenderer = GetComponent<SpriteRenderer>();
        hearts = 5;

        // Throws if fixedController is not assigned in the inspector, because movement and crouch
        // read this component every frame.
        fController = fixedController.GetComponent<FixedController>();
		controller = GetComponent<Controller2D> ();
        maxJumpHeight = 2.2f;
        minJumpHeight = 1.75f;
		
        timeToJumpApex = .5f;
		
        moveSpeed = 2.5f;

        score = ScoreData.LoadScore();
        life = LifeData.LoadLife();
    }

    void Start()
    {
        // Worked example: gravity is -(2 × 2.2) / 0.5² = -17.6, so maxJumpVelocity = 17.6 × 0.5 =
        // 8.8.
        gravity = -(2 * maxJumpHeight) / Mathf.Pow(timeToJumpApex, 2);
        maxJumpVelocity = Mathf.Abs(gravity) * timeToJumpApex;
        // From v² = 2gh this gives √(2 × 17.6 × 1.75) ≈ 7.85, the velocity cap used for a short
        // jump.
        minJumpVelocity = Mathf.Sqrt(2 * Mathf.Abs(gravity) * minJumpHeight);
    }

	void Update() {
        GameObject.Find("ScoreText").GetComponent<Text>().text = score.ToString() + " pts.";

        #region Input
        //Saves input from input axis if not hitting
        if (!hitting && !crouch && !damaged && !freeze)
            input = new Vector2(Input.GetAxisRaw("Horizontal"), Input.GetAxisRaw("Vertical"));

        //if hitting zeroes x input if on ground
        else if (hitting || crouch)
        {
            // Horizontal input is cleared only on the ground, so an attack or crouch started
            // mid-air keeps the horizontal input from before.
            if (controller.collisions.below)
                input.x = 0;
        }
        //if taking damage zeroes x input
        else if (damaged || freeze)
        {
            // This branch is reached only when the character is neither hitting nor crouching,
            // because the previous branch takes those cases.
            input.x = 0;
            jumpCount = 0;
        }

        if(crouch)
        {
            // Height drops from 1.38 to about 0.86 and the centre moves down, so the bottom edge
            // stays near -0.69 (−0.26 − 0.43) and the feet do not lift off the ground.
            GetComponent<BoxCollider2D>().offset = new Vector2(0f, -0.2597507f);
            GetComponent<BoxCollider2D>().size = new Vector2(0.5629606f, 0.8604985f);
        }
        else
        {
            GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0f);
            GetComponent<BoxCollider2D>().size = new Vector2(0.5629606f, 1.38f);
        }
        #endregion

        #region Jumping
        // Touching a floor or ceiling zeroes vertical speed so gravity does not build up, and it
        // re-arms the first jump.
        if(controller.collisions.above || controller.collisions.below)
        {
            velocity.y = 0;
            jumpCount = 0;
        }

        if (!isDead)
        {
            //jump id== 0 checks for jump input
            if (jumpCount == 0)
            {
                if (Input.GetKeyDown(KeyCode.Space) || JumpButton.scaleJump)
                {
                    // The first jump requires ground contact, so walking off a ledge leaves
                    // jumpCount at 0 and gives no air jump.
                    if (controller.collisions.below && !crouch && !hitting)
                    {
                        jumpCount = 1;
                        velocity.y = maxJumpVelocity;
                    }
                }
            }
            //jump id == 1 checks for a second jump input, if space is pressed another jump will occur but velocity will be reduced
            else if (jumpCount == 1)
            {
                if (Input.GetKeyDown(KeyCode.Space) || JumpButton.doubleJump)
                {
                    // The air jump gives 8.8 / 1.35 ≈ 6.52; setting jumpCount back to 0 blocks a
                    // third jump until the character lands again, since the first branch requires
                    // ground.
                    velocity.y = maxJumpVelocity / 1.35f;
                    jumpCount = 0;
                }
            }
        }
        //if space is released velocity is reduced (low jump)
        if (Input.GetKeyUp(KeyCode.Space) || (!JumpButton.scaleJump && !JumpButton.doubleJump && (!Input.GetKey(KeyCode.Space) || damaged)))
        {
            // The condition holds on every frame where no jump button and no space key is held, or
            // whenever damaged, so a tapped jump is cut from 8.8 to about 7.85.
            if (velocity.y > minJumpVelocity)
                velocity.y = minJumpVelocity;

            //if in air knocks the character back if just hit
            if (damaged)
            {
                velocity.x = 0;

                // Knockback pushes away from the facing direction. When facing left (scale -1)
                // this gives x = 8.8 / 1.25 = 7.04 and y = 8.8 / 2 = 4.4.
                if (!damageJump)
                {
                    //scale sign decides what direction will the character be hit to
                    if (transform.localScale.x == -1)
                        velocity.x = maxJumpVelocity / 1.25f;
                    else 
                        velocity.x = -maxJumpVelocity / 1.25f;

                    velocity.y = maxJumpVelocity / 2;

                    if(!damageJumped)
                    {
                        StartCoroutine("DamageJump");
                        damageJumped = true;
                    }
                }
            }
        }
        #endregion

        //checks for move input
        if (!hitting && !crouch && !damaged && !freeze && !isDead)
        {
            // Input within ±0.2 on the stick counts as neutral, and right is checked first, so it
            // wins if both sides report input.
            if (joystick.Horizontal >= 0.2f || fController.rightFloat == 1)
            {
                input.x = 1;
                transform.localScale = new Vector3(1, 1, 1);
                // The smoothing below runs again with the same velocityXSmoothing reference, so x
                // velocity goes through SmoothDamp twice on these frames.
                velocity.x = Mathf.SmoothDamp(velocity.x, input.x * moveSpeed, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);
            }
            else if (joystick.Horizontal <= -0.2f || fController.leftFloat == 1)
            {
                input.x = -1;
                transform.localScale = new Vector3(-1, 1, 1);
                velocity.x = Mathf.SmoothDamp(velocity.x, input.x * moveSpeed, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);
            }
        }


        #region Move Velocity
        //applies smooth move to velocity
        float targetVelocityX = input.x * moveSpeed;
        float targetVelocityY = input.y * moveSpeed;

        //smooths movement to target velocity
        velocity.x = Mathf.SmoothDamp(velocity.x, targetVelocityX, ref velocityXSmoothing, (controller.collisions.below) ? accelerationTimeGrounded : accelerationTimeAirborne);

        // While frozen, neither gravity nor Move runs, so the character holds its position and
        // keeps its stored velocity.
        if(!freeze)
        {
            velocity.y += gravity * Time.deltaTime;

            controller.Move(velocity * Time.deltaTime);
        }

        #endregion

        #region Misc
        // After death, hit and crouch input stop being processed, but damage, animation and death
        // handling still run.
        if (!isDead)
        {
            HitSettings();
            CrouchSettings();
        }
        
        DamageSettings();
        AnimationSettings();
        DeathSettings();

        //increases move speed if walking on slope
        if (increaseSpeed && moveSpeed < 10)
        {
            // Speed rises by 2.5 per second, so it goes from 2.5 to 10 in about three seconds and
            // may pass 10 by one frame's step.
            moveSpeed += 2.5f * Time.deltaTime;
        }
        #endregion

    }

    void DeathSettings()
    {
        if(hearts <= 0)
        {
            isDead = true;
            // deadPlayed ensures that life is incremented and saved, and the Death coroutine is
            // started, only once per death.
            if (deadPlayed == false)
            {
                life += 1;
                LifeData.SaveLife(this);
                hitting = false;
                crouchHitting = false;
                StartCoroutine("Death");
                deadPlayed = true;
            }
        }
    }

    /// <summary>
    /// An attack lasts from a HitButton press until the animator shows the attack's last sprite;
    /// hitbox child 0 is switched from the flag value left by the previous frame.
    /// </summary>
    void HitSettings()
    {
        //enables hitbox
        transform.GetChild(0).GetComponent<BoxCollider2D>().enabled = hitting;

        //checks for input
        if (!hitting && !crouch && !damaged && !freeze)
        {
            if (HitButton.hitting)
            {
                hitting = true;
                HitButton.hitting = false;
            }
        }
        //checks for exit state
        else if (hitting)
        {
            // Ending on a sprite name ties this code to the animation asset names; a renamed frame
            // would leave hitting stuck on.
            if (spriteRenderer.sprite.name == "StandHit_6" || freeze)
            {
                hitting = false;
                HitButton.hitting = false;
            }
        }
    }

    void CrouchSettings()
    {
        //enables crouch hit hitbox
        transform.GetChild(1).GetComponent<BoxCollider2D>().enabled = crouchHitting;

        //checks for crouch and input
        if (!hitting)
        {
            // Crouch keeps its last value while an attack is running, and otherwise follows the
            // stick or the on-screen crouch input.
            if (joystick.Vertical < -0.5f || fController.crouch)
                crouch = true;
            else
                crouch = false;
        }
        
        if (crouch)
        {
            // The movement block is skipped while crouching, so D and A are the only way to turn
            // around here.
            if(Input.GetKeyDown(KeyCode.D))
                transform.localScale = new Vector3(1, 1, 1);

            if (Input.GetKeyDown(KeyCode.A))
                transform.localScale = new Vector3(-1, 1, 1);

            if (!crouchHitting && !damaged && !freeze)
            {
                if (HitButton.hitting)
                {
                    crouchHitting = true;
                    HitButton.hitting = false;
                }
            }
        }

        //checks for exit state
        if (crouchHitting)
        {
            // The crouch attack likewise ends on its final sprite, or at once when time is frozen.
            if (spriteRenderer.sprite.name == "CrouchHit_5" || freeze)
                crouchHitting = false;
        }
            
    }

    /// <summary>
    /// The damaged state, and with it the knockback, ends only once the last damage frame is
    /// showing and the character is grounded.
    /// </summary>
    void DamageSettings()
    {
        //checks if damaged state should be skipped if on ground
        if (spriteRenderer.sprite.name == "Damaged_4" && controller.collisions.below)
            damaged = false;
    }

    void AnimationSettings()
    {
        //disables animator if time is stopped
        if (freeze)
        {
            // Turning the animator off pauses the current animation frame during freeze.
            anim.enabled = false;
        }
        else
        {
            anim.enabled = true;
        }

        //sets animator parameters
        anim.SetBool("hitting", hitting);

        //if character is moving on ground enable running animation
        if (input.x != 0 && controller.collisions.below)
            anim.SetBool("running", true);
        else
            anim.SetBool("running", false);

        // The grounded parameter keeps its last value while paused.
        if (!PausePlay.paused)
        {
            anim.SetBool("grounded", controller.collisions.below);
        }
        
        anim.SetFloat("vSpeed", velocity.y);

        anim.SetBool("crouch", crouch);
        anim.SetBool("crouchHitting", crouchHitting);

        anim.SetBool("damaged", damaged);
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //if enemy hit character receives damage
        if (other.gameObject.tag == "Enemy" && canBeDamaged && !isDead)
        {
            //plays damaged sound
            source.PlayOneShot(damagedClip);

            HitButton.hitting = false;
            // A hit stops any attack press, ends a freeze, and starts invulnerability.
            hearts -= 1;
            freeze = false;
            damaged = true;
            canBeDamaged = false;
            // On a killing hit, canBeDamaged stays false, so no further damage registers during
            // the death sequence.
            if(hearts > 0)
                StartCoroutine(DoBlinks(1f, 0.03f));
        }

        //detects a slope
        if (other.gameObject.tag == "SlopeEnter")
        {
            increaseSpeed = true;
        }

        //detects freeze time power up
        if(other.gameObject.tag == "FreezeSpell" && canBeDamaged)
        {
            // A freeze pickup is ignored while the character is invulnerable.
            freeze = true;
        }

        //upon finishing the level saves score
        if(other.gameObject.tag == "Exit")
        {
            ScoreData.SaveScore(this);
        }

        //upon hitting a pot adds hearts and plays pot sound
        if(other.gameObject.tag == "Pot")
        {
            // A pot restores full health (5) instead of adding to it.
            hearts = 5;
            source.PlayOneShot(potClip);
            Destroy(other.gameObject);
        }

        //kills the character if hitting a border
        if(other.gameObject.tag == "Border")
        {
            // The death itself runs on the next Update, through DeathSettings.
            hearts = 0;
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        //resets speed if reaching end of slope
        if(other.gameObject.tag == "SlopeEnter")
        {
            increaseSpeed = false;
            // Leaving the slope drops the speed straight back to its base of 2.5.
            moveSpeed = 2.5f;
        }
    }

    //makes character blink while in invincible state
    IEnumerator DoBlinks(float duration, float blinkTime)
    {
        // With duration 1 and step 0.03, the loop runs about 34 times, toggling visibility each
        // time.
        while (duration > 0f)
        {
            duration -= blinkTime;

            spriteRenderer.enabled = !spriteRenderer.enabled;
            yield return new WaitForSeconds(blinkTime);
        }
        
        // Switching the collider off and on makes Unity re-detect overlapping triggers, so an
        // enemy still touching the player registers again once damage is allowed.
        GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<BoxCollider2D>().enabled = true;

        canBeDamaged = true;
        spriteRenderer.enabled = true;
        // Clearing these flags lets the next hit apply knockback and start a new DamageJump.
        damageJump = false;
        damageJumped = false;
    }

    //delays damage jump
    IEnumerator DamageJump()
    {
        yield return new WaitForSeconds(0.05f);
        damageJump = true;
    }

    //plays death animation if isDead state is true
    IEnumerator Death()
    {
        // The three death triggers and the waits take about 3.5 s in total before the scene
        // changes.
        anim.SetTrigger("death1");
        yield return new WaitForSeconds(0.5f);
        source.PlayOneShot(deathClip);
        anim.SetTrigger("death2");
        yield return new WaitForSeconds(0.5f);
        anim.SetTrigger("death3");
        yield return new WaitForSeconds(1f);
        Exit.enableFade = true;
        // Life was already incremented and saved, so the loaded value counts this death: deaths 1
        // and 2 reload the level, and the third goes to GameOver.
        yield return new WaitForSeconds(1.5f);

        //reloads the level unless out of lives
        if (LifeData.LoadLife() < 3)
            SceneManager.LoadSceneAsync(SceneManager.GetActiveScene().name);
        else
            SceneManager.LoadSceneAsync("GameOver");
    }
}
