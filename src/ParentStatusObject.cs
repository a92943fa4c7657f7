/*
 * Only for the saved version equal to VersionPlayerPrefs1 with FlashL 0, either detaches o to the
 * scene root or reparents it to ParentAssign.
 */
using UnityEngine;

public class ParentStatusObject : MonoBehaviour
{
	public int VersionPlayerPrefs1;

	public Transform o;

	public bool Assign;

	public Transform ParentAssign;

	private void Start()
	{
		if (PlayerPrefs.GetInt("CURVERSION") != VersionPlayerPrefs1 || PlayerPrefs.GetInt("FlashL") != 0)
		{
			return;
		}
		if (!Assign)
		{
			o.parent = null;
			return;
		}
		// A ParentConstraint on o is removed first so that it stops driving o's transform after
		// the new parent is set.
		UnityEngine.Animations.ParentConstraint constraint = o.GetComponent<UnityEngine.Animations.ParentConstraint>();
		if (constraint != null)
		{
			Object.Destroy(constraint);
		}
		o.parent = ParentAssign;
	}
}
