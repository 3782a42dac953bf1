/*
 * Keeps the camera at an offset from the player and turns it to look at them. When
 * CharacterMovement.xAxis flips, the offset swings from offsetX to offsetZ, or back, over several
 * frames.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public Transform player;
    public Vector3 offsetX;
    public Vector3 offsetZ;
    public float smoothSpeed = 2f;
    public float rotationSpeed = 20f;
    public float orbitDuration = 20f;

    private CharacterMovement characterMovement;
    private Vector3 currentOffset;
    private Vector3 targetOffset;
    private float orbitProgress;
    private bool isOrbiting;

    private void Start()
    {
        characterMovement = player.GetComponent<CharacterMovement>();
        currentOffset = offsetX;
        targetOffset = offsetX;
    }

    private void Update()
    {
        // The offset is picked every frame from the axis flag, so a flip made by any script starts
        // a new swing.
        Vector3 newOffset = characterMovement.xAxis ? offsetX : offsetZ;

        if (newOffset != targetOffset)
        {
            targetOffset = newOffset;
            // Resetting progress on every new target means a flip during a swing starts again from
            // the current offset.
            orbitProgress = 0f;
            isOrbiting = true;
        }

        if (isOrbiting)
        {
            orbitProgress += Time.deltaTime / orbitDuration;
            // Slerp runs from the offset already moved, not from the start, so the swing eases
            // out; with orbitDuration 20 the progress reaches 1 after 20 seconds.
            currentOffset = Vector3.Slerp(currentOffset, targetOffset, orbitProgress);

            if (orbitProgress >= 1f)
            {
                currentOffset = targetOffset;
                isOrbiting = false;
            }
        }

        Vector3 desiredPosition = player.position + currentOffset;
        // Vector3.Lerp clamps t to 0..1, so a smoothSpeed of 1 or more, such as the default 2,
        // puts the camera exactly at the desired position each frame.
        transform.position = Vector3.Lerp(transform.position, desiredPosition, smoothSpeed);

        Quaternion lookRotation = Quaternion.LookRotation(player.position - transform.position);
        transform.rotation = Quaternion.Slerp(transform.rotation, lookRotation, rotationSpeed * Time.deltaTime);
    }
}
