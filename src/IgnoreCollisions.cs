/*
 * Holds references to the Granny and Grandpa objects and has no behavior of its own.
 */
using UnityEngine;

public class IgnoreCollisions : MonoBehaviour
{
    public GameObject Granny;
    public GameObject Grandpa;
}
