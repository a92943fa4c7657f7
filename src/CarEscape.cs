using UnityEngine;

/// <summary>
/// The garage car. Once HandlePuzzles has it repaired and the player sits in it, it drives off
/// forward with the player in it, sets CarMoving and hands the ending to Escapes.EscapeCar.
/// </summary>
public class CarEscape : MonoBehaviour
{
    public HandlePuzzles Puzzles;
    public PlayerStatus PlayerStatus;
    public Escapes Escapes;
    public bool CarMoving;
    public float SpeedDrive = 5f;

    /// <summary>
    /// The car runs with the battery, the engine part and its six screws, the spark plug and a full
    /// tank, and gets out once the garage port is open.
    /// </summary>
    private bool Repaired()
    {
        return Puzzles.PlacedCarBattery && Puzzles.PlacedEnginePart && Puzzles.SkruvEngine == 6f
            && Puzzles.usedSparkPlug && Puzzles.TankFuelled && Puzzles.openedPort;
    }

    private void Update()
    {
        // The escape starts once; CarMoving then keeps the car going until the ending loads "Menu".
        if (!CarMoving && PlayerStatus.InCar && Repaired())
        {
            CarMoving = true;
            // The hidden player is parented to the car, so it rides along.
            PlayerStatus.Player.transform.parent = transform;
            Escapes.EscapeCar();
        }

        if (CarMoving)
        {
            transform.Translate(Vector3.forward * SpeedDrive * Time.deltaTime);
        }
    }
}
