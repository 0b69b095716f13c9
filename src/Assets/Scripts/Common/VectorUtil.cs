using UnityEngine;

public class Line  
{
	//Calcurate A and B in (y = Ax + B): A_B.x = A, A_B.y = B
	public static Vector2 ABOfLine(Vector2 A, Vector2 B)
	{
		// A vertical line has no slope and returns (0,0), the same as y = 0.
		if (A.x == B.x) {
			return Vector2.zero;
		}
		
		Vector2 A_B = new Vector2();
		
		// Example: A(0,1), B(2,5) gives slope 2 and intercept 1.
		A_B.x = (B.y - A.y)/(B.x - A.x);
		A_B.y = A.y - A_B.x * A.x;
		
		return A_B;
	}
	//line in format: y = A (x) + B
	public static Vector2 Intersection(Vector2 line1, Vector2 line2)
	{
		
		Vector2 intersection = new Vector2();
		
		//calcurate
		intersection.x = (line2.y - line1.y) / (line1.x - line2.x);
		intersection.y = line1.x * intersection.x + line1.y;
		
		return intersection;
	}
}



public class VectorUtil : MonoBehaviour {
	
	/// <summary>
	/// Tiny non-zero vector used where an exact zero must be avoided.
	/// </summary>
	static private Vector3 m_Zero = new Vector3(0.0001f, 0.0001f, 0.0001f);
	static public Vector3 Zero { get { return m_Zero; } }
}
