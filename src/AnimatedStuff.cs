/*
 * Plays open and close animations and sounds for an object, and keeps its state in the
 * GameObject's own name. OpenAction and CloseAction rename it ProcessState and put it on the Door
 * layer when CanBeLayer is set. Each then starts a coroutine that waits OpeningTimer or
 * ClosingTimer seconds, moves it to Non-Ground and writes OpenName or ClosedName. AttemptClose
 * acts only while the name equals OpenName, so a call during a transition or while closed does
 * nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AnimatedStuff : MonoBehaviour
{
    public float OpeningTimer = 0.5f;
    public float ClosingTimer = 0.5f;
    public AudioSource Audio;
    public AudioClip CloseSound;
    public AudioClip OpenSound;
    public string ClosedName;
    public string OpenName;
    public Animation AnimatedObject;
    public AnimationClip OpenAnimation;
    public AnimationClip CloseAnimation;

    public bool CanBeLayer = true;
    public bool IfLockKyl;
    public bool EnabledAnim = true;

    public void OpenAction()
    {
        if (AnimatedObject != null && OpenAnimation != null)
        {
            AnimatedObject.Play(OpenAnimation.name);
        }
        if (CanBeLayer)
        {
            SetAnimationLayer("Door");
        }
        // ProcessState marks a running transition until the coroutine writes the final name.
        gameObject.name = "ProcessState";
        if (Audio != null && OpenSound != null)
        {
            Audio.PlayOneShot(OpenSound);
        }
        StartCoroutine(OpeningAction());
    }

    public void CloseAction()
    {
        if (AnimatedObject != null && CloseAnimation != null)
        {
            AnimatedObject.Play(CloseAnimation.name);
        }
        if (CanBeLayer)
        {
            SetAnimationLayer("Door");
        }
        gameObject.name = "ProcessState";
        if (Audio != null && CloseSound != null)
        {
            Audio.PlayOneShot(CloseSound);
        }
        StartCoroutine(ClosingAction());
    }

    public void AttemptClose()
    {
        if (gameObject.name == OpenName)
        {
            CloseAction();
        }
    }

    IEnumerator OpeningAction()
    {
        yield return new WaitForSeconds(OpeningTimer);
        // With IfLockKyl set, an opened object keeps the Door layer, while closing still moves it
        // to Non-Ground.
        if (CanBeLayer && !IfLockKyl)
        {
            SetAnimationLayer("Non-Ground");
        }
        gameObject.name = OpenName;
    }

    IEnumerator ClosingAction()
    {
        yield return new WaitForSeconds(ClosingTimer);
        if (CanBeLayer)
        {
            SetAnimationLayer("Non-Ground");
        }
        gameObject.name = ClosedName;
    }

    void SetAnimationLayer(string layer)
    {
        // NameToLayer gives -1 for an undefined layer name, and then the layer is left unchanged.
        int layerIndex = LayerMask.NameToLayer(layer);
        if (layerIndex >= 0)
        {
            gameObject.layer = layerIndex;
        }
    }
}
