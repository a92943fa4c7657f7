/*
 * Serializable holder for a list of skin key strings, starting empty.
 */
using System.Collections.Generic;

[System.Serializable]
public class CloudSkinData {
    public List<string> skinKeys;

    public CloudSkinData() {
        skinKeys = new List<string>();
    }
}
