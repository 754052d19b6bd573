using UnityEngine;

public struct Shape
{
	public Matrix4x4 Matrix;
	public int SlugballsQuantity;
	public ShapeType Type;
	public float rotation;
}
