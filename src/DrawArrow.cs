/*
 * Draws an arrow as a ray plus four short barbs, either as editor gizmos or as Debug lines. The
 * public overloads differ only in where the colour comes from and which drawing backend they use.
 * All of them pass to DrawArrowEnd, which builds the barbs around the ray's direction.
 */
using UnityEngine;

public static class DrawArrow
{
	/// <summary>
	/// Uses whatever Gizmos.color is already set, so call it from OnDrawGizmos or
	/// OnDrawGizmosSelected.
	/// </summary>
	public static void ForGizmo(Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f, float arrowPosition = 0.5f)
	{
		ForGizmo( pos, direction, Gizmos.color, arrowHeadLength, arrowHeadAngle , arrowPosition);
	}
	
	public static void ForGizmo(Vector3 pos, Vector3 direction, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f, float arrowPosition = 0.5f)
	{
		Gizmos.color = color;
		Gizmos.DrawRay(pos, direction);
		
		DrawArrowEnd(true, pos, direction, color, arrowHeadLength, arrowHeadAngle, arrowPosition);
	}

	/// <summary>
	/// Without a colour argument the Debug variant draws in white.
	/// </summary>
	public static void ForDebug(Vector3 pos, Vector3 direction, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f, float arrowPosition = 0.5f)
	{
		ForDebug(pos, direction, Color.white, arrowHeadLength, arrowHeadAngle, arrowPosition);
	}

	public static void ForDebug(Vector3 pos, Vector3 direction, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f, float arrowPosition = 0.5f)
	{
		Debug.DrawRay(pos, direction, color);

		DrawArrowEnd(false, pos, direction, color, arrowHeadLength, arrowHeadAngle, arrowPosition);
	}

	private static void DrawArrowEnd(bool gizmos, Vector3 pos, Vector3 direction, Color color, float arrowHeadLength = 0.25f, float arrowHeadAngle = 20.0f, float arrowPosition = 0.5f)
	{
		// LookRotation turns local forward onto direction. Tilting Vector3.back by the head angle
		// about the local X and Y axes gives barbs that point back along the shaft, each
		// arrowHeadLength long.
		Vector3 up = Quaternion.LookRotation(direction) * Quaternion.Euler(arrowHeadAngle, 0, 0) * Vector3.back * arrowHeadLength;
		Vector3 down = Quaternion.LookRotation(direction) * Quaternion.Euler(-arrowHeadAngle, 0, 0) * Vector3.back * arrowHeadLength;
		Vector3 right = Quaternion.LookRotation(direction) * Quaternion.Euler(0, arrowHeadAngle, 0) * Vector3.back * arrowHeadLength;
		Vector3 left = Quaternion.LookRotation(direction) * Quaternion.Euler(0, -arrowHeadAngle, 0) * Vector3.back * arrowHeadLength;

		// arrowPosition is a fraction of direction: 0.5 puts the head at the midpoint, 1 puts it
		// at the tip.
		Vector3 newPos = pos + (direction * arrowPosition);

		if(gizmos)
		{
			Gizmos.color = color;
			Gizmos.DrawRay(newPos, up);
			Gizmos.DrawRay(newPos, down);
			Gizmos.DrawRay(newPos, right);
			Gizmos.DrawRay(newPos, left);
		}
		else
		{
			Debug.DrawRay(newPos, up, color);
			Debug.DrawRay(newPos, down, color);
			Debug.DrawRay(newPos, right, color);
			Debug.DrawRay(newPos, left, color);
		}
	}
}
