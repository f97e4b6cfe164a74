/*
 * An extension that rotates a Vector2 counterclockwise by degrees; (1,0) by 90 gives about (0,1).
 */
using UnityEngine;

	public static class Rotate
	{
		public static Vector2 Rotate2D(this Vector2 v, float degrees) {
			float radians = degrees * Mathf.Deg2Rad;
			float sin = Mathf.Sin(radians);
			float cos = Mathf.Cos(radians);
		
			float tx = v.x;
			float ty = v.y;
		
			return new Vector2(cos * tx - sin * ty, sin * tx + cos * ty);
		}
	}
