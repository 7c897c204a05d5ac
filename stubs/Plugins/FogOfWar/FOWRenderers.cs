// Stand-in for Tasharen Fog of War FOWRenderers: holds whether its object is shown through the fog (nothing is drawn).
using UnityEngine;

public class FOWRenderers : MonoBehaviour
{
	public bool isVisible { get; private set; }

	private void Update()
	{
		isVisible = FOWSystem.instance != null && FOWSystem.instance.IsVisible(transform.position);
	}

	public void ForceVisible()
	{
		isVisible = true;
	}
}
