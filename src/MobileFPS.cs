/*
 * First-person controller that moves a CharacterController from keyboard axes and turns with the
 * mouse. Each unpaused Update picks walk or crouch speed (slower while InWeb, zero while
 * FallingHolder reports falling), sets head-bob speeds, then moves and looks as isAllowedToMove,
 * AbleToMove and CamK permit. Afterwards it either carries the player by ElevatorObj's per-frame
 * displacement or applies a constant fall when no ground is found. rotationX holds camera pitch
 * apart from the camera transform, so the reset methods resync it to keep mouse look from snapping
 * back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MobileFPS : MonoBehaviour
{
    public Transform playerCamera;
    public CharacterController characterController;
    public Camera playerCamera2;
    public Transform CamPivot;
    public float moveSpeed = 5f;
    public float SpeedMove = 6f;
    public float SpeedMoveCrouch = 6f;

    public float FallSpeed = 9.81f;

    public bool isMoving;
    private Vector3 moveDirection = Vector3.zero;
    public float cameraRotationSpeed = 2f;
    public float maxXRotation = 80f;
    public float minXRotation = -80f;

    public Animation CameraAnim;
    public bool RotateXReser;
    public float rotationX;
    public float SpeedFade;
    public bool IsCrouched;
    public bool isAllowedToMove = true;
    public bool AbleToMove = true;
    public bool CanFade;
    public bool CamK = true;
    public bool InWeb;
    public Transform groundCheck;
    public float groundCheckRadius = 0.1f;
    public LayerMask groundLayerMask;
    public FallingHolder FallingHolder;
    public PlayerStatus PS;
    public Days SystemDay;
    public AtticSpider AtticSpider;
    public GameObject PlayerStuff;
    public bool InElev;
    public float ElevatorYAxis;
    public Vector3 LastElevPos;
    public GameObject ElevatorObj;
    public bool WasOnPlatform;
    void Start()
    {
        Cursor.visible = false;
    }
    /// <summary>
    /// Awake runs before Start, so the saved sensitivity (default 2) is in place before the first
    /// frame.
    /// </summary>
    void Awake()
    {

        cameraRotationSpeed = PlayerPrefs.GetFloat("sensitivity", 2);

        Cursor.lockState = CursorLockMode.Locked;
        Cursor.visible = false;

    }
    void Update()
    {


        // Set before the pause check so InWeb applies as soon as it changes: 6 and 2.8 normally, 1
        // and 0.3 in a web.
        SpeedMove = InWeb ? 1f : 6f;
        SpeedMoveCrouch = InWeb ? 0.3f : 2.8f;
        // While paused, movement, look, elevator carry and falling are all skipped.
        if (Paused.IsPaused) return;


        // Ground test uses only the Default and Noisy layers; Default is layer 0, so the mask is
        // bit 0 plus Noisy's bit.
        int groundMask = (1 << LayerMask.NameToLayer("Default")) |
                (1 << LayerMask.NameToLayer("Noisy"));

        bool grounded = Physics.CheckSphere(groundCheck.position, groundCheckRadius, groundMask);

       // Euler x comes back in 0..360, so 350 becomes -10 and eases toward 0 by
       // SpeedFade*deltaTime each frame. GetMouseInput later rewrites pitch from rotationX, so the
       // fade shows only while mouse look is off.
       if(CanFade)
        {
            Transform cam = playerCamera;
            float currentX = cam.localEulerAngles.x;
            if (currentX > 180f) currentX -= 360f;
            float t = Mathf.Clamp01(SpeedFade * Time.deltaTime);
            Vector3 e = cam.localEulerAngles;
            cam.localEulerAngles = new Vector3(Mathf.Lerp(currentX, 0f, t), e.y, e.z);
        }



        float bobSpeed;
        if (!IsCrouched)
        {
            
             // A falling player keeps head bob but gets zero move speed.
             moveSpeed = FallingHolder.isFalling ? 0f : SpeedMove;
            bobSpeed = 1f;
        }
        else
        {
            moveSpeed = FallingHolder.isFalling ? 0f : SpeedMoveCrouch;
            bobSpeed = 0.7f;
        }

        // All three bob clips share one speed: 1 standing, 0.7 crouched.
        CameraAnim["HeadBobAnimation"].speed = bobSpeed;
        CameraAnim["HeadBobAnimation2"].speed = bobSpeed;
        CameraAnim["HeadBobAnimation3"].speed = bobSpeed;


        // isAllowedToMove false blocks both walking and looking; AbleToMove false blocks only
        // walking, with looking still gated by CamK.
        if (!isAllowedToMove)
        {
            CameraAnim.CrossFade("idle");
        }
        else
        {
            if(!AbleToMove)
            {
                CameraAnim.CrossFade("idle");
            }
            else
            {
                MoveFromInput();
            }
            if(CamK)
            GetMouseInput();
        }
        // Clearing WasOnPlatform off the elevator makes the next boarding record a fresh
        // LastElevPos instead of applying all the distance the platform moved meanwhile.
        if (!InElev) WasOnPlatform = false;
        if (InElev)
        {
            Vector3 platformPos = ElevatorObj.transform.position;


            if (!WasOnPlatform)
            {
                LastElevPos = platformPos;
                WasOnPlatform = true;
            }

            // Carries the player by the platform's movement since last frame; a platform going
            // from y 2.00 to 2.05 lifts the player 0.05. No fall is applied while InElev.
            Vector3 Platdelta = platformPos - LastElevPos;
            characterController.Move(Platdelta);

            moveDirection.y = 0f;
            LastElevPos = ElevatorObj.transform.position;
        }
       else if (!grounded && !characterController.isGrounded)
        {
            // Falls only when both the sphere check and the controller report no ground, at a
            // constant FallSpeed per second with no acceleration.
            characterController.Move(Vector3.down * FallSpeed * Time.deltaTime);
        }
    }

    private void MoveFromInput()
    {

        // SmoothM set to 1 selects smoothed axes; any other value uses raw axes for instant starts
        // and stops.
        Vector3 inputDirection = PlayerPrefs.GetInt("SmoothM") == 1
            ? new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"))
            : new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical"));

        // Input (1,0,1) has length about 1.414 and becomes about (0.707,0,0.707), so diagonal
        // speed matches straight speed.
        if (inputDirection.magnitude > 1f)
            inputDirection.Normalize();

        // Converts to world space through the player's yaw, so W always moves where the body
        // faces.
        moveDirection = transform.TransformDirection(inputDirection * moveSpeed);
        isMoving = moveDirection.magnitude > 0f;

        if (!isMoving)
            moveDirection = Vector3.zero;

        characterController.Move(moveDirection * Time.deltaTime);

        if (Input.GetAxis("Horizontal") != 0f)
        {
            string anim = HeadBobForDay();
            if (anim != null) CameraAnim.CrossFade(anim);
        }
        // Vertical input returns early, so idle plays only when both axes read zero.
        if (Input.GetAxis("Vertical") != 0f)
        {
            string anim = HeadBobForDay();
            if (anim != null) CameraAnim.CrossFade(anim);
            return;
        }
        else if (Input.GetAxis("Horizontal") == 0f)
        {
            CameraAnim.CrossFade("idle");
        }
    }

    /// <summary>
    /// Without Limping set to 1 the normal bob plays; with it, day 3 and days 4 to 5 use limping
    /// clips, and a day outside 1 to 6 returns null so the current clip keeps playing.
    /// </summary>
    private string HeadBobForDay()
    {
        if (PlayerPrefs.GetInt("Limping") != 1) return "HeadBobAnimation";
        float day = SystemDay.CurrentDay;
        if (day == 1f || day == 2f || day == 6f) return "HeadBobAnimation";
        if (day == 3f) return "HeadBobAnimation2";
        if (day == 4f || day == 5f) return "HeadBobAnimation3";
        return null;
    }
    private void GetMouseInput()
    {
     

        float horizontal = Input.GetAxis("Mouse X");
     

        // Pitch accumulates in rotationX and is clamped to minXRotation..maxXRotation (-80..80 by
        // default); yaw turns the whole body, which steers movement.
        rotationX -= Input.GetAxis("Mouse Y") * cameraRotationSpeed;
        if (rotationX < minXRotation)
        {
            rotationX = minXRotation;
        }
        else if (rotationX > maxXRotation)
        {
            rotationX = maxXRotation;
        }

      
        playerCamera.localRotation = Quaternion.Euler(rotationX,0, 0);
        transform.rotation *= Quaternion.Euler(0, horizontal * cameraRotationSpeed, 0);
    }
    /// <summary>
    /// Sets moveDirection and isMoving from raw axes but moves nothing; ApplyFinalMovements applies
    /// the result.
    /// </summary>
    private void HandlePlayerMovement(bool isGrounded)
    {
        // Get raw input for responsive movement

        Vector3 inputDirection = new Vector3(Input.GetAxisRaw("Horizontal"), 0f, Input.GetAxisRaw("Vertical"));

        // Normalize input to prevent faster diagonal movement
        if (inputDirection.magnitude > 1f)
        {
            inputDirection.Normalize();
        }

        // Transform input direction to world space and apply move speed
        moveDirection = transform.TransformDirection(inputDirection * moveSpeed);
        isMoving = moveDirection.magnitude > 0f;


       
    }

    /// <summary>
    /// Same as HandlePlayerMovement but with smoothed axes.
    /// </summary>
    private void HandlePlayerMovementS(bool isGrounded)
    {
        
            // Get input directly from joystick


            Vector3 inputDirection = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));

        
            // Normalize input to prevent faster diagonal movement
            if (inputDirection.magnitude > 1f)
            {
                inputDirection.Normalize();
            }
         

            // Transform input direction to world space and apply move speed
            moveDirection = transform.TransformDirection(inputDirection * moveSpeed);
            isMoving = moveDirection.magnitude > 0f;


        
        }
    


    
    /// <summary>
    /// Scales by deltaTime, so it gives the right speed only when called once per frame.
    /// </summary>
    public void ApplyFinalMovements()
    {
       
        if (!isMoving)
        {
            moveDirection = Vector3.zero;
        }

        characterController.Move(moveDirection * Time.deltaTime);
    }
    /// <summary>
    /// Checks only the controller's isGrounded, unlike Update's combined test.
    /// </summary>
    public void HandleVerticalMovement()
    {

        // Apply custom gravity to ensure player stays grounded
        if (!characterController.isGrounded)
        {
            characterController.Move(Vector3.down * FallSpeed * Time.deltaTime);
        }
    }

    /// <summary>
    /// Changes sensitivity for this session only; nothing here writes it to PlayerPrefs.
    /// </summary>
    public void AdjustSpeed(float newSpeed)
    {
        
        cameraRotationSpeed = newSpeed;
    }
    /// <summary>
    /// Starts the pitch fade in Update; nothing in this class turns it off again.
    /// </summary>
    public void ReserRotation()
    {
        CanFade = true;

    }
    public void DragHead()
    {
        StartCoroutine(DragHeadTimer());
    }
    /// <summary>
    /// Stops mouse look for 0.35 s while the camera is moved elsewhere, then takes the camera's
    /// pitch (wrapped to -180..180) into rotationX so look resumes without snapping back.
    /// </summary>
    IEnumerator DragHeadTimer()
    {
        CamK = false;
        yield return new WaitForSeconds(0.35f); // delay before applying
        rotationX = playerCamera.localEulerAngles.x;
        if (rotationX > 180f) rotationX -= 360f;
        playerCamera.localRotation = Quaternion.Euler(rotationX, 0f, 0f);
        CamK = true; 
    }
    public void ResetRotationSlendrina()
    {
        // Temporarily disable camera shake so it doesn't fight the rotation
        CameraAnim.enabled = false;

        // Takes the current pitch into rotationX and zeroes the camera's yaw and roll.
        rotationX = playerCamera.localEulerAngles.x;
        if (rotationX > 180f) rotationX -= 360f;

        // Apply to the camera (pitch only)
        playerCamera.localRotation = Quaternion.Euler(rotationX, 0f, 0f);

        // Re-enable the head bob
        CameraAnim.enabled = true;
    }
    /// <summary>
    /// rotationX and the camera are both zeroed, because the next GetMouseInput would otherwise
    /// restore the old pitch.
    /// </summary>
    public void ResetRotation()
    {
        // Temporarily disable camera shake so it doesn't fight the rotation
        CameraAnim.enabled = false;

        // Level the pitch (X-axis)
        rotationX = 0f;

       

        // Apply to the camera (no vertical look)
        playerCamera.localRotation = Quaternion.Euler(0f, 0f, 0f);

        // Re-enable the head bob
        CameraAnim.enabled = true;
    }
    public void OnControllerColliderHit(ControllerColliderHit hit)
    {
        Rigidbody body = hit.collider.GetComponent<Rigidbody>();

        // Skips hits where the player moves mostly downward (y below -0.2), as when standing on a
        // body; others get 3.6 times the horizontal move direction as velocity, with vertical
        // velocity zeroed.
        if (body != null && !body.isKinematic &&  hit.moveDirection.y >= -0.2f)
        {
            body.linearVelocity = new Vector3(hit.moveDirection.x * 3.6f, 0f, hit.moveDirection.z * 3.6f);
        }
    }
}
