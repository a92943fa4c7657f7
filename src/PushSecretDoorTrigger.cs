/*
 * Opens a secret door in two steps. ClickButton plays the slight-open clip and sets CanPush 0.2
 * seconds later. On the first Update where the player is also inside the trigger, the full open
 * clip plays and this trigger object destroys itself, so the full opening happens once.
 */
using System.Collections;
using UnityEngine;

public class PushSecretDoorTrigger : MonoBehaviour
{
    public bool IsClose;
    public Animation PushDoor;
    public bool CanPush;

    private void Update()
    {
        if (IsClose && CanPush)
        {
            PushDoor.Play("SecretDoorOpen");
            Destroy(gameObject);
        }
    }

    public void ClickButton()
    {
        StartCoroutine(OpenLittle());
    }

    public IEnumerator OpenLittle()
    {
        PushDoor.Play("SecretDoorOpenLittle");
        yield return new WaitForSeconds(0.2f);
        CanPush = true;
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            IsClose = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            IsClose = false;
        }
    }
}
