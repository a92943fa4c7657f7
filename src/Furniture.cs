/*
 * Records where a fixed set of scene objects sit when the scene starts and, through CleanUp, puts
 * the listed ones back there. Start copies each assigned object's world position and rotation into
 * its paired StartPos and StartRot fields. CleanUp then hands each object to one of two static
 * helpers. ResetMove also returns it to the "Moves" layer, while ResetFall clears its TriggerFall
 * state and makes that component's Rigidbody kinematic, and both can zero a SoundTrigger's
 * TimesDropped. Objects listed in UnitsFurni restore themselves through their own
 * CleanUpFurniture. CleanUp should only run after Start, since Start overwrites the saved pose
 * fields with the live transforms.
 */
using UnityEngine;

public class Furniture : MonoBehaviour
{
    // ── Fields ────────────────────────────────────────────────────────────
    public GameObject Table1;
    /// <summary>
    /// Saved in world space, so a reset returns the object to the same spot in the scene even if
    /// its parent has moved since Start.
    /// </summary>
    public Vector3 StartPosTable1;
    public Quaternion StartRotTable1;

    public GameObject Table2;
    public Vector3 StartPosTable2;
    public Quaternion StartRotTable2;

    public GameObject Lamp1;
    public Vector3 StartPosLamp1;
    public Quaternion StartRotLamp1;

    public GameObject Lamp2;
    public Vector3 StartPosLamp2;
    public Quaternion StartRotLamp2;

    public GameObject Lamp3;
    public Vector3 StartPosLamp3;
    public Quaternion StartRotLamp3;

    public GameObject CandleStick1;
    public Vector3 StartPosCandleStick1;
    public Quaternion StartRotCandleStick1;

    public GameObject CandleStick2;
    public Vector3 StartPosCandleStick2;
    public Quaternion StartRotCandleStick2;

    public GameObject CandleStick3;
    public Vector3 StartPosCandleStick3;
    public Quaternion StartRotCandleStick3;

    public GameObject Tavla1;
    public Vector3 StartPosTavla1;
    public Quaternion StartRotTavla1;

    public GameObject Tavla2;
    public Vector3 StartPosTavla2;
    public Quaternion StartRotTavla2;

    public GameObject Tavla3;
    public Vector3 StartPosTavla3;
    public Quaternion StartRotTavla3;

    public GameObject Tavla4;
    public Vector3 StartPosTavla4;
    public Quaternion StartRotTavla4;

    public GameObject Tavla5;
    public Vector3 StartPosTavla5;
    public Quaternion StartRotTavla5;

    public GameObject Tav1;
    public Vector3 StartPosTav1;
    public Quaternion StartRotTav1;

    public GameObject Tav2;
    public Vector3 StartPosTav2;
    public Quaternion StartRotTav2;

    public GameObject Tav3;
    public Vector3 StartPosTav3;
    public Quaternion StartRotTav3;

    public GameObject T1;
    public Vector3 StartPosT1;
    public Quaternion StartRotT1;

    public GameObject T2;
    public Vector3 StartPosT2;
    public Quaternion StartRotT2;

    public GameObject T3;
    public Vector3 StartPosT3;
    public Quaternion StartRotT3;

    public GameObject Galge;
    public Vector3 StartPosGalge;
    public Quaternion StartRotGalge;

    public GameObject Chair;
    public Vector3 StartPosChair;
    public Quaternion StartRotChair;

    public GameObject Door;
    public Vector3 StartPosDoor;
    public Quaternion StartRotDoor;

    public GameObject Box;
    public Vector3 StartPosBox;
    public Quaternion StartRotBox;

    public GameObject Ped;
    public Vector3 StartPosPed;
    public Quaternion StartRotPed;

    public GameObject Doll;
    public Vector3 StartPosDoll;
    public Quaternion StartRotDoll;

    public GameObject Can;
    public Vector3 StartPosCan;
    public Quaternion StartRotCan;

    /// <summary>
    /// Further objects that keep their own baseline; CleanUp skips a null array and any null or
    /// destroyed entry.
    /// </summary>
    public FurnitureUnit[] UnitsFurni;

    // ── Unity callbacks ───────────────────────────────────────────────────
    private void Start()
    {
        // Snapshot each object's inspector position/rotation as its baseline.
        if (Table1)       { StartPosTable1       = Table1.transform.position;       StartRotTable1       = Table1.transform.rotation;       }
        // Each if test uses Unity's object truth check, which is false for unassigned and for
        // destroyed objects, so those slots keep whatever pose values they held before.
        if (Table2)       { StartPosTable2       = Table2.transform.position;       StartRotTable2       = Table2.transform.rotation;       }
        if (Lamp1)        { StartPosLamp1        = Lamp1.transform.position;        StartRotLamp1        = Lamp1.transform.rotation;        }
        if (Lamp2)        { StartPosLamp2        = Lamp2.transform.position;        StartRotLamp2        = Lamp2.transform.rotation;        }
        if (Lamp3)        { StartPosLamp3        = Lamp3.transform.position;        StartRotLamp3        = Lamp3.transform.rotation;        }
        if (CandleStick1) { StartPosCandleStick1 = CandleStick1.transform.position; StartRotCandleStick1 = CandleStick1.transform.rotation; }
        if (CandleStick2) { StartPosCandleStick2 = CandleStick2.transform.position; StartRotCandleStick2 = CandleStick2.transform.rotation; }
        if (CandleStick3) { StartPosCandleStick3 = CandleStick3.transform.position; StartRotCandleStick3 = CandleStick3.transform.rotation; }
        if (Tavla1)       { StartPosTavla1       = Tavla1.transform.position;       StartRotTavla1       = Tavla1.transform.rotation;       }
        if (Tavla2)       { StartPosTavla2       = Tavla2.transform.position;       StartRotTavla2       = Tavla2.transform.rotation;       }
        if (Tavla3)       { StartPosTavla3       = Tavla3.transform.position;       StartRotTavla3       = Tavla3.transform.rotation;       }
        if (Tavla4)       { StartPosTavla4       = Tavla4.transform.position;       StartRotTavla4       = Tavla4.transform.rotation;       }
        if (Tavla5)       { StartPosTavla5       = Tavla5.transform.position;       StartRotTavla5       = Tavla5.transform.rotation;       }
        if (Tav1)         { StartPosTav1         = Tav1.transform.position;         StartRotTav1         = Tav1.transform.rotation;         }
        if (Tav2)         { StartPosTav2         = Tav2.transform.position;         StartRotTav2         = Tav2.transform.rotation;         }
        if (Tav3)         { StartPosTav3         = Tav3.transform.position;         StartRotTav3         = Tav3.transform.rotation;         }
        if (T1)           { StartPosT1           = T1.transform.position;           StartRotT1           = T1.transform.rotation;           }
        if (T2)           { StartPosT2           = T2.transform.position;           StartRotT2           = T2.transform.rotation;           }
        if (T3)           { StartPosT3           = T3.transform.position;           StartRotT3           = T3.transform.rotation;           }
        if (Galge)        { StartPosGalge        = Galge.transform.position;        StartRotGalge        = Galge.transform.rotation;        }
        if (Chair)        { StartPosChair        = Chair.transform.position;        StartRotChair        = Chair.transform.rotation;        }
        if (Door)         { StartPosDoor         = Door.transform.position;         StartRotDoor         = Door.transform.rotation;         }
        if (Box)          { StartPosBox          = Box.transform.position;          StartRotBox          = Box.transform.rotation;          }
        if (Ped)          { StartPosPed          = Ped.transform.position;          StartRotPed          = Ped.transform.rotation;          }
        if (Doll)         { StartPosDoll         = Doll.transform.position;         StartRotDoll         = Doll.transform.rotation;         }
        if (Can)          { StartPosCan          = Can.transform.position;          StartRotCan          = Can.transform.rotation;          }
    }

    // ── Public ────────────────────────────────────────────────────────────
    /// <summary>
    /// Resets every tracked furniture piece to its baseline position/rotation
    /// and restores the default layer of the pushable ones.
    /// </summary>
    public void CleanUp()
    {
        // Looked up once and shared by all ResetMove calls; NameToLayer gives -1 if no layer is
        // named "Moves". FurnitureUnit looks up the same name, so a rename must change both.
        int defaultLayer = LayerMask.NameToLayer("Moves");

        // Pushable objects
        ResetMove(Table1, StartPosTable1, StartRotTable1, defaultLayer);
        ResetMove(Table2, StartPosTable2, StartRotTable2, defaultLayer);
        ResetMove(Lamp1,  StartPosLamp1,  StartRotLamp1,  defaultLayer);
        ResetMove(Lamp2,  StartPosLamp2,  StartRotLamp2,  defaultLayer);
        ResetMove(Lamp3,  StartPosLamp3,  StartRotLamp3,  defaultLayer);
        ResetMove(Doll,   StartPosDoll,   StartRotDoll,   defaultLayer);
        ResetMove(Ped,    StartPosPed,    StartRotPed,    defaultLayer);
        ResetMove(Box,    StartPosBox,    StartRotBox,    defaultLayer);
        ResetMove(Chair,  StartPosChair,  StartRotChair,  defaultLayer);

        // Fall-triggered objects (candles, pictures, tables, hanger, can)
        ResetFall(CandleStick1, StartPosCandleStick1, StartRotCandleStick1, resetSound: true);
        ResetFall(CandleStick2, StartPosCandleStick2, StartRotCandleStick2, resetSound: true);
        ResetFall(CandleStick3, StartPosCandleStick3, StartRotCandleStick3, resetSound: true);
        ResetFall(Tavla1, StartPosTavla1, StartRotTavla1);
        ResetFall(Tavla2, StartPosTavla2, StartRotTavla2);
        ResetFall(Tavla3, StartPosTavla3, StartRotTavla3);
        ResetFall(Tavla4, StartPosTavla4, StartRotTavla4);
        ResetFall(Tavla5, StartPosTavla5, StartRotTavla5);
        ResetFall(Tav1,   StartPosTav1,   StartRotTav1);
        ResetFall(Tav2,   StartPosTav2,   StartRotTav2);
        ResetFall(Tav3,   StartPosTav3,   StartRotTav3);
        ResetFall(T1,     StartPosT1,     StartRotT1);
        ResetFall(T2,     StartPosT2,     StartRotT2);
        ResetFall(T3,     StartPosT3,     StartRotT3);
        ResetFall(Galge,  StartPosGalge,  StartRotGalge, resetSound: true);
        ResetFall(Can,    StartPosCan,    StartRotCan,   resetSound: true);

        // Additional FurnitureUnit items reset themselves
        if (UnitsFurni != null)
        {
            // Runs after the fixed slots, so if an object is both in a slot and in this array, the
            // FurnitureUnit reset is applied last and decides its final pose and state.
            for (int i = 0; i < UnitsFurni.Length; i++)
            {
                // The truth check also drops entries whose object was destroyed after being
                // assigned.
                if (UnitsFurni[i])
                    UnitsFurni[i].CleanUpFurniture();
            }
        }
    }

    // ── Private ───────────────────────────────────────────────────────────
    /// <summary>Teleport a pushable object back to its saved position and layer.</summary>
    private static void ResetMove(GameObject go, Vector3 pos, Quaternion rot, int layer)
    {
        // Leaves everything untouched for an empty or destroyed slot; pos and rot are value copies
        // of the saved fields.
        if (!go) return;

        go.transform.position = pos;
        go.transform.rotation = rot;
        // The layer is set on this object only, not on its children, and is applied even if the
        // object was never moved.
        go.layer = layer;

        // Finds only the first SoundTrigger on the object or its active children; any further ones
        // keep their TimesDropped.
        var soundTrigger = go.GetComponentInChildren<SoundTrigger>();
        if (soundTrigger) soundTrigger.TimesDropped = 0f;
    }

    /// <summary>Reset a fall-triggered object back to its saved position.</summary>
    private static void ResetFall(GameObject go, Vector3 pos, Quaternion rot, bool resetSound = false)
    {
        if (!go) return;

        // Pose and TriggerFall state are restored in the same call, so no frame sees one reset
        // without the other.
        go.transform.position = pos;
        go.transform.rotation = rot;

        // Unlike the SoundTrigger lookup, this searches the object itself only, so a TriggerFall
        // on a child is not reset.
        var trigger = go.GetComponent<TriggerFall>();
        if (trigger)
        {
            trigger.Fell = false;
            // A kinematic Rigidbody is no longer moved by gravity or collisions, so the object
            // stays at the restored pose; with no Rigidbody assigned only Fell is cleared.
            if (trigger.Rigidbody) trigger.Rigidbody.isKinematic = true;
        }

        if (resetSound)
        {
            // Same first-match search as in ResetMove.
            var soundTrigger = go.GetComponentInChildren<SoundTrigger>();
            if (soundTrigger) soundTrigger.TimesDropped = 0f;
        }
    }
}
