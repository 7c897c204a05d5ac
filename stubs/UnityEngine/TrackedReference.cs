// Stand-in for UnityEngine.TrackedReference (Unity 4): base of AnimationState; a reference that is null once released.
namespace UnityEngine
{
	public class TrackedReference
	{
		internal bool released;

		public static bool operator ==(TrackedReference a, TrackedReference b)
		{
			bool aNull = (object)a == null || a.released;
			bool bNull = (object)b == null || b.released;
			if (aNull || bNull)
				return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(TrackedReference a, TrackedReference b)
		{
			return !(a == b);
		}

		public static implicit operator bool(TrackedReference r)
		{
			return r != null;
		}

		public override bool Equals(object o)
		{
			return ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
