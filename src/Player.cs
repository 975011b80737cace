/*
 * First-person player controller. Input callbacks drive movement, looking, sprint, crouch, tool
 * equipping and interaction. Update drains and refills stamina, while FixedUpdate raycasts from
 * the camera to start held interactions and then applies capped movement force with footstep
 * sounds broadcast to monsters. A positive hold time from an interactable starts
 * InteractionCorutine, which fills the progress bar and calls Interact again with finishedHolding
 * true; looking away or releasing the key cancels it. Assigned tasks sit in two lists whose UI
 * lines are rebuilt on completion, materials are counted per ItemType, and death or game end
 * disables all input.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;


[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour, IDamagable
{
    /// <summary>
    /// Generated input wrapper created in Awake; EnableInputActions subscribes its callbacks and
    /// DisableInputActions removes them.
    /// </summary>
    private InputSystem_Actions inputActions;
    [SerializeField]
    private float acceleration = 10;
    [SerializeField]
    private float maxWalkSpeed = 1;
    [SerializeField]
    private float maxRunSpeed = 3;

    [SerializeField]
    private float maxCrouchSpeed = 0.1f;

    /// <summary>
    /// Latest move input, written on both performed and canceled, so releasing the keys sets it to
    /// zero and FixedUpdate then halts horizontal motion.
    /// </summary>
    private Vector2 moveChange;
    /// <summary>
    /// Seconds of sprint left: drains by 1 per second while sprinting and refills at
    /// 1/staminiRegenDevider per second, capped at maxStamina.
    /// </summary>
    [field: SerializeField]public float Stamina { get; private set; }
    [SerializeField]
    private float maxStamina = 3;
    private new Rigidbody rigidbody;
    [SerializeField]
    private CapsuleCollider bodyCollider;
    /// <summary>
    /// With the defaults of 2 and maxStamina 3, a full refill from zero takes 6 seconds.
    /// </summary>
    [SerializeField]
    private float staminiRegenDevider = 2;
    [field: SerializeField]
    public float Health { get; private set; } = 100;

    /// <summary>
    /// Set when stamina reaches zero and cleared only when it is full again; while set, the sprint
    /// key is ignored.
    /// </summary>
    private bool resting;
    private bool isSprinting, isCrouching;
    [SerializeField]
    private Transform camera;

    [SerializeField]
    private Transform orientation;

    /// <summary>
    /// Standing collider height; crouching divides it by heightDevider, so the defaults give 2
    /// standing and 1 crouched.
    /// </summary>
    [SerializeField]
    private float height = 2;
    [SerializeField]
    private float heightDevider = 2;

    [SerializeField]
    private Slider healthBar, staminaBar;

    [SerializeField]
    private Taser taser;
    [SerializeField]
    private Reparer reparer;

    /// <summary>
    /// Collider whose timed interaction is running; if the camera ray hits any other collider,
    /// FixedUpdate stops that interaction.
    /// </summary>
    private Collider lastHoldingInteractable;
    [SerializeField]
    private GameObject deathScreen;
    [SerializeField]
    private Transform tasksUI;
    [SerializeField]
    private GameObject tasksTextPrefab;
    [SerializeField]
    private GameObject fadingText;
    [SerializeField]
    private Transform informationTextParent, informationTextInteractionParent;
    [SerializeField]
    private Slider taskProgressBar;

    /// <summary>
    /// Ownership flags that gate the equip keys; GiveTaser, GiveReparer and the setters change
    /// them.
    /// </summary>
    private bool hasTaser = false;
    private bool hasReparer = false;

    /// <summary>
    /// Required tasks; the handler attached in AsignTask removes each one from this list when it
    /// completes.
    /// </summary>
    [SerializeField]
    public List<Task> Tasks = new();

    [SerializeField]
    public List<Task> TasksOPtional = new();

    /// <summary>
    /// Count per item type; GetMaterial removes a key when its count reaches zero, so a missing key
    /// means none held.
    /// </summary>
    [SerializeField]
    private Dictionary<ItemType, int> materials = new();

    [SerializeField]
    private float sensitivityX = 2;
    [SerializeField]
    private float sensitivityY = 2;
    [SerializeField]
    private float maxXLookAngle = 90;
    [SerializeField]
    private float minXLookAngle = -90;

    [SerializeField]
    private float interactionDistance = 5;

    /// <summary>
    /// Accumulated pitch and yaw in degrees from Look; pitch is clamped, while yaw grows without
    /// bound.
    /// </summary>
    private float rotationX;
    private float rotationY;
    /// <summary>
    /// Set by the interact press and cleared once FixedUpdate reaches an IInteractable, so one
    /// press makes at most one Interact call; it stays set until release if nothing interactable is
    /// hit.
    /// </summary>
    private bool interacting;
    private Coroutine interactionCoroutine;
    /// <summary>
    /// Sprint and crouch lambdas are kept in fields so DisableInputActions can unsubscribe the same
    /// delegate instances.
    /// </summary>
    private System.Action<InputAction.CallbackContext> sprintPerformed, sprintCanceled, crouchPerformed, crouchCanceled;

    [SerializeField]
    private AudioSource audioSource;

    [SerializeField]
    private AudioClip walkingAudioClip;
    [SerializeField]
    private AudioClip runningAudioClip;

    [SerializeField]
    private AudioClip crouchAudioClip;

    [SerializeField]
    private AudioClip explosion;

    /// <summary>
    /// Ranges carried in the Sound broadcast to monsters on every physics step while walking or
    /// running.
    /// </summary>
    [SerializeField]
    private float walkSoundRange = 10;
    [SerializeField]
    private float runSoundRange = 20;

    [SerializeField]
    private LayerMask enemyLayer;
    [SerializeField]
    private AudioSource monologsAudioSOurce;

    [SerializeField] private AudioClip firstTImeSeeingMonster;

    [SerializeField] private AudioClip endMonolog;

    [SerializeField]
    private GameObject endScreen;
    [SerializeField]
    private GameObject endScreenElements;
    /// <summary>
    /// Makes the first-sighting monolog play only once for this Player.
    /// </summary>
    private bool firstMonster = false;
    public event System.Action OnPlayerDeathEvent;


    /// <summary>
    /// Stamina as a fraction for the slider; for example, 1.5 of 3 gives 0.5.
    /// </summary>
    public float StaminaNormalised
    {
        get
        {
            return Stamina / maxStamina;
        }
    }

    /// <summary>
    /// The player subscribes its own death handler, so any Damage that triggers the event always
    /// shows the death screen.
    /// </summary>
    private void Awake()
    {
        inputActions = new InputSystem_Actions();
        EnableInputActions();

        rigidbody = GetComponent<Rigidbody>();

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

        OnPlayerDeathEvent += OnPlayerDeath;
    }

    /// <summary>
    /// Both tools start hidden. The health slider takes raw Health, while the stamina slider takes
    /// the normalised fraction.
    /// </summary>
    private void Start()
    {
        HideTaser();
        HideReparer();

        healthBar.value = this.Health;
        staminaBar.value = StaminaNormalised;

        deathScreen.SetActive(false);
    }

    public float GetInteractionDistance()
    {
        return this.interactionDistance;
    }

    /// <summary>
    /// Every subscription here has a matching removal in DisableInputActions, so adding an action
    /// means editing both.
    /// </summary>
    private void EnableInputActions()
    {
        inputActions.Player.Enable();

        inputActions.Player.Move.Enable();
        inputActions.Player.Move.performed += Move;
        inputActions.Player.Move.canceled += Move;

        inputActions.Player.Look.Enable();
        inputActions.Player.Look.performed += Look;

        inputActions.Player.Sprint.Enable();
        // Sprint is refused while resting, and release always stops it.
        inputActions.Player.Sprint.performed += sprintPerformed = context => { isSprinting = !resting; };
        inputActions.Player.Sprint.canceled += sprintCanceled = context => { isSprinting = false; };

        inputActions.Player.Crouch.Enable();
        // Crouching shrinks the body collider, and release restores the full height.
        inputActions.Player.Crouch.performed += crouchPerformed = context => { isCrouching = true; bodyCollider.height = height / heightDevider; };
        inputActions.Player.Crouch.canceled += crouchCanceled = context => { isCrouching = false; bodyCollider.height = height; };

        inputActions.Player.Reparer.Enable();
        inputActions.Player.Reparer.performed += OnEquipReparer;

        inputActions.Player.Taser.Enable();
        inputActions.Player.Taser.performed += OnEquipTaser;

        inputActions.Player.Interact.Enable();
        inputActions.Player.Interact.performed += OnInteract;
        inputActions.Player.Interact.canceled += OnInteractionCanceled;

        inputActions.Player.LeftClick.Enable();
        inputActions.Player.LeftClick.performed += OnLeftClick;
        inputActions.Player.LeftClick.canceled += OnLeftClickCancel;
    }

    /// <summary>
    /// Called on death, at game end and on destroy; removing a handler that is already gone is a
    /// no-op for C# events.
    /// </summary>
    private void DisableInputActions()
    {
        inputActions.Player.Move.Disable();
        inputActions.Player.Move.performed -= Move;
        inputActions.Player.Move.canceled -= Move;

        inputActions.Player.Look.Disable();
        inputActions.Player.Look.performed -= Look;

        inputActions.Player.Sprint.Disable();
        inputActions.Player.Sprint.performed -= sprintPerformed;
        inputActions.Player.Sprint.canceled -= sprintCanceled;

        inputActions.Player.Crouch.Disable();
        inputActions.Player.Crouch.performed -= crouchPerformed;
        inputActions.Player.Crouch.canceled -= crouchCanceled;

        inputActions.Player.Reparer.Disable();
        inputActions.Player.Reparer.performed -= OnEquipReparer;

        inputActions.Player.Taser.Disable();
        inputActions.Player.Taser.performed -= OnEquipTaser;

        inputActions.Player.Interact.Disable();
        inputActions.Player.Interact.performed -= OnInteract;
        inputActions.Player.Interact.canceled -= OnInteractionCanceled;

        inputActions.Player.LeftClick.Disable();
        inputActions.Player.LeftClick.performed -= OnLeftClick;
        inputActions.Player.LeftClick.canceled -= OnLeftClickCancel;

        inputActions.Player.Disable();
    }

    /// <summary>
    /// Example: from 3 stamina, 3 s of sprint empties it, and resting then blocks sprinting for the
    /// 6 s needed to refill.
    /// </summary>
    private void Update()
    {
        if (isSprinting && !resting && !isCrouching)
        {
            Stamina -= Time.deltaTime;
            staminaBar.value = StaminaNormalised;
        }
        else
        {
            Stamina += (Time.deltaTime / staminiRegenDevider);
            staminaBar.value = StaminaNormalised;
            // Clamp at max and lift the resting lock.
            if (Stamina >= maxStamina)
            {
                Stamina = maxStamina;
                resting = false;
            }
        }

        // Hitting zero forces sprint off and starts the resting lock.
        if (Stamina <= 0) { isSprinting = false; resting = true; }
    }

    /// <summary>
    /// Order per physics step: monster sighting check, interaction raycast, then movement.
    /// </summary>
    private void FixedUpdate()
    {
        // On day 1 only, a 100-unit ray over all layers, including triggers, checks whether the
        // player is looking at a monster.
        if (GameplayManager.Instance.day == 1)
        {
            RaycastHit hitMonster;
            if (Physics.Raycast(camera.position, camera.transform.forward, out hitMonster, 100,
                    ~0, QueryTriggerInteraction.Collide))
            {

                // Bit test of the hit object's layer against the mask; for example, layer 8 checks
                // the bit with value 256.
                if (!firstMonster && (enemyLayer.value & (1 << hitMonster.transform.gameObject.layer)) != 0)
                {
                    monologsAudioSOurce.clip = firstTImeSeeingMonster;
                    monologsAudioSOurce.Play();
                    firstMonster = true;
                }
            }
        }
        

        RaycastHit hit;
        // All layers and trigger colliders count, so whichever collider is nearest along the view,
        // trigger or not, is the target.
        if (Physics.Raycast(camera.position, camera.transform.forward, out hit, interactionDistance,
                ~0, QueryTriggerInteraction.Collide))
        {

            // Looking at a different collider cancels the running hold and hides the bar.
            if (lastHoldingInteractable != hit.collider)
            {
                if (interactionCoroutine != null)
                {
                    StopCoroutine(interactionCoroutine);
                    interactionCoroutine = null;
                    lastHoldingInteractable = null;
                    taskProgressBar.gameObject.SetActive(false);
                }

            }
            if (interacting)
            {
                Debug.DrawLine(camera.position, camera.transform.forward * interactionDistance + camera.position, Color.blue, 2);

                if (hit.collider.TryGetComponent<IInteractable>(out IInteractable interactable))
                {
                    // Targets that are also IReparer are refused here and must be worked through
                    // the equipped reparer's left-click path; clearing interacting shows the hint
                    // once per press.
                    bool td = true;
                    if(hit.collider.TryGetComponent<IReparer>(out IReparer t))
                    {
                        SpawnPlayerInformation("Equip reparer and hold left mouse button",true);
                        td = false;
                        interacting = false;
                    }
                    if (td)
                    {
                        // First call with finishedHolding false; a positive return is a hold time
                        // in seconds, and zero or a negative value starts nothing.
                        float time = interactable.Interact(this.gameObject);
                        if (time > 0)
                        {
                            interactionCoroutine = StartCoroutine(InteractionCorutine(interactable, time));
                            lastHoldingInteractable = hit.collider;
                        }
                        interacting = false;
                    }
                    
                }

            }
        }
        else if (interactionCoroutine != null)
        {
            // The ray hit nothing, so the running hold is cancelled the same way.
            StopCoroutine(interactionCoroutine);
            interactionCoroutine = null;

            lastHoldingInteractable = null;
            taskProgressBar.gameObject.SetActive(false);
        }

        Vector3 currentVelocity = rigidbody.linearVelocity;
        // With no input, horizontal velocity is zeroed at once while vertical velocity is kept for
        // gravity, footsteps stop, and the rest is skipped.
        if (moveChange == Vector2.zero) { rigidbody.linearVelocity = new Vector3(0, currentVelocity.y, 0); audioSource.Stop(); return; }

        // Input is mapped through the yaw-only orientation, so camera pitch never tilts movement.
        Vector3 forceDir = (moveChange.x * orientation.right + moveChange.y * orientation.forward) * acceleration;

        rigidbody.AddForce(forceDir);


        // Speed is measured from velocity read before this step's AddForce.
        Vector3 horizontalVelocity = new Vector3(currentVelocity.x, 0, currentVelocity.z);
        float horizontalSpeed = horizontalVelocity.magnitude;

        // Walk is the default cap; crouch is checked after sprint, so it wins when both keys are
        // held.
        float maxSpeed = maxWalkSpeed;
        if (isSprinting && !isCrouching)
        {
            maxSpeed = maxRunSpeed;
            // Every physics step while moving broadcasts noise to monsters; crouching broadcasts
            // nothing.
            MonsterManager.Instance.BrodcastSoundToMonsters(new Sound(this.gameObject, runSoundRange));

            if(audioSource.clip != runningAudioClip || !audioSource.isPlaying)
            {
                audioSource.clip = runningAudioClip;
                audioSource.Play();
            }
        }
        if (isCrouching)
        {
            maxSpeed = maxCrouchSpeed;

            if (audioSource.clip != crouchAudioClip || !audioSource.isPlaying)
            {
                audioSource.clip = crouchAudioClip;
                audioSource.Play();
            }
        }
        // Plain walking broadcasts the smaller walkSoundRange.
        if (!isSprinting && !isCrouching)
        {
            MonsterManager.Instance.BrodcastSoundToMonsters(new Sound(this.gameObject, walkSoundRange));

            if (audioSource.clip != walkingAudioClip || !audioSource.isPlaying)
            {
                audioSource.clip = walkingAudioClip;
                audioSource.Play();
            }
        }

        // Only horizontal speed is capped, keeping direction and vertical velocity; for example, a
        // speed of 4 with a cap of 3 is scaled down to 3.
        if (horizontalSpeed > maxSpeed)
        {
            Vector3 limitedHorizontalVelocity = horizontalVelocity.normalized * maxSpeed;
            rigidbody.linearVelocity = new Vector3(limitedHorizontalVelocity.x, currentVelocity.y, limitedHorizontalVelocity.z);
        }
    }

    private void Move(InputAction.CallbackContext context)
    {
        moveChange = context.ReadValue<Vector2>();
    }

    /// <summary>
    /// Mouse delta times sensitivity accumulates into the angles; the camera gets pitch and yaw,
    /// the orientation gets yaw only.
    /// </summary>
    private void Look(InputAction.CallbackContext context)
    {
        Vector2 look = context.ReadValue<Vector2>();

        // Subtracting y makes moving the mouse up pitch the camera up.
        rotationX -= look.y * sensitivityY;
        rotationY += look.x * sensitivityX;

        rotationX = Mathf.Clamp(rotationX, minXLookAngle, maxXLookAngle);

        camera.localRotation = Quaternion.Euler(rotationX, rotationY, 0);
        orientation.localRotation = Quaternion.Euler(0, rotationY, 0);
    }

    /// <summary>
    /// Health can fall below zero, and the death event fires on every Damage call that leaves it at
    /// or below zero.
    /// </summary>
    public void Damage(int damage)
    {
        this.Health -= damage;
        healthBar.value = this.Health;
        if (Health <= 0)
        {
            OnPlayerDeathEvent?.Invoke();
        }
    }

    /// <summary>
    /// Shows the death screen, stops all input and frees the cursor so the UI can be clicked.
    /// </summary>
    private void OnPlayerDeath()
    {
        deathScreen.SetActive(true);
        DisableInputActions();
        Cursor.lockState = CursorLockMode.None;
        Cursor.visible = true;
    }

    public void GiveTaser()
    {
        hasTaser = true;
    }
    public void GiveReparer()
    {
        this.hasReparer = true;
    }

    /// <summary>
    /// Toggle: it needs ownership, a second press hides the reparer, and equipping it hides the
    /// taser first so only one tool shows.
    /// </summary>
    private void OnEquipReparer(InputAction.CallbackContext context)
    {
        if (!hasReparer)
            return;

        if (reparer.gameObject.activeInHierarchy)
        {
            HideReparer();
            return;
        }

        if (taser.gameObject.activeInHierarchy) { HideTaser(); }

        reparer.gameObject.SetActive(true);

    }

    private void HideReparer()
    {
        reparer.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Same toggle rules as OnEquipReparer, with the tools swapped.
    /// </summary>
    private void OnEquipTaser(InputAction.CallbackContext context)
    {
        if (!hasTaser)
            return;

        if (taser.gameObject.activeInHierarchy)
        {
            HideTaser();
            return;
        }

        if (reparer.gameObject.activeInHierarchy) { HideReparer(); }

        taser.gameObject.SetActive(true);
    }

    private void HideTaser()
    {
        taser.gameObject.SetActive(false);
    }
 
    /// <summary>
    /// Clearing lastHoldingInteractable makes the next FixedUpdate treat the target as new, so
    /// pressing again stops a hold that is already running.
    /// </summary>
    private void OnInteract(InputAction.CallbackContext context)
    {
        Debug.Log("Interacting");
        interacting = true;
        lastHoldingInteractable = null;
    }

    /// <summary>
    /// Releasing the key before the hold ends cancels it, so the completion call never happens.
    /// </summary>
    private void OnInteractionCanceled(InputAction.CallbackContext context)
    {
        interacting = false;
        if (interactionCoroutine == null) { return; }

        StopCoroutine(interactionCoroutine);
        taskProgressBar.gameObject.SetActive(false);
        interactionCoroutine = null;

        lastHoldingInteractable = null;
    }

    /// <summary>
    /// Public so Reparer can run it too. It fills the bar over duration seconds of frame time, then
    /// makes the completion call; for example, with a duration of 5 the value reaches 1 after about
    /// 5 s. At the end it clears Player's handle even when Reparer started the coroutine.
    /// </summary>
    public IEnumerator InteractionCorutine(IInteractable interactable, float duration)
    {
        taskProgressBar.gameObject.SetActive(true);
        for (float time = 0; time <= duration; time += Time.deltaTime)
        {
            taskProgressBar.value = time / duration;
            yield return null;
        }

        interactable.Interact(this.gameObject, true);
        taskProgressBar.gameObject.SetActive(false);

        interactionCoroutine = null;
    }

    public void HideTaskProgressBar()
    {
        taskProgressBar.gameObject.SetActive(false);
    }

    public void Stun()
    {
    }

    /// <summary>
    /// Missing tool references skip both; taser use takes priority over the reparer.
    /// </summary>
    private void OnLeftClick(InputAction.CallbackContext context)
    {
        if(taser == null) { return; }
        if(reparer == null) { return; }

        if (taser.gameObject.activeInHierarchy) { taser.Use(); return; }

        if (reparer.gameObject.activeInHierarchy) { reparer.Use(); }

    }

    /// <summary>
    /// Release forwards UseCancel to whichever tool is active.
    /// </summary>
    private void OnLeftClickCancel(InputAction.CallbackContext context)
    {
        if(taser == null) { return; }
        if(reparer == null) { return; }

        if (taser.gameObject.activeInHierarchy) { taser.UseCancel(); return; }

        if (reparer.gameObject.activeInHierarchy) { reparer.UseCancel(); }
    }

    public void LoadMainMenu()
    {
        GameManager.Instance.LoadMainMenu();
    }
    public void RestartDay()
    {
        GameplayManager.Instance.RestartDay();
    }

    /// <summary>
    /// The removal handler is subscribed before the SurviveTask one, so the task leaves its list
    /// and the UI is rebuilt before GameEnd runs. A new task adds just one UI line instead of
    /// rebuilding the list.
    /// </summary>
    public void AsignTask(Task task, bool optional = false)
    {
        SpawnPlayerInformation("New task acquired");
        if (optional)
        {
            task.OnTaskCompleted += (t) =>
            {
                SpawnPlayerInformation("Task completed");
                TasksOPtional.Remove(t);
                UpdateDescriptionsOfTasks();
            };
            TasksOPtional.Add(task);
        }
        else
        {
            task.OnTaskCompleted += (t) =>
            {
                SpawnPlayerInformation("Task completed");
                Tasks.Remove(t);
                UpdateDescriptionsOfTasks();
            };
            if (task is SurviveTask)
            {
                task.OnTaskCompleted += (t) => GameEnd();
            }
            Tasks.Add(task);
            Debug.Log("ADD TASK");
        }
        
        // Any description change rebuilds the whole task list UI.
        task.OnDescriptionUpdateEvent += UpdateDescriptionsOfTasks;
        GameObject taskText = Instantiate(tasksTextPrefab, tasksUI);
        taskText.GetComponent<TMP_Text>().text = task.GetDescription();

    }

    /// <summary>
    /// Input stops before the end screen shows; a coroutine then waits for the end monolog.
    /// </summary>
    private void GameEnd()
    {
        DisableInputActions();
        endScreen.SetActive(true);

        monologsAudioSOurce.clip = endMonolog;
        monologsAudioSOurce.Play();

        StartCoroutine(WaitForMonologTOFinishENd());
    }

    public void ExitGame(){ GameManager.Instance.Exit(); }


    /// <summary>
    /// Polls every frame until the monolog stops, then plays the explosion on the footstep source
    /// and reveals the remaining end-screen elements.
    /// </summary>
    IEnumerator WaitForMonologTOFinishENd()
    {
        while(monologsAudioSOurce.isPlaying)
            yield return null;

        audioSource.clip = explosion;
        audioSource.Play();
        endScreenElements.SetActive(true);
    }

    /// <summary>
    /// Interaction hints go centred under their own parent; other messages go left-aligned under
    /// the general parent.
    /// </summary>
    public void SpawnPlayerInformation(string text, bool interactionTExt = false)
    {
        GameObject infText = Instantiate(fadingText, interactionTExt? informationTextInteractionParent : informationTextParent);
        infText.transform.localPosition = Vector3.zero;

        infText.GetComponent<TMP_Text>().alignment = interactionTExt ? TextAlignmentOptions.Center : TextAlignmentOptions.MidlineLeft;

        infText.GetComponent<TMP_Text>().text = text;
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so old and new lines briefly coexist; required
    /// tasks are listed before optional ones.
    /// </summary>
    public void UpdateDescriptionsOfTasks()
    {
        foreach (Transform t in tasksUI)
        {
            Destroy(t.gameObject);
        }

        foreach (Task task in Tasks)
        {
            GameObject taskText = Instantiate(tasksTextPrefab, tasksUI);
            taskText.GetComponent<TMP_Text>().text = task.GetDescription();
        }
        foreach (Task task in TasksOPtional)
        {
            GameObject taskText = Instantiate(tasksTextPrefab, tasksUI);
            taskText.GetComponent<TMP_Text>().text = task.GetDescription();
        }
    }


    private void OnDestroy()
    {
        DisableInputActions();
    }


    /// <summary>
    /// Adds one unit, creating the key on the first pickup.
    /// </summary>
    public void AddMaterial(ItemType type)
    {
        if(materials.ContainsKey(type))
            materials[type] += 1;
        else
            materials.Add(type, 1);

        SpawnPlayerInformation("Picked up " + type.ToString());
    }

    /// <summary>
    /// Spends number units only if enough are held; otherwise it shows a hint and returns false
    /// with no change. For example, spending 3 of 3 iron leaves 0, removes the key and shows the
    /// out-of message.
    /// </summary>
    public bool GetMaterial(ItemType type, int number = 1)
    {
        if(!materials.ContainsKey(type))
        {
            SpawnPlayerInformation("You don't have any " + type.ToString() + ". You need " + number, true);
            return false;
        }

        if(materials[type] < number)
        {
            SpawnPlayerInformation("You have " + materials[type] + "/" + number + " of " + type.ToString(), true);
            return false;
        }

        materials[type] -= number;
        if(materials[type] <= 0)
        {
            materials.Remove(type);
            SpawnPlayerInformation("You are now out of " + type.ToString());
        }
        return true;
    }
    /// <summary>
    /// Same checks and messages as GetMaterial but spends nothing, so a caller can check before a
    /// hold and spend when it completes.
    /// </summary>
    public bool CheckForMaterial(ItemType type, int number = 1)
    {
        if(!materials.ContainsKey(type))
        {
            SpawnPlayerInformation("You don't have any " + type.ToString() + ". You need " + number, true);
            return false;
        }

        if(materials[type] < number)
        {
            SpawnPlayerInformation("You have " + materials[type] + "/" + number + " of " + type.ToString(), true);
            return false;
        }

        return true;
    }

    public void SetMaterials(Dictionary<ItemType, int> maters)
    {
        // Keeps a copy, so spending or picking up does not alter the caller's saved set.
        this.materials = new Dictionary<ItemType, int>(maters);
    }

    /// <summary>
    /// Returns a new dictionary, so a saved set never shares counts with the live one.
    /// </summary>
    public Dictionary<ItemType, int> GetMaterialsCopy()
    {
        Dictionary<ItemType, int> copy = new();

        foreach (ItemType itemType in this.materials.Keys)
        {
            copy.Add(itemType, this.materials[itemType]);
        }
        return copy;
    }
    public bool GetHasTaser()
    {
        return this.hasTaser;
    }

    public bool GetHasReparer()
    {
        return this.hasReparer;
    }

    /// <summary>
    /// These setters change ownership only, not which tool is currently shown.
    /// </summary>
    public void SetHasTaser(bool b)
    {
        this.hasTaser = b;
    }

    public void SetHasReparer(bool b)
    {
        this.hasReparer = b;
    }
}
