/*
 * Lets another actor use the door held by PCT. GrannyAttempts restarts the locked-door clip and
 * sound, and GrannySmackDoor drops both sprint objects and renames them to No.
 */
using UnityEngine;

public class PrisondoorGranny : MonoBehaviour
{
    public SprintRemovesItself Sprint1;
    public SprintRemovesItself Sprint2;
    public PrisonCaptureTrigger PCT;

    public void GrannyAttempts()
    {
        Animation anim = PCT.PrisonDoor.GetComponent<Animation>();
        anim.Stop();
        anim.Play("prisondoorLocked");
        PCT.PrisonDoor.GetComponent<AudioSource>().PlayOneShot(PCT.LockedSound);
    }

    public void GrannySmackDoor()
    {
        Sprint1.DropSprint();
        Sprint2.DropSprint();
        Sprint1.name = "No";
        Sprint2.name = "No";
    }
}
