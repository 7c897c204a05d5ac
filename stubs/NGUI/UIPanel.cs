// Stand-in for NGUI 2.x UIPanel: the container that would batch the widgets below it; holds its settings.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public bool widgetsAreStatic;

	public Transform cachedTransform
	{
		get { return transform; }
	}
}
