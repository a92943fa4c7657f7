/*
 * Drives the camera while hiding: normally mouse X turns it about the vertical axis, and during a
 * jumpscare it swings toward whichever enemy PlayerStatus names. Rotation resets to the configured
 * Euler angles on Start and each time the component is enabled. Nothing updates while paused.
 */
using UnityEngine;

public class HidingCamera : MonoBehaviour
{
    public float cameraRotationSpeed = 2f;
    public Transform playerCamera;
    private float rotationY = 0f;
    public float XReser = 180f;
    public float YReser = 180f;
    public float ZReser = -180f;
    public PlayerStatus Status;
    public GameObject Granny;
    public GameObject Grandpa;

    void Start()
    {
        ResetRotation();
    }

    void OnEnable()
    {
        ResetRotation();
    }

    void Update()
    {
        if (Paused.IsPaused)
            return;

        // Sensitivity is reread every frame, so a changed setting applies at once; 2 is used when
        // none is stored.
        cameraRotationSpeed = PlayerPrefs.GetFloat("sensitivity", 2f);

        if (!Status.IsJumpscared)
        {
            GetMouseInput();
        }
        else
        {
            // Granny wins if both look flags are set; with neither, the camera is left as it is.
            GameObject target = Status.LookAtGranny ? Granny :
                                 Status.LookAtGrandpa ? Grandpa :
                                 null;

            if (target == null)
                return;

            // Turns at most 15 radians per second toward the target; at 60 fps that is 0.25
            // radians per frame.
            Vector3 direction = Vector3.RotateTowards(
                playerCamera.forward,
                target.transform.position - playerCamera.position,
                Time.deltaTime * 15f,
                0f
            );

            playerCamera.rotation = Quaternion.LookRotation(direction);
        }
    }

    void GetMouseInput()
    {
        // Only yaw accumulates; pitch and roll are set to zero, so the XReser and ZReser of a
        // reset last only until the next unpaused, non-jumpscare frame.
        rotationY += Input.GetAxis("Mouse X") * cameraRotationSpeed;
        playerCamera.localRotation = Quaternion.Euler(0f, rotationY, 0f);
    }

    void ResetRotation()
    {
        rotationY = YReser;
        playerCamera.localRotation = Quaternion.Euler(XReser, YReser, ZReser);
    }
}
