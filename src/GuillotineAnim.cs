/*
 * Starts the guillotine cut. It spawns the noise object at the cut area, plays the sound at Gj and
 * plays the blade clip. The cut area is switched on only after the clip's full length has passed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GuillotineAnim:MonoBehaviour{
    public Animation anim;
    public GameObject Gj;
    public AudioClip SoundGuillotine;
    public GameObject CutArea;
    public GameObject NoiseOBJ; //Search mode, etc

    public void Start1(){ //Cut player (search mode)
        Instantiate(NoiseOBJ, CutArea.transform.position, CutArea.transform.rotation);
        AudioSource.PlayClipAtPoint(SoundGuillotine, Gj.transform.position);

        anim.Play("giljotinOn");
        StartCoroutine(WaitForAnimationEnd1());
    }
    public IEnumerator WaitForAnimationEnd1(){
        // Waits the clip's length so the cut area goes live as the blade finishes.
        yield return new WaitForSeconds(anim.GetClip("giljotinOn").length);
        CutArea.SetActive(true);
    }
}
