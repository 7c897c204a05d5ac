using UnityEngine;

public static class Mathfx
{
	// Distance from point to the segment lineStart-lineEnd ("strict": the nearest point is kept within the segment's
	// ends). CharacterBase.OnPathComplete uses it to find the path segment a character is nearest to.
	public static float DistancePointSegmentStrict(Vector3 lineStart, Vector3 lineEnd, Vector3 point)
	{
		Vector3 segment = lineEnd - lineStart;
		float lengthSqr = segment.sqrMagnitude;

		Vector3 nearest = lineStart;
		if (lengthSqr > 0.0f)
		{
			float t = Mathf.Clamp01(Vector3.Dot(point - lineStart, segment) / lengthSqr);
			nearest = lineStart + segment * t;
		}

		return (point - nearest).magnitude;
	}
}
