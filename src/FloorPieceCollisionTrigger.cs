using UnityEngine;

public class FloorPieceCollisionTrigger : MonoBehaviour
{
    public FloorPiece FP;
    public bool bumped;

    private void OnTriggerEnter(Collider other)
    {
        // Only the first "golv" contact counts; it turns the ignoring off, so the pieces collide
        // again.
        if (other.gameObject.tag != "golv" || bumped) return;
        bumped = true;
        foreach (var c in FP.OtherPieces)
            Physics.IgnoreCollision(FP.SelfPiece, c, false);
    }
}
