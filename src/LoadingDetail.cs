/*
 * Cycles a TMP text through six dot frames 0.1 s apart, starting a new coroutine after each pass
 * so the animation loops for as long as this object runs.
 */
using UnityEngine;
using TMPro;
using System.Collections;


public class LoadingDetail : MonoBehaviour
{
    public TMP_Text Text;
    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(TimerGo());
    }
    IEnumerator TimerGo()
    {
        string[] frames = new string[] { "Loading.", "Loading..", "Loading...","Loading.","Loading..", "Loading..." };
        foreach (string item in frames)
        {
            Text.text = item;
            yield return new WaitForSeconds(0.1f);
        }
        StartCoroutine(TimerGo());
    }

}
