// Stand-in for UnityEngine.Behaviour (Unity 4): a component that can be enabled; enabling sends OnEnable/OnDisable.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		internal bool isEnabled = true;

		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value)
					return;
				isEnabled = value;
				if (owner != null)
					Engine.Refresh(owner, false);
			}
		}
	}
}
