/*
 * Tracks the player's hit points, shows them as five heart icons, and gives a timed
 * invulnerability window with blinking after each hit. decrease is the entry point: unless the
 * player is invulnerable it plays the hit animation, clears the attack flag on PlayerControl,
 * lowers life, picks a sound, refreshes the hearts and starts the invulnerable coroutine.
 * Separately, collisions with enemies or enemy projectiles push the player back through a short
 * dash.
 */
using UnityEngine;
using System.Collections;

public class PlayerLife : MonoBehaviour
{
  public int life = 5;

  bool isInvulnerable_;
  /// <summary>
  /// True only for the first frame of invulnerability, so a collision arriving in the same frame as
  /// the hit still gets its knockback.
  /// </summary>
  bool justInvulnerable_;
  public float invulnerabilityTime = 2f;

  public AudioSource audioSource;
  public AudioClip hitClip;
  public AudioClip deathClip1;
  public AudioClip deathClip2;
  public AudioClip deathClip3;

  public GameObject lifeHeart1Full;
  public GameObject lifeHeart1Empty;
  public GameObject lifeHeart2Full;
  public GameObject lifeHeart2Empty;
  public GameObject lifeHeart3Full;
  public GameObject lifeHeart3Empty;
  public GameObject lifeHeart4Full;
  public GameObject lifeHeart4Empty;
  public GameObject lifeHeart5Full;
  public GameObject lifeHeart5Empty;

  public float slowBlinkTimePadd = 0.12f;
  public float fastBlinkTimePadd = 0.08f;

  public SingleUnityLayer enemyLayer;
  public SingleUnityLayer enemyProjectile;

  public SingleUnityTag chickenTag;



  // Unity Behaviors ///////////////////////////////////////////////////////

  public void Awake()
  {
    // Shows the inspector's starting life on the hearts.
    updateLife_();
  }


  // Public API ////////////////////////////////////////////////////////////

  public void decrease()
  {
    if (isInvulnerable_) return;

    gameObject.GetComponent<Animator>().Play("Goblin - Hit");
    gameObject.GetComponent<PlayerControl>().hackFalseIsAttacking();

    --life;
    // The death branch runs only when life lands exactly on 0; each of the three death clips has a
    // one-in-three chance, since the integer range excludes 3.
    if (life == 0)
    {
      int rand = Random.Range(0, 3);
      if (rand == 0)
        audioSource.PlayOneShot(deathClip1);
      else if (rand == 1)
        audioSource.PlayOneShot(deathClip2);
      else
        audioSource.PlayOneShot(deathClip3);

      gameObject.GetComponent<Player>().die();
    }
    else
      audioSource.PlayOneShot(hitClip);

    updateLife_();

    StartCoroutine(invulnerable());
  }

  IEnumerator invulnerable()
  {
    isInvulnerable_ = true;
    justInvulnerable_ = true;

    float startTime = Time.timeSinceLevelLoad;
    Color prevColor = gameObject.GetComponent<Renderer>().material.color;
    yield return 0;
    justInvulnerable_ = false;


    // With invulnerabilityTime 2: no blinking for the first 0.18 s, slow blinking until 1.2 s,
    // then fast blinking until 2 s.
    while (Time.timeSinceLevelLoad - startTime < ((invulnerabilityTime * 9 / 100)))
    {
      yield return 0;
    }
    while (Time.timeSinceLevelLoad - startTime < ((invulnerabilityTime * 6 / 10)))
    {
      // Each cycle shows alpha 0.25 and then full alpha, each for slowBlinkTimePadd; the time is
      // checked only between cycles, so a phase can overrun by up to one cycle.
      yield return new WaitForSeconds(slowBlinkTimePadd);
      gameObject.GetComponent<Renderer>().material.color = new Color(prevColor.r, prevColor.g, prevColor.b, 0.25f);
      yield return new WaitForSeconds(slowBlinkTimePadd);
      gameObject.GetComponent<Renderer>().material.color = new Color(prevColor.r, prevColor.g, prevColor.b);
    }
    while (Time.timeSinceLevelLoad - startTime < (invulnerabilityTime))
    {
      yield return new WaitForSeconds(fastBlinkTimePadd);
      gameObject.GetComponent<Renderer>().material.color = new Color(prevColor.r, prevColor.g, prevColor.b, 0.25f);
      yield return new WaitForSeconds(fastBlinkTimePadd);
      gameObject.GetComponent<Renderer>().material.color = new Color(prevColor.r, prevColor.g, prevColor.b);
    }

    // Restores the colour read before blinking, alpha included.
    gameObject.GetComponent<Renderer>().material.color = prevColor;

    isInvulnerable_ = false;
  }

  void updateLife_()
  {
    // Heart n is full when life is at least n: life 3 fills hearts 1 to 3 and empties 4 and 5,
    // life above 5 shows all full, and 0 or less shows all empty.
    if (5 <= life)
    {
      lifeHeart5Full.SetActive(true);
      lifeHeart5Empty.SetActive(false);
    }
    else
    {
      lifeHeart5Full.SetActive(false);
      lifeHeart5Empty.SetActive(true);
    }

    if (4 <= life)
    {
      lifeHeart4Full.SetActive(true);
      lifeHeart4Empty.SetActive(false);
    }
    else
    {
      lifeHeart4Full.SetActive(false);
      lifeHeart4Empty.SetActive(true);
    }

    if (3 <= life)
    {
      lifeHeart3Full.SetActive(true);
      lifeHeart3Empty.SetActive(false);
    }
    else
    {
      lifeHeart3Full.SetActive(false);
      lifeHeart3Empty.SetActive(true);
    }

    if (2 <= life)
    {
      lifeHeart2Full.SetActive(true);
      lifeHeart2Empty.SetActive(false);
    }
    else
    {
      lifeHeart2Full.SetActive(false);
      lifeHeart2Empty.SetActive(true);
    }

    if (1 <= life)
    {
      lifeHeart1Full.SetActive(true);
      lifeHeart1Empty.SetActive(false);
    }
    else
    {
      lifeHeart1Full.SetActive(false);
      lifeHeart1Empty.SetActive(true);
    }
  }

  void OnCollisionEnter(Collision c)
  {
    if (!isInvulnerable_ || justInvulnerable_)
    {
      Debug.Log (c.gameObject.name);

      // Objects on the enemy layer tagged as chicken cause no push; anything on the projectile
      // layer does.
      if ((enemyLayer.LayerIndex == c.collider.gameObject.layer && chickenTag.TagValue != c.collider.gameObject.tag) ||
          enemyProjectile.LayerIndex == c.collider.gameObject.layer)
      {
        // A backward dash at a quarter of the dash speed, allowed even during a jump.
        gameObject.GetComponent<PlayerControl>().startDash(-0.25f, true);
      }
    }
  }
}
