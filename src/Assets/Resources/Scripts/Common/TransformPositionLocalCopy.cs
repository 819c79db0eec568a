/*
 * Mirrors one transform's local position, rotation and scale onto another whenever its owner calls
 * Update (it is no MonoBehaviour), logging and skipping if either transform is null or destroyed.
 */
using UnityEngine;

public class TransformPositionLocalCopy
{
	private Transform tParent;
	private Transform tChild;

	public TransformPositionLocalCopy(Transform p, Transform c)
	{
		tParent = p;
		tChild = c;
	}

	public void Update()
	{
        if (!tParent)
        {
            Debug.Log("parent Error");
            return;
        }
        if (!tChild)
        {
            Debug.Log("child Error");
            return;
        }
		
		tChild.localPosition = tParent.localPosition;
		tChild.localRotation = tParent.localRotation;
		tChild.localScale = tParent.localScale;
	}
}
