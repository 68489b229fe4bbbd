/*
 * Controls the player sneaker: it rests as a kinematic body on a block until a swipe launches it
 * with an impulse and a spin, then it either lands on a block or respawns at GameManager's saved
 * rest pose. FixedUpdate fixes the order: stall check, reward pause, trail, fall check, respawn
 * wait, and input last. Landing on a new "Block" trigger adds a point, stores that block's
 * SpawnPoint as the rest pose and updates the camera's rest position, damages the Block, and asks
 * LevelGeneratorHelper to recycle blocks. The launch and impact times gate landings and impact
 * sounds.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D), typeof(AudioSource))]
public class Shoes : MonoBehaviour
{
    [Header("Stats")]
    public float force = 5f;
    public float torque = 20f;
    /// <summary>
    /// Seconds to wait before a Fail respawn; DieCheck sets the timer to 0 instead, so a stall
    /// respawns on the next step.
    /// </summary>
    public float failureTime = 5f;
    /// <summary>
    /// Negative offset below the rest height; with a rest y of -3 and a value of -10, dropping
    /// below -13 fails.
    /// </summary>
    public float fallDistance = -10f;

    [Header("SFX")]
    public AudioClip sneakerFlyClip;
    private AudioSource audioSource;

    private TrailRenderer splash;
    private ParticleSystem groundEffect;

    public GameObject groundEffectObj;

    private Transform effectPoint;
    private float failureTempTime;
    private float timeWhenWeStartedFlying;
    private float timeWhenWeBangEnd;
    private Rigidbody2D rb;
    private bool failure;
    private Transform currentCube;
    private Vector2 startSwipe;
    private Vector2 endSwipe;
    

    void Start()
    {
        // audiosource component
        audioSource = GetComponent<AudioSource>();

        // получаем начальную эффект точку
        effectPoint = transform.Find("EffectPoint");

        // получаем кроссовочный компонент
        splash = transform.Find("Splash").GetComponent<TrailRenderer>();
        rb = GetComponent<Rigidbody2D>();

        // устанавливаем текущий
        SetNewPosition();
    }

    void FixedUpdate()
    {
        // Runs before the reward check, so a stall is still detected while a reward is shown.
        DieCheck();

        if (Singleton<UIManager>.Instance().giveReward) return; // u get the reward

        // display splash trail when spinning fast
        if (rb.bodyType == RigidbodyType2D.Dynamic && rb.angularVelocity < -500)
            splash.enabled = true;
        else
            splash.enabled = false;
        
        CheckingDieDistance();

        // we proigrali :P
        if (failure)
        {
            // Returns before input, so no swipe is read while failed.
            WaitingForRespawn();
            return;
        }

        // Input is only read while resting, while play is allowed and while the aim line is long
        // enough.
        if (rb.bodyType != RigidbodyType2D.Kinematic || !Singleton<CameraController>.Instance().accessToPlay || !Singleton<GameManager>.Instance().lineLongEnough) return;
        
        if (Input.touchCount > 1)
        {
            if (Vector2.Distance(startSwipe, endSwipe) < 0.1f) return;
            
            Swipe();
            Singleton<SwipeController>.Instance().NullPosition();
            return;
        }

        if (Input.GetMouseButtonDown(0))
        {
            // Viewport coordinates run from 0 to 1 across the screen, so the 0.1 minimum is a
            // tenth of the screen at any resolution.
            startSwipe = Camera.main.ScreenToViewportPoint(Input.mousePosition);
        }

        if (Input.GetMouseButtonUp(0))
        {
            endSwipe = Camera.main.ScreenToViewportPoint(Input.mousePosition);
            if(Vector2.Distance(startSwipe, endSwipe) < 0.1f // too short
               || startSwipe == new Vector2(-5000, -5000) // if LineLentgh we too width
               || Singleton<SwipeController>.Instance().endCrossHair.GetComponent<SpriteRenderer>().color == Color.red 
               || Singleton<CameraController>.Instance().isScrolling) 
                return;

            Swipe();
        }
    }

    void DieCheck()
    {
        // if we barely stood, then it's a loss
        if (rb.velocity.magnitude < 0.3f && rb.bodyType == RigidbodyType2D.Dynamic && failure == false)
        {
            // Only an exact zero vertical velocity counts, so a slow body that is still rising or
            // falling is not treated as a stall.
            if (rb.velocity.y != 0) 
                return;

            // A zero timer makes WaitingForRespawn spawn on the next step.
            failureTempTime = 0;
            failure = true;
        }
    }

    void WaitingForRespawn()
    {

        if (failureTempTime > 0)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep.
            failureTempTime -= Time.deltaTime;
            return;
        }

        Spawn();
    }

    void Swipe()
    {
        // StopShoes turned simulation off, so it must be on again before the impulse.
        rb.simulated = true;
        rb.bodyType = RigidbodyType2D.Dynamic;

        // запоминаем время полёта
        timeWhenWeStartedFlying = Time.time;

        //calculate direction
        var dir = (endSwipe - startSwipe);
        // For example, dir (0.3, 0.4) with force 5 gives (1.5, 2.0) and launches; dir (0.1, 0.4)
        // gives x = 0.5, which fails the check below and stops instead.
        var power = dir * force;

        // not so fast
        if (power.x > 15)
        {
            power.x = 15;
        }

        // small fail
        if (power.y <= 0 || power.x <= 1)
        {
            // A rejected swipe returns before the reset to (-5000, -5000), so the old swipe points
            // stay.
            StopShoes();
            return;
        }

        print(power.magnitude);
        rb.AddForce(power, ForceMode2D.Impulse);
        rb.AddTorque(-torque, ForceMode2D.Impulse);

        startSwipe = new Vector2(-5000, -5000);
        endSwipe = new Vector2(-5000, -5000);

        // включаем звук
        audioSource.clip = sneakerFlyClip;
        audioSource.Play();
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        // Requires at least 0.6 s since launch while not kinematic, so the block just left doesn't
        // register as a landing.
        if (col.CompareTag("Block") && CheckingAirTime(.6f))
        {
            // check same cube
            if (col.transform != currentCube)
            {
                // The first block this object lands on gives no point. Landing again on the
                // current block gives no point and sets no new rest pose, but still clears failure
                // and damages the block.
                if(currentCube != null)
                    Singleton<GameManager>.Instance().Score++;
                
                currentCube = col.transform;
                StopShoes();
                SetNewPosition(col.transform.Find("SpawnPoint").transform.position, col.transform.Find("SpawnPoint").transform.rotation);
                // The camera's rest position comes from its parent's current position minus a
                // fixed offset.
                SetNewPositionCamera(Camera.main.transform.parent.position);
            }

            failure = false;
            // A Block on the parent is used first; otherwise the collider's own Block is used.
            if (col.transform.parent.GetComponent<Block>() == true)
                col.transform.parent.GetComponent<Block>().Damaged();
            else
                col.transform.GetComponent<Block>().Damaged();           

            Singleton<LevelGeneratorHelper>.Instance().CheckBackgroundsTeleport();
        }
    }

    private void OnCollisionEnter2D(Collision2D col)
    {
        // The impact sound and effect need 1 s of flight and 0.8 s since the last impact, which
        // stops repeats from a bouncing sneaker.
        if (CheckingAirTime(1f) && CheckingBangTime(0.8f) && col.contacts.Length > 0)
        {
            Singleton<GameManager>.Instance().sfxController.clip = Singleton<GameManager>.Instance().hitGroundClip;
            Singleton<GameManager>.Instance().sfxController.Play();
            Instantiate(groundEffectObj, col.contacts[0].point, Quaternion.identity);
            timeWhenWeBangEnd = Time.time;
        }
    }

    // set camera postion
    void SetNewPositionCamera(Vector3 _newPos)
    {
        _newPos.x -= 3.204402f;
        _newPos.y -= 0.457251f;
        Singleton<GameManager>.Instance().StayPositionCamera = _newPos;
    }

    void StopShoes()
    {
        // With simulation off, the body has no collisions or triggers until the next Swipe.
        rb.simulated = false;
        rb.bodyType = RigidbodyType2D.Kinematic;
        rb.velocity = Vector2.zero;
        rb.angularVelocity = 0;
    }

    void ReturnToStart()
    {
        transform.position = Singleton<GameManager>.Instance().StayPosition;
        transform.rotation = Singleton<GameManager>.Instance().stayRotation;
    }

    /// <summary>
    /// Records the current pose as the rest pose; Start calls it, so the spawn pose becomes the
    /// first respawn pose.
    /// </summary>
    void SetNewPosition()
    {
        Singleton<GameManager>.Instance().StayPosition = transform.position;
        Singleton<GameManager>.Instance().stayRotation = transform.rotation;
    }

    void SetNewPosition(Vector2 _position, Quaternion _rotation)
    {
        Singleton<GameManager>.Instance().StayPosition = _position;
        Singleton<GameManager>.Instance().stayRotation = _rotation;
    }

    public void Fail()
    {
        // Delays the respawn by failureTime; the !failure guard in CheckingDieDistance keeps the
        // timer from restarting each step.
        failureTempTime = failureTime;
        failure = true;
    }

    public Vector3 GetStayPosition ()
    {
        return Singleton<GameManager>.Instance().StayPosition;
    }

    public void Spawn()
    {
        StopShoes();
        ReturnToStart();
        failure = false;
    }

    bool CheckingAirTime(float _time = 0.6f)
    {
        // Both times come from Time.time, and before the first launch the stored time is 0.
        float time = Time.time - timeWhenWeStartedFlying;

        if (rb.bodyType != RigidbodyType2D.Kinematic && time >= _time)
            return true;

        return false;
    }

    bool CheckingBangTime(float _time = 0.5f)
    {
        float time = Time.time - timeWhenWeBangEnd;
        
        if (rb.bodyType != RigidbodyType2D.Kinematic  && time >= _time)
            return true;

        return false;
    }

    void CheckingDieDistance ()
    {
        if (!failure && transform.position.y < GetStayPosition().y + fallDistance)
            Fail();
    }
}
