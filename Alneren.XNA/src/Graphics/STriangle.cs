using System;
using Microsoft.Xna.Framework;

namespace Alneren.XNA.Graphics
{
	/// <summary>
	/// Defines a triangle.
	/// </summary>
	/// <remarks>This version will not bang on accessing the Normal property by way of real-time normal calc from the points</remarks>
	public struct STriangle
	{
		private Vector3 myZero;
		private Vector3 myOne;
		private Vector3 myTwo;
		private Vector3 myNormal;

		private const float myEpsilon = 0.00001f; // small epsilon value for floating-point comparisons

		public STriangle( Vector3[] points )
		{
			// Initialize the normal before the first call to Normal,
			// otherwise a false exception is thrown
			myNormal = Vector3.Up;

			// Needs at least three points; extra elements are ignored and a shorter array throws
			// on indexing.
			myZero = points[ 0 ];
			myOne = points[ 1 ];
			myTwo = points[ 2 ];

			// UpdateNormal is an instance call, and C# requires every field of a struct, myNormal
			// included, to be assigned before one is made.
			UpdateNormal();
		}

		public STriangle( Vector3 zero, Vector3 one, Vector3 two )
		{
			myNormal = Vector3.Up;

			myZero = zero;
			myOne = one;
			myTwo = two;

			UpdateNormal();
		}

		// Returns an array of the points
		public Vector3[] Points()
		{
			// A fresh array on each call; writing to it leaves the triangle unchanged.
			Vector3[] result = new Vector3[ 3 ];
			result[ 0 ] = myZero;
			result[ 1 ] = myOne;
			result[ 2 ] = myTwo;

			return result;
		}

		// The three points

		public Vector3 Zero
		{
			get { return myZero; }
			
			set
			{
				// Every point setter recomputes the cached normal, so Normal always matches the
				// points; as this is a struct, setting a point on a copy changes only that copy.
				myZero = value;
				UpdateNormal();
			}
		}

		public Vector3 One
		{
			get { return myOne; }
			
			set
			{
				myOne = value;
				UpdateNormal();
			}
		}

		public Vector3 Two
		{
			get { return myTwo; }

			set
			{
				myTwo = value;
				UpdateNormal();
			}
		}

		// Indexer support for getting one of the three points

		public Vector3 this[ int index ]
		{
			get
			{
				switch( index )
				{
					case 0:
						return myZero;
					case 1:
						return myOne;
					case 2:
						return myTwo;
				}

				throw new IndexOutOfRangeException();
			}
			set
			{
				switch( index )
				{
					case 0:
						// Goes through the properties, not the fields, so the normal is refreshed.
						Zero = value;
						break;
					case 1:
						One = value;
						break;
					case 2:
						Two = value;
						break;
					default:
						throw new IndexOutOfRangeException();
				}
			}
		}

		public Vector3 Normal
		{
			get
			{
				// Cached; the plane calculation is paid when a point changes, not on each read.
				return myNormal;
			}
		}

		private void UpdateNormal()
		{
			// The plane is built from the points in reverse order
			myNormal = ToPlane().Normal;
		}

		// Performs a test of whether a ray intersects this triangle
		// testCull is for backface culling - if true a ray through
		// the triangle from the back won't trigger an intersection
		public float? Intersects( Ray ray, bool testCull )
		{
			float distance = 0.0f;
			float U = 0.0f;
			float V = 0.0f;

			Vector3 U_dir = myOne - myZero;
			Vector3 V_dir = myTwo - myZero;

			Vector3 P = Vector3.Cross( ray.Direction, V_dir );

			float det = Vector3.Dot( U_dir, P );

			Vector3 T;
			Vector3 Q;

			if( testCull )
			{
				// With culling, a determinant below epsilon, every negative one included, counts
				// as a back-face or parallel ray, so no hit.
				if( det < myEpsilon )
				{
					return null;
				}

				// Here U, V and distance stay scaled by det and are compared against det instead
				// of 1, so the single division happens only after a hit is confirmed; det = 2 with
				// a raw U of 0.5 gives U = 0.25.
				T = ray.Position - myZero;

				U = Vector3.Dot( T, P );
				if( U < 0.0f || U > det )
				{
					return null;
				}

				Q = Vector3.Cross( T, U_dir );
				V = Vector3.Dot( ray.Direction, Q );
				if( V < 0.0f || U + V > det )
				{
					return null;
				}

				distance = Vector3.Dot( V_dir, Q );

				float invDet = 1 / det;
				distance *= invDet;
				U *= invDet;
				V *= invDet;
			}
			else
			{
				// Without culling either sign is accepted; only a near-zero determinant, a ray
				// parallel to the plane, is rejected.
				if( det > -myEpsilon && det < myEpsilon )
				{
					return null;
				}

				float fInvDet = 1.0f / det;

				T = ray.Position - myZero;
				U = Vector3.Dot( T, P ) * fInvDet;
				if( U < 0.0f || U > 1.0f )
				{
					return null;
				}

				Q = Vector3.Cross( T, U_dir );

				V = Vector3.Dot( ray.Direction, Q ) * fInvDet;
				if( V < 0.0f || U + V > 1.0f )
				{
					return null;
				}

				distance = Vector3.Dot( V_dir, Q ) * fInvDet;
			}

			// Unlike the static overload, a hit behind the ray origin comes back as a negative
			// distance, not null.
			return distance;
		}

		// Finds the distance between a given point and this triangle
		public void Distance( ref Vector3 fromPoint, out float? distance )
		{
			Distance( ref fromPoint, ref myZero, ref myOne, ref myTwo, out distance );
		}

		public static void Distance( ref Vector3 fromPoint, ref Vector3 vertex1, ref Vector3 vertex2, ref Vector3 vertex3, out float? distance )
		{
			Plane plane = new Plane( vertex1, vertex2, vertex3 );
			// The forward-order plane's normal is the opposite of Normal, so this ray points the
			// same way as Normal; a point on the other side, or one whose perpendicular foot lies
			// outside the triangle, gives null.
			Ray ray = new Ray( fromPoint, plane.Normal * -1 );

			Intersects( ref ray, ref vertex1, ref vertex2, ref vertex3, out distance );
		}

		// Finds distance and closest point on triangle
		public void Distance( ref Vector3 fromPoint, out float? distance, out Vector3? closestPoint )
		{
			Distance( ref fromPoint, ref myZero, ref myOne, ref myTwo, out distance, out closestPoint );
		}

		public static void Distance( ref Vector3 fromPoint, ref Vector3 vertex1, ref Vector3 vertex2, ref Vector3 vertex3, out float? distance, out Vector3? closestPoint )
		{
			Plane plane = new Plane( vertex1, vertex2, vertex3 );
			Ray ray = new Ray( fromPoint, plane.Normal * -1 );

			Intersects( ref ray, ref vertex1, ref vertex2, ref vertex3, out distance );

			if( distance.HasValue )
			{
				// The plane normal is unit length, so the ray parameter is the perpendicular
				// distance itself.
				closestPoint = ray.Position + ( ray.Direction * distance );
			}
			else
			{
				closestPoint = null;
				
				distance = null;
			}
		}

		// Performs a test of whether a ray intersects this triangle
		public void Intersects( ref Ray ray, out float? result )
		{
			// The fields are passed by ref, but the static method only reads them.
			Intersects( ref ray, ref myZero, ref myOne, ref myTwo, out result );
		}

		public static void Intersects( ref Ray ray, ref Vector3 vertex1, ref Vector3 vertex2, ref Vector3 vertex3, out float? result )
		{
			// Source: Fast Minimum Storage Ray-Triangle Intersection, Möller and Trumbore, 1997. 
			#region Source code

			// Compute vectors along two edges of the triangle.
			Vector3 edge1, edge2;

			Vector3.Subtract( ref vertex2, ref vertex1, out edge1 );
			Vector3.Subtract( ref vertex3, ref vertex1, out edge2 );

			// Compute the determinant.
			Vector3 directionCrossEdge2;
			Vector3.Cross( ref ray.Direction, ref edge2, out directionCrossEdge2 );

			float determinant;
			Vector3.Dot( ref edge1, ref directionCrossEdge2, out determinant );

			// If the ray is parallel to the triangle plane, there is no collision.
			// This also means that we are not culling, the ray may hit both the
			// back and the front of the triangle.
			if( determinant > -float.Epsilon && determinant < float.Epsilon )
			{
				result = null;
				return;
			}

			float inverseDeterminant = 1.0f / determinant;

			// Calculate the U parameter of the intersection point.
			Vector3 distanceVector;
			Vector3.Subtract( ref ray.Position, ref vertex1, out distanceVector );

			float triangleU;
			Vector3.Dot( ref distanceVector, ref directionCrossEdge2, out triangleU );
			triangleU *= inverseDeterminant;

			// Make sure it is inside the triangle.
			if( triangleU < 0 || triangleU > 1 )
			{
				result = null;
				return;
			}

			// Calculate the V parameter of the intersection point.
			Vector3 distanceCrossEdge1;
			Vector3.Cross( ref distanceVector, ref edge1, out distanceCrossEdge1 );

			float triangleV;
			Vector3.Dot( ref ray.Direction, ref distanceCrossEdge1, out triangleV );
			triangleV *= inverseDeterminant;

			// Make sure it is inside the triangle.
			if( triangleV < 0 || triangleU + triangleV > 1 )
			{
				result = null;
				return;
			}

			// Compute the distance along the ray to the triangle.
			float rayDistance;
			Vector3.Dot( ref edge2, ref distanceCrossEdge1, out rayDistance );
			rayDistance *= inverseDeterminant;

			// Is the triangle behind the ray origin?
			if( rayDistance < 0 )
			{
				result = null;
				return;
			}

			result = rayDistance;

			#endregion
		}

		// Returns a plane by end1 -> end3 -> end2
		public Plane ToPlane()
		{
			// Reversing the order flips the sign of the normal compared with Plane(Zero, One,
			// Two), which the static Distance methods build.
			return new Plane( myTwo, myOne, myZero );
		}
	}
}
