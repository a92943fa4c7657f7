/*
 * On difficulty 4 or 5, gives this renderer ShaderSwitch, tinted SwitchColor1 for 4 and
 * SwitchColor2 for 5. SwitchBack sets ShaderReturn with plain white.
 */
using UnityEngine;

public class SlidePlateFog : MonoBehaviour
{
    public Shader ShaderSwitch;
    public Shader ShaderReturn;
    public Color SwitchColor1;
    public Color SwitchColor2;

    private void Start()
    {
        int Dif = PlayerPrefs.GetInt("Diff");
        if(Dif != 4 && Dif != 5) { return; }

        var Rend = GetComponent<Renderer>();
        // Reading material gives this renderer its own material instance, so objects sharing the
        // original are left unchanged.
        if(Rend != null && Rend.material != null)
        {
            Rend.material.shader = ShaderSwitch;
            Rend.material.color = Dif == 4 ? SwitchColor1 : SwitchColor2;
        }
    }

    public void SwitchBack()
    {
        var Rend = GetComponent<Renderer>();
        if(Rend != null)
        {
            Rend.material.shader = ShaderReturn;
            Rend.material.color = new Color(1f, 1f, 1f, 1f);
        }
    }
}
