/*
 * Makes SelfPiece ignore collisions with every collider in OtherPieces from start, until
 * CollisionIsTrue turns this ignoring off for the same set.
 */
using UnityEngine;

public class FloorPiece : MonoBehaviour
{
    public Collider SelfPiece;
    public Collider[] OtherPieces;

    void Start()
    {
        foreach (var c in OtherPieces)
            Physics.IgnoreCollision(SelfPiece, c, true);
    }

    public void CollisionIsTrue()
    {
        foreach (var c in OtherPieces)
            Physics.IgnoreCollision(SelfPiece, c, false);
    }
}
