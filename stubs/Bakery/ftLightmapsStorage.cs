// Stand-in for Bakery's ftLightmapsStorage: the scene's baked-lightmap holder; src only references it.
using UnityEngine;

public class ftLightmapsStorage : MonoBehaviour { }
