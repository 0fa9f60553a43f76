/*
 * Drives one fighter. Update reads its own joystick and handles animation, bars and the win check,
 * while FixedUpdate turns the stored axes into facing and force. Input names come from id, so id 1
 * reads "Joy1 Horizontal" and the like. Shapes are three child objects, and only the current one
 * is active; switching costs power, and emptying it locks switching for a while. Die credits the
 * opponent with a round and asks GameSystem for the next one, and a third round win makes this
 * player call FinishGame.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour {

    const float ACCELERATION = 60.0f;
    const float SPEED = 15.0f;

    /// <summary>
    /// Shape values double as indices into shapes, so that array needs at least three entries;
    /// HitBox compares the same 0, 1 and 2 values.
    /// </summary>
    const int SHAPEA = 0;
    const int SHAPEB = 1;
    const int SHAPEC = 2;

    const string JOYPREFIXE = "Joy";
    const string INPUT_HORIZONTAL = "Horizontal";
    const string INPUT_VERTICAL = "Vertical";
    const string INPUT_A = "ButtonA";
    const string INPUT_B = "ButtonB";
    const string INPUT_X = "ButtonX";
    const string INPUT_Y = "ButtonY";

    const float RESPAWN_DELAY = 2.0f;

    /// <summary>
    /// With DAMAGE at 20, a full 100 life lasts five hits: the fifth brings it to 0 and triggers
    /// Die.
    /// </summary>
    const float LIFEMAX = 100f;
    const float DAMAGE = 20.0f;
    const float POWERMAX = 100f;
    const float POWERUSED = 20f;
    const float POWERGAIN = 10f;

    const float ATTACK_IMPULSE = 40.0f;

    const int WINNUMBER_REQUIRED = 3;

    const float POWERLOCKED_DELAY = 5f;

    int currentShape = SHAPEA;
    /// <summary>
    /// Starts false, so a player cannot move until GameSystem's StartRound unlocks it.
    /// </summary>
    bool controlEnable;

    Rigidbody rb;
    Vector3 movement;

    float hmovement;
    float vmovement;

    int roundWins = 0;
    bool isDead;
    bool isTheWinner;
    float currentLife = LIFEMAX;
    float currentPower = POWERMAX;
    bool powerIsLocked;

    public GameObject[] shapes;
    public Vector3 defaultPosition;
    public Transform shiftshapeEffect;
    public Transform FistEffect;
    public int id = 1;

    public GameObject[] roundWinIcons;
    public GameObject opponent;
    public GameObject gamesystem;
    public GameObject lifeBar;
    public GameObject powerBar;
    public GameObject dustParticleSystem;
    public GameObject noPower;
    public GameObject alert;

    public AudioSource sound_Punch;
    public AudioSource sound_Die;
    public AudioSource sound_shiftShape;

    public string JoyName
    {
        get
        {
            return JOYPREFIXE + id;
        }
        
    }

    public int CurrentShape
    {
        get
        {
            return currentShape;
        }
    }

    public bool IsDead
    {
        get
        {
            return isDead;
        }
    }

    public bool IsTheWinner
    {
        get
        {
            return isTheWinner;
        }
    }

    void Awake()
    {
        rb = GetComponent<Rigidbody>();
    }

    void Start () {
	}

    void FixedUpdate()
    {
        Move();
    }

    void Update () {
        HandleInputs();
        HandleAnimations();
        HandleLife();
        HandlePower();
        // Checked every frame; Win runs once, on the frame the third win is reached.
        if(roundWins >= WINNUMBER_REQUIRED && !isTheWinner)
        {
            Win();
        }
        // The alert shows at 40 life or less, which from full is after three hits.
        alert.SetActive(currentLife <= 40);
    }

    public void Clear()
    {
        hmovement = 0.0f;
        vmovement = 0.0f;
        // Zeroing velocity and input stops the player from sliding during the break between
        // rounds. Controls are locked first, so HandleInputs won't refill the axes.
        rb.velocity = Vector3.zero;
        rb.angularVelocity = Vector3.zero;
        dustParticleSystem.SetActive(false);
    }

    public void Respawn()
    {
        isDead = false;
        transform.position = defaultPosition;
        dustParticleSystem.SetActive(true);
        // Hides the form used at death before InitializeShape goes back to form 0.
        shapes[currentShape].SetActive(false);
        currentLife = LIFEMAX;
        currentPower = POWERMAX;
        InitializeShape();
    }

    public void LockControls()
    {
        controlEnable = false;
    }

    public void UnlockControls()
    {
        // Both stay locked while either is dead, even if a pending Stun unlock fires in the break.
        if(!isDead && !opponent.GetComponent<Player>().IsDead)
            controlEnable = true;
    }

    public void WinARound()
    {
        // Icons 0 up to roundWins are shown again each time, so roundWinIcons needs an entry for
        // each win counted. On the third win, the next Update calls Win.
        roundWins++;
        for(int i=0;i<roundWins;i++)
        {
            roundWinIcons[i].SetActive(true);
        }
    }

    void Win()
    {
        isTheWinner = true;
        gamesystem.GetComponent<GameSystem>().FinishGame();
    }

    void HandleLife()
    {
        // Life 60 gives a ratio of 0.6. The bar's x scale closes a share of the remaining gap each
        // frame (10 × deltaTime), so it eases instead of jumping.
        float ratio = currentLife / LIFEMAX;
        Vector3 newSize = new Vector3(ratio, lifeBar.transform.localScale.y, lifeBar.transform.localScale.z);
        lifeBar.transform.localScale = Vector3.Lerp(lifeBar.transform.localScale, newSize, Time.deltaTime * POWERGAIN);
    }

    void HandlePower()
    {
        float ratio = currentPower / POWERMAX;
        Vector3 newSize = new Vector3(powerBar.transform.localScale.x, ratio, powerBar.transform.localScale.z);
        powerBar.transform.localScale = Vector3.Lerp(powerBar.transform.localScale, newSize, Time.deltaTime * POWERGAIN);
        // Refill stops during the lock, so power stays at 0 until UnlockPower runs.
        if(currentPower < POWERMAX && !powerIsLocked)
        {
            currentPower += Time.deltaTime * POWERGAIN;
        }
    }

    public void TakeDamage(Vector3 damageDirection)
    {
        // Stun freezes input for half a second, and the impulse knocks the target along the
        // attacker's forward direction.
        Stun(0.5f);
        shapes[currentShape].GetComponent<VoiceSystem>().PlayRandom();
        rb.AddForce(damageDirection * ATTACK_IMPULSE, ForceMode.Impulse);
        currentLife -= DAMAGE;
        if (currentLife <= 0)
        {
            // Turning to face the hitter before Die makes the death animation play facing back
            // toward it.
            transform.forward = -damageDirection;
            Die();
        }
    }

    public void Kill()
    {
        Die();
    }

    void Stun(float _delay)
    {
        hmovement = 0.0f;
        vmovement = 0.0f;
        LockControls();
        Invoke("UnlockControls", _delay);
    }

    public void Attack()
    {
        sound_Punch.Play();
        shapes[currentShape].GetComponent<Animator>().SetTrigger("Attack");
    }

    public void Bounce(Vector3 _direction)
    {
        rb.AddForce(_direction * ATTACK_IMPULSE, ForceMode.Impulse);
    }

    /// <summary>
    /// A second trigger before Respawn does nothing, so each death gives one round win.
    /// </summary>
    void Die()
    {
        if(isDead)
            return;
        sound_Die.Play();
        isDead = true;
        shapes[currentShape].GetComponent<Animator>().SetTrigger("Die");
        opponent.GetComponent<Player>().WinARound();
        gamesystem.GetComponent<GameSystem>().GotoNextRound();
    }

    void HandleInputs()
    {
        

        // While locked, the last axis values stay as they were, which is why Stun and Clear zero
        // them by hand.
        if (controlEnable)
        {
            hmovement = Input.GetAxisRaw(GetInputName(INPUT_HORIZONTAL));
            vmovement = Input.GetAxisRaw(GetInputName(INPUT_VERTICAL));

            // Button mapping: X gives shape 0, A gives shape 1 and B gives shape 2.
            if (Input.GetButtonDown(GetInputName(INPUT_X)))
            {
                ShiftShape(SHAPEA);
            }
            if (Input.GetButtonDown(GetInputName(INPUT_A)))
            {
                ShiftShape(SHAPEB);
            }
            if (Input.GetButtonDown(GetInputName(INPUT_B)))
            {
                ShiftShape(SHAPEC);
            }
        }
    }

    /// <summary>
    /// ShiftShape refuses only while the lock is on, not when power is low. The shift that takes
    /// power to 0 or below clamps it to 0 and locks switching for POWERLOCKED_DELAY seconds.
    /// </summary>
    void UsePower(float value)
    {
        currentPower -= value;
        if(currentPower <= 0.0f)
        {
            LockPower();
        }
    }

    void LockPower()
    {
        noPower.SetActive(true);
        currentPower = 0.0f;
        powerIsLocked = true;
        Invoke("UnlockPower", POWERLOCKED_DELAY);
    }

    void UnlockPower()
    {
        noPower.SetActive(false);
        powerIsLocked = false;
    }

    string GetInputName(string _inputExplicit)
    {
        return JoyName + " " + _inputExplicit;
    }

    void Move()
    {
        if (hmovement != 0.0f || vmovement != 0.0f)
        {
            // Step sounds are paced by Time.frameCount, so their rate follows the rendered frame
            // rate rather than the physics step.
            if (Time.frameCount % 10 == 0)
            {
                shapes[currentShape].GetComponent<VoiceSystem>().PlayStepSound();
            }

                movement.Set(hmovement, 0.0f, vmovement);
            // The deltaTime scale does not change the outcome, because LookRotation uses only the
            // direction. The force is always a fixed ACCELERATION along the player's forward,
            // whatever the stick's tilt.
            movement = movement.normalized * Time.deltaTime;
            Quaternion newRotation = Quaternion.LookRotation(movement, Vector3.up);
            rb.MoveRotation(newRotation);
            rb.AddForce(transform.forward * ACCELERATION);
        }
    }

    void HandleAnimations()
    {
        shapes[currentShape].GetComponent<Animator>().SetBool("Move", hmovement != 0.0f || vmovement != 0.0f);
    }

    void InitializeShape()
    {
        currentShape = SHAPEA;
        shapes[SHAPEA].SetActive(true);
        shapes[SHAPEB].SetActive(false);
        shapes[SHAPEC].SetActive(false);
    }

    void ShiftShape(int _shape = SHAPEA)
    {
        if (!powerIsLocked)
        {
            sound_shiftShape.Play();
            Transform newTransform = Instantiate(shiftshapeEffect, transform.position, transform.rotation);
            newTransform.parent = this.transform;
            int i = 0;
            foreach (GameObject entry in shapes)
            {
                entry.SetActive(i == _shape);
                i++;
            }
            UsePower(POWERUSED);
            // currentShape changes after UsePower, so a shift that empties power still completes.
            currentShape = _shape;
            shapes[currentShape].GetComponent<VoiceSystem>().PlayRandom();
        }
    }
}
