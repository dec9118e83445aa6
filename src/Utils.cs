using UnityEngine;

public static class Utils {
	/// <summary>
	/// Angle in degrees from v1 to v2, signed by which side of n their cross product lies.
	/// </summary>
	public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n) {
		return Mathf.Atan2(Vector3.Dot(n, Vector3.Cross(v1, v2)), Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
	}

	/// <summary>
	/// Unit normal of the segment p1 -> p2, turned as Rails.GetNormal turns it: into the arena.
	/// </summary>
	public static Vector3 NormalFromSegment(Vector3 p1, Vector3 p2) {
		return new Vector3(p2.y - p1.y, p1.x - p2.x).normalized;
	}

	public static Vector2[] ToVector2(Vector3[] points) {
		Vector2[] result = new Vector2[points.Length];
		for( int i = 0; i < points.Length; i++ ) {
			result[i] = points[i];
		}
		return result;
	}

	public static float Remap(float value, float from1, float to1, float from2, float to2) {
		return (value - from1) / (to1 - from1) * (to2 - from2) + from2;
	}
}
