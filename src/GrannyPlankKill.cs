using UnityEngine;
using UnityEngine.SceneManagement;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class GrannyPlankKill:MonoBehaviour{ //As the name says: This is used to kill grandpa/granny with planks.
    public PlankFall P1, P2, P3; //Planks

    private void OnTriggerEnter(Collider other){ //Targeting P1/P2/P3 (depends on which levels)
        //Availability constraints: must be Granny/Grandpa and one of two glitch stages.
        bool Hunter = other.gameObject.CompareTag("granny") || other.gameObject.CompareTag("granpa");
        int glitchStage = PlayerPrefs.GetInt("GlitchesAndShit");
        // Only stages 0 and 1 act. At stage 1, the first hunter to enter drops the planks right
        // away.
        if (!Hunter || (glitchStage != 0 && glitchStage != 1)) return;

        //Stage 0 only acts once any plank in P1/P2/P3 has fallen.
        if (glitchStage == 0 && !Fallen(P1) && !Fallen(P2) && !Fallen(P3)) return;

        //Drop every still-intact plank at once.
        PlankFall[] Planks = { P1, P2, P3 };
        // The kinematic check means planks that have already fallen are never broken again.
        foreach (PlankFall P in Planks) { if (P != null && P.GetComponent<Rigidbody>().isKinematic) P.BreakPlank(); } //End plank GP process
    }

    //Destroyed or no longer kinematic counts as fallen.
    private static bool Fallen(PlankFall P){ return P == null || !P.GetComponent<Rigidbody>().isKinematic; }
}
//Note: This targets the P1, P2 and P3 if the planks are there. (plank directly)
