/*
 * Takes the first Item-layer object that enters this trigger, parents it to MelonDropPoint and, if
 * it carries ItemSeedData with a known name, snaps it onto the matching anchor transform.
 * PlacedItemIn works as a latch: the first accepted item sets it, and a coroutine started in Start
 * also sets it after six seconds, which closes intake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Animations;
using TMPro;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;
using UnityEngine.Rendering.PostProcessing;

public class MelonContainItem : MonoBehaviour
{
    public bool PlacedItemIn;
    public Transform MelonDropPoint;
    public Transform CarKey;
    public Transform ECKey;
    public Transform PDKey;
    public Transform MasKey;
    public Transform Cog;
    public Transform PlayHouse;
    public Transform Remote;
    public Transform RustyKey;
    public Transform SparkPlug;
    public Transform WPKey;


    void Start()
    {
       StartCoroutine(StopPlacedItemLogic());
    }
    /// <summary>
    /// Closes intake six seconds after Start, even if nothing was placed.
    /// </summary>
    IEnumerator StopPlacedItemLogic()
    {
        yield return new WaitForSeconds(6f);
        PlacedItemIn = true;
    }
    void OnTriggerEnter(Collider other)
    {
        // Once the latch is set, later entries are ignored.
        if (PlacedItemIn || other.gameObject.layer != LayerMask.NameToLayer("Item"))
            {
                return;
            }

            PlacedItemIn = true;

            // Parent the item

            other.gameObject.transform.parent = MelonDropPoint;
            other.gameObject.GetComponent<Rigidbody>().isKinematic = false;

            ItemSeedData item = other.gameObject.GetComponent<ItemSeedData>();
            if (!item) return;

            // Both cog names share the Cog anchor; an unknown name leaves the item parented where
            // it landed.
            Transform target = item.itemName switch
            {
                "CarKey" => CarKey,
                "CabinetKey" => ECKey,
                "PDKey" => PDKey,
                "MasterKey" => MasKey,
                "RedCog" or "OrangeCog" => Cog,
                "PlayKey" => PlayHouse,
                "Remote" => Remote,
                "RustyKey" => RustyKey,
                "SparkPlug" => SparkPlug,
                "WPKey" => WPKey,
                _ => null
            };

            if (target == null) return;

            other.gameObject.transform.position = target.position;
            other.gameObject.transform.rotation = target.rotation;
        }
    }
