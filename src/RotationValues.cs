/*
 * Serializable integer-vector types for rotation settings: RotationValues pairs per-axis TriBool
 * flags with an integer target, VectorInt3 converts to and from Vector3, and Foo wraps a double
 * with conversions.
 */
using UnityEngine;

[System.Serializable] 
public class RotationValues 
{
	public TriBool random;
	public VectorInt3 rotateto;
}

[System.Serializable]
public class VectorInt3 
{
	public int x;
	public int y;
	public int z;
	public VectorInt3(int X, int Y, int Z)
	{
		x = X;
		y = Y;
		z = Z;
	}

	public Vector3 XYZ{
		get{return new Vector3(x, y, z);}
	}
	public static VectorInt3 operator +(VectorInt3 v1, Vector3 v2)
    {
        // Each sum is cut toward zero: (1,1,1) plus (0.9,-1.5,2.2) gives 1.9, -0.5 and 3.2, so the
        // result is (1,0,3).
        return new VectorInt3((int)(v1.x + v2.x), (int)(v1.y + v2.y), (int)(v1.z + v2.z));
    }

	public static implicit operator VectorInt3(Vector3 vector)
	{
		// Implicit, so any Vector3 silently loses its fractions here.
		return new VectorInt3((int)vector.x, (int)vector.y, (int)vector.z);	
	}
	
	public static implicit operator Vector3(VectorInt3 vector)
	{
		return new Vector3(vector.x, vector.y, vector.z);	
	}
}

public class Foo
{
    public Foo(double d)
    {
        this.X = d;
    }

    public double X { get; private set; }

    public static implicit operator Foo(double d)
    {
        return new Foo(d);
    }

    public static explicit operator double(Foo f)
    {
        return f.X;
    }
}

[System.Serializable]
public class TriBool 
{
	public bool x;
	public bool y;
	public bool z;
}
