using UnityEngine;

public class HE_Spawn:MonoBehaviour{
    public bool Floor1;
    public bool Floor2;
    public bool CellarFloor;
    public bool OldHouseFloor;

    public void EnterF1(){ SetFloor(true, false, false, false); } //Go to Floor1
    public void EnterF2(){ SetFloor(false, true, false, false); } //Go to Floor2

    public void EnterCellar(){ SetFloor(false, false, true, false); } //Go to Cellar
    public void EnterOldH(){ SetFloor(false, false, false, true); } //Go to Old house

    //Only one floor flag is set at a time.
    private void SetFloor(bool floor1, bool floor2, bool cellar, bool oldHouse){ Floor1 = floor1; Floor2 = floor2; CellarFloor = cellar; OldHouseFloor = oldHouse; }
}
