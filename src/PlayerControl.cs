/*
 * Drives the player character: keyboard input in Update and public calls from on-screen buttons
 * start jumps, dashes, attacks and continuous sideways movement. Jumps and dashes run as
 * coroutines that advance a timer by Time.deltaTime each frame and shape motion with inspector
 * curves. Every position change passes through moveTo_, which clamps x inside the visible screen.
 * The flags isJumping_, isDashing_ and isAttacking_ are shared between these routines to block
 * overlaps and to pick which animation to return to; isAttacking_ is set here but only cleared
 * from outside through hackFalseIsAttacking.
 */
using UnityEngine;
using System.Collections;

public class PlayerControl : MonoBehaviour
{
  // Attacking
  public GameObject axeHitbox;

  [Signal]
  bool isAttacking_;

  // Jumping
  [Header("Jump")]
  public AnimationCurve jumpArc;

  bool isJumping_;
  /// <summary>
  /// Seconds since the current jump started; compared with jumpTime to end it.
  /// </summary>
  float jumpActTime_;

  // Dashing
  [Header("Dash")]
  public AnimationCurve dashSpeedArc;

  bool isDashing_;
  /// <summary>
  /// Seconds since the current dash started; compared with dashTime and minDashRepeatTime.
  /// </summary>
  float dashActTime_;

  // General
  float baseY_;
  Animator animator_;

  // Sound
  public AudioSource audioSource;
  public AudioClip attackClip;
  public AudioClip attackClipMinor1;
  public AudioClip attackClipMinor2;
  public AudioClip slashClip;

  /// <summary>
  /// Cleared by stopAbilityToControl and checked only in Update, so keyboard input and held
  /// movement stop, but the public start methods still work when called from buttons.
  /// </summary>
  bool canControl_ = true;

  // Moving
  bool movingLeft_;
  bool movingRight_;
  [Header("General")]
  public float directionThresholdForSwipe = 10f;
  public float timeThresholdForSwipe = 0.05f;

  public float minMaxScreenBoundDistanceFactor = 0.9f;

  public float maxCommandComboTime = 0.2f;




  // Unity Behaviors ///////////////////////////////////////////////////////

  void Awake()
  {
    deactivateAxe();

    animator_ = gameObject.GetComponent<Animator>();
    // Ground height captured at start; jumps rise from it and always land back on it.
    baseY_ = gameObject.transform.position.y;

    // Starts the player a tenth of the screen width in from the left, which with the default
    // factor 0.9 sits exactly on the left clamp bound.
    float distToLeftBorder = Screen.width / 10f;
    moveTo_(new Vector3(Camera.main.ScreenToWorldPoint(new Vector3(distToLeftBorder, 0, 0)).x, baseY_));
  }

  public void stopAbilityToControl()
  {
    canControl_ = false;
  }

  void Update()
  {
    if (! canControl_) return;

    // Jumping
    if (Input.GetButtonDown("Jump"))
    {
      // Keyboard jumps pass side factor 0, so they go straight up with no horizontal drift.
      startJump (0);
    }


    // Dashing
    if (Input.GetButtonDown("DashLeft"))
    {
      startDash(-1);
    }
    if (Input.GetButtonDown("DashRight"))
    {
      startDash(1);
    }


    // Attacking
    if (Input.GetButtonDown ("Attack"))
    {
      startAttack();
    }



    // Moving
    if (Input.GetButtonDown("MoveLeft"))
    {
      startMoving(-1);
    }
    if (Input.GetButtonUp("MoveLeft"))
    {
      stopMoving(-1);
    }

    if (Input.GetButtonDown("MoveRight"))
    {
      startMoving(1);
    }
    if (Input.GetButtonUp("MoveRight"))
    {
      stopMoving(1);
    }


    // Both flags may be set at once, e.g. with both keys held, in which case the two steps cancel
    // out apart from clamping.
    if (movingLeft_)
    {
      moveTo_(gameObject.transform.position - Vector3.right * movementSpeed * Time.deltaTime);
    }
    if (movingRight_)
    {
      moveTo_(gameObject.transform.position + Vector3.right * movementSpeed * Time.deltaTime);
    }
  }


  void moveTo_(Vector3 destination)
  {
    // Margin in pixels kept from each screen edge: with width 1000 and factor 0.9, 1000 - 900 =
    // 100, so x is held between the world points at pixels 100 and 900.
    float minDistFromSideScreenBound = Screen.width - (Screen.width * minMaxScreenBoundDistanceFactor);

    float minXWorld = Camera.main.ScreenToWorldPoint(new Vector3(minDistFromSideScreenBound, 0, 0)).x;
    float maxXWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width - minDistFromSideScreenBound, 0, 0)).x;

    // Only x is clamped; y and z of the destination pass through unchanged.
    if (minXWorld > destination.x)
    {
      gameObject.transform.position = new Vector3(minXWorld, destination.y, destination.z);
    }
    else
    if (maxXWorld < destination.x)
    {
      gameObject.transform.position = new Vector3(maxXWorld, destination.y, destination.z);
    }
    else
    {
      gameObject.transform.position = destination;
    }
  }

  // Public API ////////////////////////////////////////////////////////////

  ///////////////////////////////////////////////////////////////////////////
  // Jump ///////////////////////////////////////////////////////////////////

  public float jumpTime = 0.6f;
  public float maxJumpHeight = 2f;
  public float jumpHSpeed = 8f;

  [Signal]
  public void startJump(float sideFactor)
  {
    // A jump cannot start during another jump or during the first minDashRepeatTime seconds of a
    // dash, after which dash_ clears isDashing_.
    if (isJumping_) return;
    if (isDashing_) return;

    StartCoroutine("jump_", sideFactor);
  }

  IEnumerator jump_(float sideFactor)
  {
    if (! isAttacking_)
      animator_.Play("Goblin - Jump");

    isJumping_ = true;
    jumpActTime_ = 0;

    while (isJumping_)
    {
      if (jumpTime <= jumpActTime_) break;

      // Height follows jumpArc sampled at normalised time: with jumpTime 0.6 and maxJumpHeight 2,
      // at 0.3 s the curve is read at 0.5 and its value times 2 is added to baseY_.
      moveTo_(new Vector3(gameObject.transform.position.x + sideFactor * jumpHSpeed * Time.deltaTime,
                          baseY_ + jumpArc.Evaluate(jumpActTime_ / jumpTime) * maxJumpHeight,
                          gameObject.transform.position.z));

      jumpActTime_ += Time.deltaTime;

      yield return 0;
    }
    // The last frame usually stops short of the curve's end, so the player is snapped back to
    // baseY_.
    moveTo_(new Vector3(gameObject.transform.position.x, baseY_, gameObject.transform.position.z));

    isJumping_ = false;

    // Restores the Jump or Run animation unless an attack is playing.
    fuckingHackToGoBackToRun();
  }

  public bool isJumping()
  {
    return isJumping_;
  }




  ///////////////////////////////////////////////////////////////////////////
  // Dash ///////////////////////////////////////////////////////////////////

  public float dashTime = 0.6f;
  public float minDashRepeatTime = 0.5f;
  public float maxDashSpeed = 8f;

  [Signal]
  public void startDash(float sideFactor, bool allowDuringJump = false)
  {
    if (isDashing_) return;
    // allowDuringJump lets callers such as the collision knockback in PlayerLife dash mid-jump.
    if (isJumping_ && !allowDuringJump) return;

    // A new dash may start once the previous one has run minDashRepeatTime; stopping any running
    // dash_ first keeps two dashes from moving the player together.
    StopCoroutine("dash_");
    StartCoroutine("dash_", sideFactor);
  }

  IEnumerator dash_(float sideFactor)
  {
    if (0 > sideFactor)
      animator_.Play("Goblin - Dash - Back");
    else
      animator_.Play("Goblin - Dash - Front");

    isDashing_ = true;
    dashActTime_ = 0;

    while (true)
    {
      if (dashTime <= dashActTime_) break;
      // With the defaults 0.6 and 0.5, the last 0.1 s of a dash keeps moving but no longer blocks
      // a new dash or jump.
      if (minDashRepeatTime <= dashActTime_)
        isDashing_ = false;

      // The per-frame step is the curve value times maxDashSpeed times direction, so a sideFactor
      // of -0.25 gives a quarter-speed backward dash.
      moveTo_(new Vector3(gameObject.transform.position.x + dashSpeedArc.Evaluate(dashActTime_ / dashTime) * maxDashSpeed * sideFactor * Time.deltaTime,
                          gameObject.transform.position.y,
                          gameObject.transform.position.z));
      dashActTime_ += Time.deltaTime;

      yield return 0;
    }

    isDashing_ = false;

    fuckingHackToGoBackToRun();
  }


  ///////////////////////////////////////////////////////////////////////////
  // Attack /////////////////////////////////////////////////////////////////

  public void startAttack(float sideFactor = 0)
  {
    // Sounds play only on a fresh attack; repeated presses while attacking only restart the
    // animation.
    if (! isAttacking_)
    {
      // Integer Random.Range excludes 12, giving 0..11: 0 and 1 each pick a minor voice clip (1 in
      // 12 each), 2..6 pick the main one (5 in 12), and 7..11 play no voice; the slash sound
      // always plays.
      int rand = Random.Range(0, 12);
      if (rand == 0)
        audioSource.PlayOneShot(attackClipMinor1);
      else if (rand == 1)
        audioSource.PlayOneShot(attackClipMinor2);
      else if (2 <= rand && rand < 7)
        audioSource.PlayOneShot(attackClip);
      audioSource.PlayOneShot(slashClip);
    }

    isAttacking_ = true;

    // Animation
    animator_.Play("Goblin - Attack");
  }

  public void hackFalseIsAttacking()
  {
    isAttacking_ = false;
  }

  public void activateAxe()
  {
    axeHitbox.SetActive(true);
  }

  public void deactivateAxe()
  {
    axeHitbox.SetActive(false);
  }


  ///////////////////////////////////////////////////////////////////////////
  // Animation hacks ////////////////////////////////////////////////////////

  public void fuckingHackToGoBackToRun()
  {
    if (! isAttacking_)
    {
      // Jump is chosen when a dash ends mid-jump, so the jump pose is kept.
      if (isJumping_)
        animator_.Play("Goblin - Jump");
      else
        animator_.Play("Goblin - Run");
    }
  }

  ///////////////////////////////////////////////////////////////////////////
  // Move ///////////////////////////////////////////////////////////////////

  [Header("Move")]
  public float movementSpeed = 6;

  [Signal]
  public void startMoving(float side)
  {
    // Any non-negative side, zero included, counts as right; stopMoving splits the same way.
    if (0 > side)
    {
      movingLeft_ = true;
    }
    else
    {
      movingRight_ = true;
    }
  }

  [Signal]
  public void stopMoving(float side)
  {
    if (0 > side)
    {
      movingLeft_ = false;
    }
    else
    {
      movingRight_ = false;
    }
  }

}
