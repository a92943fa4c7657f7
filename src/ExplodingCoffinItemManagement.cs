/*
 * When an object carrying ItemSeedData enters the trigger, its itemName picks a pair of placement
 * transforms. One of the pair is rolled at random, and the object snaps to that transform's
 * position and rotation. The matching number pad is activated and the roll (1 or 2) is stored in
 * ObjectsManager. One roll drives the spot, the pad and the stored number, so P1 spots go with
 * NumberPad1 and P2 spots with NumberPad2. PlacedItemInItsSpot lets this happen once per
 * component, and nothing in this class resets it.
 */
using UnityEngine;

public class ExplodingCoffinItemManagement : MonoBehaviour
{
    /// <summary>
    /// This is set only after a successful placement. Objects without ItemSeedData or with an
    /// unlisted name leave it false, so a later valid item can still be placed.
    /// </summary>
    public bool PlacedItemInItsSpot;

    /// <summary>
    /// These are the first candidate spots for each recognised item, used when the roll is 1.
    /// </summary>
    public Transform WinchHandle_P1;
    public Transform RoboData_P1;
    public Transform Pliers_P1;
    public Transform SPKey_P1;
    public Transform SafeKey_P1;
    public Transform Melon_P1;
    public Transform PDKey_P1;
    public Transform CarKey_P1;
    public Transform Meat_P1;
    public Transform Wrench_P1;
    public Transform Remote_P1;
    public Transform WheelCrank_P1;
    public Transform RustyKey_P1;
    public Transform MasterKey_P1;
    public Transform Hammer_P1;
    public Transform CogRed_P1;
    public Transform CogOrange_P1;
    public Transform BirdSeed_P1;

    /// <summary>
    /// These are the second candidate spots, used when the roll is 2. Each P2 field pairs with the
    /// P1 field of the same item.
    /// </summary>
    public Transform WinchHandle_P2;
    public Transform RoboData_P2;
    public Transform Pliers_P2;
    public Transform SPKey_P2;
    public Transform SafeKey_P2;
    public Transform Melon_P2;
    public Transform PDKey_P2;
    public Transform CarKey_P2;
    public Transform Meat_P2;
    public Transform Wrench_P2;
    public Transform Remote_P2;
    public Transform WheelCrank_P2;
    public Transform RustyKey_P2;
    public Transform MasterKey_P2;
    public Transform Hammer_P2;
    public Transform CogRed_P2;
    public Transform CogOrange_P2;
    public Transform BirdSeed_P2;

    /// <summary>
    /// Only the pad matching the roll is switched on. This class never switches either pad off.
    /// </summary>
    public GameObject NumberPad1;
    public GameObject NumberPad2;

    /// <summary>
    /// NumberChoosen is overwritten with 1 or 2 on each placement.
    /// </summary>
    public ObjectsManager OM;

    void OnTriggerEnter (Collider other)
    {
        // Does not place the item in the right spot more than once. Because why would you place another item in that same spot...
        if (PlacedItemInItsSpot)
        { return; }

        // Checks for the item data component
        ItemSeedData seedData = other.gameObject.GetComponent<ItemSeedData>();
        // GetComponent looks only on the entering collider's own GameObject, so the data component
        // must sit there and not on a parent or child.
        if(!seedData)
        { return; }
        // Names are matched exactly and case-sensitively against the labels below, which don't
        // always equal the field names. Winch selects WinchHandle, RedCog selects CogRed and
        // OrangeCog selects CogOrange.
        string itemName = seedData.itemName;

        // Every case that breaks assigns both locals, and default returns, so both are definitely
        // assigned after the switch.
        Transform choosenSpot1;
        Transform choosenSpot2;

        // Checks for which item is it, then picks which spot it should be placed in.
        switch (itemName)
        {
            case "Winch":
            {
                choosenSpot1 = WinchHandle_P1;
                choosenSpot2 = WinchHandle_P2;
                break;
            }
            case "RoboData":
            {
                choosenSpot1 = RoboData_P1;
                choosenSpot2 = RoboData_P2;
                break;
            }
            case "Pliers":
            {
                choosenSpot1 = Pliers_P1;
                choosenSpot2 = Pliers_P2;
                break;
            }
            case "SPKey":
            {
                choosenSpot1 = SPKey_P1;
                choosenSpot2 = SPKey_P2;
                break;
            }
            case "SafeKey":
            {
                choosenSpot1 = SafeKey_P1;
                choosenSpot2 = SafeKey_P2;
                break;
            }
            case "Melon":
            {
                choosenSpot1 = Melon_P1;
                choosenSpot2 = Melon_P2;
                break;
            }
            case "PDKey":
            {
                choosenSpot1 = PDKey_P1;
                choosenSpot2 = PDKey_P2;
                break;
            }
            case "CarKey":
            {
                choosenSpot1 = CarKey_P1;
                choosenSpot2 = CarKey_P2;
                break;
            }
            case "Meat":
            {
                choosenSpot1 = Meat_P1;
                choosenSpot2 = Meat_P2;
                break;
            }
            case "Remote":
            {
                choosenSpot1 = Remote_P1;
                choosenSpot2 = Remote_P2;
                break;
            }
            case "WheelCrank":
            {
                choosenSpot1 = WheelCrank_P1;
                choosenSpot2 = WheelCrank_P2;
                break;
            }
            case "RustyKey":
            {
                choosenSpot1 = RustyKey_P1;
                choosenSpot2 = RustyKey_P2;
                break;
            }
            case "MasterKey":
            {
                choosenSpot1 = MasterKey_P1;
                choosenSpot2 = MasterKey_P2;
                break;
            }
            case "Hammer":
            {
                choosenSpot1 = Hammer_P1;
                choosenSpot2 = Hammer_P2;
                break;
            }
            case "RedCog":
            {
                choosenSpot1 = CogRed_P1;
                choosenSpot2 = CogRed_P2;
                break;
            }
            case "OrangeCog":
            {
                choosenSpot1 = CogOrange_P1;
                choosenSpot2 = CogOrange_P2;
                break;
            }
            case "BirdSeed":
            {
                choosenSpot1 = BirdSeed_P1;
                choosenSpot2 = BirdSeed_P2;
                break;
            }
            case "Wrench":
            {
                choosenSpot1 = Wrench_P1;
                choosenSpot2 = Wrench_P2;
                break;
            }
            // Any unlisted name leaves the object where it is and changes no state.
            default:
            {
                return;
            }
        }
        
        // Picks a random number from 1 to 2
        int randomInt = Random.Range(1, 3);
        Transform finalSpot;
        // Example: a roll of 2 sends the object to choosenSpot2, stores 2 in NumberChoosen and
        // activates NumberPad2. Because one value is reused for all three, they never disagree.
        if (randomInt == 1)
            finalSpot = choosenSpot1;
        else
            finalSpot = choosenSpot2;
        
        // Tells the script that the player is able to put item in the NumberPad. That script will expect specifically 1 or 2, so the
        // random number doesn't need changes.
        OM.NumberChoosen = randomInt;
    
        // Activates the NumberPad that the object was placed in.
        if (randomInt == 1)
            NumberPad1.SetActive(true);
        else
            NumberPad2.SetActive(true);


        // Moves the object to the chosen position.
        other.gameObject.transform.position = finalSpot.position;
        // World position and rotation are copied from the chosen spot. Scale and parent are left
        // as they were.
        other.gameObject.transform.rotation = finalSpot.rotation;

        // Prevents someone from repeatedly putting the item inside the same coffin, to cause explosions
        PlacedItemInItsSpot = true;
    }
}
