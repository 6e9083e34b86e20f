/*
 * Drives the locally owned character. Update turns raw axis input into camera-relative movement,
 * applies scaled gravity and jumps, sets animator parameters and reaction triggers, and copies the
 * resulting state into the two sync request components. A background loop started in Start
 * compares those copies with the last sent values and calls DefaultRequest only when something
 * changed. Start and Update return early unless GameView.IsMine(name) holds, so other players'
 * characters get no input handling and no sync loop.
 */
using System.Collections;
using System.Threading;
using UnityEngine;
[RequireComponent(typeof(CameraLookAt))]
public class Character01Controller : MonoBehaviour
{
    public CharacterController characterController;
    public Transform userCamera;
    public float speed = 3f;
    public float turnSmoothTime = 0.1f;
    /// <summary>
    /// SmoothDampAngle state passed by ref every frame; it carries the turning speed from one frame
    /// to the next.
    /// </summary>
    public float turnSmoothVelocity;
    public Animator animator;

    Transform groundCheck;
    float groundDistance = 0.1f;
    LayerMask groundMask;
    float gravity = -9.81f;
    float jumpHeight = 3f;
    Vector3 velocity;
    bool isGrounded;

    /// <summary>
    /// Position and yaw most recently sent. SyncPosition compares against these, so small moves add
    /// up until one send covers them: two 0.06 steps send nothing at the first poll, then 0.12 away
    /// sends.
    /// </summary>
    Vector3 lastPosition;
    float lastRotationY;
    /// <summary>
    /// Written at the end of each Update and read by the background loop, which therefore sees the
    /// frame's final pose.
    /// </summary>
    Vector3 tempLastPosition;
    float tempLastRotationY;
    SyncPositionRequest syncPositionRequest;
    SyncAnimationRequest syncAnimationRequest;
    MainPanel mainPanel;
    string reactionName;
    void Start()
    {
        if (!GameView.IsMine(name)) return;
        groundCheck = transform;
        characterController = GetComponent<CharacterController>();
        animator = GetComponent<Animator>();
        groundMask = LayerMask.GetMask("Ground");
        mainPanel = GameObject.Find("MainPanel(Clone)").GetComponent<MainPanel>();
        syncAnimationRequest = GameObject.Find("RequestsAndEventsController").GetComponent<SyncAnimationRequest>();
        syncPositionRequest = GameObject.Find("RequestsAndEventsController").GetComponent<SyncPositionRequest>();
        lastPosition = transform.position;
        lastRotationY = transform.eulerAngles.y;
        // Background loop polls every 30 ms and sends only on change, until this character is
        // destroyed. IsBackground keeps it from holding the process open.
        new Thread(() =>
        {
            while (this != null)
            {
                SyncPosition();
                SyncAnimation();
                Thread.Sleep(30);
            }
        })
        { IsBackground = true }
        .Start();
    }
    void Update()
    {
        if (!GameView.IsMine(name)) return;
        isGrounded = Physics.CheckSphere(groundCheck.position, groundDistance, groundMask);

        float horizontal = Input.GetAxisRaw("Horizontal");
        float vertical = Input.GetAxisRaw("Vertical");
        // GetAxisRaw gives -1, 0 or 1 per axis, so the normalized length is 0 or 1. The threshold
        // only filters out no input, and diagonals move no faster.
        Vector3 dir = new Vector3(horizontal, 0f, vertical).normalized;

        if (dir.magnitude >= 0.1f)
        {
            // Input direction as a yaw relative to the camera: pressing right gives Atan2(1,0) =
            // 90°, so with camera yaw 30° the target is 120°.
            float targetAngle = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg + userCamera.eulerAngles.y;
            float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref turnSmoothVelocity, turnSmoothTime);
            transform.rotation = Quaternion.Euler(0f, angle, 0f);

            Vector3 moveDir = Quaternion.Euler(0f, targetAngle, 0f) * Vector3.forward;
            characterController.Move(moveDir.normalized * speed * Time.deltaTime);

        }

        if (isGrounded && velocity.y < 0f)
        {
            // Grounded and falling: holds a small fixed downward speed instead of letting fall
            // speed keep growing while standing, and ends the jump state.
            velocity.y = -1.5f;
            animator.SetBool("Jump", false);
            syncAnimationRequest.isJump = false;
        }

        if (Input.GetButtonDown("Jump") && isGrounded)
        {
            if (mainPanel.sendReactionName != "")
            {
                animator.ResetTrigger(mainPanel.sendReactionName);
                mainPanel.sendReactionName = "";
            }
            animator.SetBool("Jump", true);
            syncAnimationRequest.isJump = true;
            // v = sqrt(3 * 2.5 * 9.81) ≈ 8.58 units/s. Against the 2.5-scaled gravity below, this
            // peaks at 73.575 / 49.05 = 1.5 units, half of jumpHeight.
            velocity.y = Mathf.Sqrt(jumpHeight * -2.5f * gravity);
        }

        // Gravity is scaled by 2.5 here as in the jump formula, giving 24.525 units/s² of fall. It
        // applies every frame, even grounded, which the grounded reset above offsets.
        velocity.y += gravity * Time.deltaTime * 2.5f;
        characterController.Move(velocity * Time.deltaTime);

        // Horizontal input is checked first, so a diagonal reports Mathf.Abs(horizontal) as Speed.
        // In the air none of these branches run and Speed keeps its last value.
        if (Mathf.Abs(horizontal) != 0 && isGrounded)
        {
            GameManager.GetInstance().onSoundManagerPlay?.Invoke("PlayerRun");
            if (mainPanel.sendReactionName != "")
            {
                animator.ResetTrigger(mainPanel.sendReactionName);
                mainPanel.sendReactionName = "";
            }
            animator.SetFloat("Speed", Mathf.Abs(horizontal));
            syncAnimationRequest.speed = Mathf.Abs(horizontal);
        }
        else if (Mathf.Abs(vertical) != 0 && isGrounded)
        {
            GameManager.GetInstance().onSoundManagerPlay?.Invoke("PlayerRun");
            if (mainPanel.sendReactionName != "")
            {
                animator.ResetTrigger(mainPanel.sendReactionName);
                mainPanel.sendReactionName = "";
            }
            animator.SetFloat("Speed", Mathf.Abs(vertical));
            syncAnimationRequest.speed = Mathf.Abs(vertical);
        }
        else if (Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0 && isGrounded)
        {
            GameManager.GetInstance().onSoundManagerStop?.Invoke("PlayerRun");
            animator.SetFloat("Speed", 0);
            syncAnimationRequest.speed = 0;
        }
        // A reaction plays only when standing still on the ground after a click. The click flag is
        // cleared but sendReactionName stays set, so the next move or jump resets the trigger and
        // clears the name.
        if (isGrounded && Mathf.Abs(horizontal) == 0 && Mathf.Abs(vertical) == 0 && mainPanel.isReactionButtionClicked && mainPanel.sendReactionName != "")
        {
            animator.SetTrigger(mainPanel.sendReactionName);
            syncAnimationRequest.reactionName = mainPanel.sendReactionName;
            mainPanel.isReactionButtionClicked = false;
        }
        tempLastPosition = transform.position;
        tempLastRotationY = transform.eulerAngles.y;
    }
    void SyncAnimation()
    {
        // Sends when the jump flag or speed differs from what was last sent, or a reaction is
        // pending; clearing reactionName afterwards makes each reaction go out once.
        if (syncAnimationRequest.lastIsJump != syncAnimationRequest.isJump || syncAnimationRequest.lastSpeed != syncAnimationRequest.speed || syncAnimationRequest.reactionName != null)
        {
            syncAnimationRequest.DefaultRequest();
            syncAnimationRequest.lastSpeed = syncAnimationRequest.speed;
            syncAnimationRequest.lastIsJump = syncAnimationRequest.isJump;
            syncAnimationRequest.reactionName = null;
        }
    }
    void SyncPosition()
    {
        // 두 위치간의 차이가 0.1f보다 커야됨
        if (Vector3.Distance(tempLastPosition, lastPosition) > 0.1f || tempLastRotationY != lastRotationY)
        {
            syncPositionRequest.position = tempLastPosition;
            syncPositionRequest.localRotationY = tempLastRotationY;
            lastPosition = tempLastPosition;
            lastRotationY = tempLastRotationY;
            syncPositionRequest.DefaultRequest();
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("QuizWarp") && GameView.IsMine(name))
        {
            // An enabled CharacterController can override a direct transform.position write, so it
            // is turned off for the teleport to the trigger's first child and re-enabled after 0.5
            // s.
            gameObject.GetComponent<CharacterController>().enabled = false;
            gameObject.transform.position = other.transform.GetChild(0).transform.position;
            StartCoroutine("EnableCharacterController");
        }
    }
    IEnumerator EnableCharacterController()
    {
        yield return new WaitForSeconds(0.5f);
        GetComponent<CharacterController>().enabled = true;
    }
}
