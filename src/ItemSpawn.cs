/*
 * Selects one of its preassigned item objects by CountItem on its first Update, activates it and
 * pushes it along its forward axis with DropForceItem. It then detaches the item and destroys its
 * own GameObject. ItemSetDrawer sets CountItem and DropForceItem right after Instantiate, before
 * this Update first runs.
 */
using UnityEngine;

public class ItemSpawn : MonoBehaviour
{
    public bool Spawned = false;
    public float CountItem;
    public GameObject crossbow, plier, battery, gas,
        seed, book, winch, carbattery, carkey, cutter, code,
        baton, eckey, hammer, padlock, mas, kugg1, kugg2, meat,
        melon, spray, plank, playh, remote, data, rusty, safe,
        screw, shotgun, sp1, sp2, sp3, shotgun2, spark, special, spider,
        syringe, t1, t2, t3, t4, teddy, text, topp, wp, vas, vas2, vas3,
        wheel, stick, wrench, rat, ornamentbomb, ornamentfreeze, fuse;
    public float DropForceItem = 5f;


    private void Update()
    {
        if(Spawned)
        { return; }
        // Array order defines the index: CountItem 1 is crossbow, 2 is plier, and 54 is
        // ornamentbomb; ornamentfreeze sits at 53 here, ahead of ornamentbomb.
        GameObject[] ActionItems = {
            crossbow, plier, battery, gas, seed, book, winch, carbattery, carkey, 
            cutter, code, baton, eckey, hammer, padlock, mas, kugg1, kugg2,
            meat, melon, spray, plank, playh, remote, data, rusty, safe, screw, shotgun, shotgun2,
            sp1, sp2, sp3, spark, special, spider, syringe, t1, t2, t3, t4,
            teddy, text, topp, wp, vas, vas2, vas3, wheel, stick, wrench, rat,
            ornamentfreeze, ornamentbomb
        };
        int index = (int)CountItem;
        // Values that are zero, negative, above 54 or not whole fall back to fuse; e.g. 2.5
        // truncates to 2, but 2 != 2.5, so fuse is chosen.
        GameObject ChosenItem = (index >= 1 && index <= ActionItems.Length && index == CountItem) ? ActionItems[index - 1] : fuse;
        ChosenItem.SetActive(true);
        Rigidbody rb = ChosenItem.GetComponent<Rigidbody>();
        // Only items with a Rigidbody get the impulse; others just appear in place.
        if(rb) { rb.AddForce(ChosenItem.transform.forward * DropForceItem, ForceMode.Impulse); }
        // Unparented first so the chosen item survives this spawner's destruction.
        ChosenItem.transform.parent = null;
        // Guards against a second selection before Destroy takes effect at the end of the frame.
        Spawned = true;
        Destroy(gameObject);
    }
}
