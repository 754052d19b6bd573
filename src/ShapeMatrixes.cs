/*
 * Builds a catalogue of 34 block patterns on 4x4 matrices, each with its cell count, shape type
 * and a rotation value, in the order they are added to ShapesList. Base patterns are written cell
 * by cell, where mRC means row R and column C and 1 marks a filled cell. Other orientations come
 * from transposing a pattern or from Rotate, which turns a pattern a quarter clockwise and shifts
 * it back to the top-left corner. Several rotations build on the previous one, so the order of
 * these blocks matters.
 */
using UnityEngine;
using System.Collections;

public class ShapeMatrixes : MonoBehaviour {
	private Shape Point;
	private Shape DoubleH, DoubleV, DiagonalUp, DiagonalDown;
	private Shape QuadM;
	private Shape LittleL, LittleL90, LittleL180, LittleL270;
	private Shape BigL, BigL90, BigL180, BigL270, BigLT, BigL90T, BigL180T, BigL270T;
	private Shape LineHorizontal, LineVertical;
	private Shape Rhomb;
	private Shape X;
	private Shape Seven, Seven90, Seven180, Seven270;
	private Shape SevenM, SevenM90, SevenM180, SevenM270;
	private Shape T, T90, T180, T270;
	/// <summary>
	/// In every entry, SlugballsQuantity equals the number of cells set to 1 in its matrix.
	/// </summary>
	public ArrayList ShapesList = new ArrayList();
	
	public ShapeMatrixes()
	{
		// Every base pattern below has a set cell in row 0 and in column 0, the same top-left
		// anchoring that Rotate produces; transposing keeps it.
		Point.Matrix.m00 = 1;
		Point.SlugballsQuantity = 1;
		Point.Type = ShapeType.POINT;
		ShapesList.Add(Point);
		
		DoubleH.Matrix.m00 = 1;
		DoubleH.Matrix.m01 = 1;
		DoubleH.SlugballsQuantity = 2;
		DoubleH.Type = ShapeType.DOUBLE;
		ShapesList.Add(DoubleH);
		
		// Transposing mirrors across the main diagonal, turning the row pair (0,0),(0,1) into the
		// column pair (0,0),(1,0).
		DoubleV.Matrix = DoubleH.Matrix.transpose;
		DoubleV.SlugballsQuantity = 2;
		DoubleV.Type = ShapeType.DOUBLE;
		DoubleV.rotation = 90f;
		ShapesList.Add(DoubleV);
		
		DiagonalDown.Matrix.m00 = 1;  //RL -> LR
		DiagonalDown.Matrix.m11 = 1;
		DiagonalDown.SlugballsQuantity = 2;
		DiagonalDown.Type = ShapeType.DIAGONAL;
		DiagonalDown.rotation = 90f;
		ShapesList.Add(DiagonalDown);
		
		DiagonalUp.Matrix.m01 = 1; //LR -> RL
		DiagonalUp.Matrix.m10 = 1;
		DiagonalUp.SlugballsQuantity = 2;
		DiagonalUp.Type = ShapeType.DIAGONAL;
		ShapesList.Add(DiagonalUp);
		
		QuadM.Matrix.m00 = 1;
		QuadM.Matrix.m01 = 1;
		QuadM.Matrix.m10 = 1;
		QuadM.Matrix.m11 = 1;
		QuadM.SlugballsQuantity = 4;
		QuadM.Type = ShapeType.QUAD;
		ShapesList.Add(QuadM);
		
		LittleL.Matrix.m00 = 1;
		LittleL.Matrix.m10 = 1;
		LittleL.Matrix.m11 = 1;
		LittleL.SlugballsQuantity = 3;
		LittleL.Type = ShapeType.LITTLEL;
		LittleL.rotation = 90f;
		ShapesList.Add(LittleL);
		
		// Rotate returns a shape with only its matrix filled, so quantity and type are set again
		// after each call.
		LittleL90 = Rotate(LittleL);
		LittleL90.SlugballsQuantity = 3;
		LittleL90.Type = ShapeType.LITTLEL;
		ShapesList.Add(LittleL90);
		
		// For this three-cell L the transpose, (0,0),(0,1),(1,1), equals the half turn of the
		// original.
		LittleL180.Matrix = LittleL.Matrix.transpose;
		LittleL180.SlugballsQuantity = 3;
		LittleL180.Type = ShapeType.LITTLEL;
		LittleL180.rotation = 270f;
		ShapesList.Add(LittleL180);
		
		LittleL270 = Rotate(LittleL180);
		LittleL270.SlugballsQuantity = 3;
		LittleL270.Type = ShapeType.LITTLEL;
		LittleL270.rotation = 180f;
		ShapesList.Add(LittleL270);
		
		BigL.Matrix.m00 = 1;
		BigL.Matrix.m10 = 1;
		BigL.Matrix.m20 = 1;
		BigL.Matrix.m21 = 1;
		BigL.SlugballsQuantity = 4;
		BigL.Type = ShapeType.BIGL;
		BigL.rotation = 90f;
		ShapesList.Add(BigL);
		
		// Example: BigL holds (0,0),(1,0),(2,0),(2,1); Rotate gives (0,0),(0,1),(0,2),(1,0), a row
		// of three with one cell below its left end.
		BigL90 = Rotate(BigL);
		BigL90.SlugballsQuantity = 4;
		BigL90.Type = ShapeType.BIGL;
		ShapesList.Add(BigL90);
		
		// BigL180 and BigL270 each rotate the previous result, so BigL90 must be built first.
		BigL180 = Rotate(BigL90);
		BigL180.SlugballsQuantity = 4;
		BigL180.Type = ShapeType.BIGL;
		BigL180.rotation = 270f;
		ShapesList.Add(BigL180);
		
		BigL270 = Rotate(BigL180);
		BigL270.SlugballsQuantity = 4;
		BigL270.Type = ShapeType.BIGL;
		BigL270.rotation = 180f;
		ShapesList.Add(BigL270);
		
		// These four transpose the rotated L matrices, giving the mirror-image L in four
		// orientations.
		BigLT.Matrix = BigL270.Matrix.transpose;
		BigLT.SlugballsQuantity = 4;
		BigLT.Type = ShapeType.BIGL;
		BigLT.rotation = 271f;
		ShapesList.Add(BigLT);
		
		BigL90T.Matrix = BigL180.Matrix.transpose;
		BigL90T.SlugballsQuantity = 4;
		BigL90T.Type = ShapeType.BIGL;
		BigL90T.rotation = 181f;
		ShapesList.Add(BigL90T);
		
		BigL180T.Matrix = BigL90.Matrix.transpose;
		BigL180T.SlugballsQuantity = 4;
		BigL180T.Type = ShapeType.BIGL;
		BigL180T.rotation = 91f;
		ShapesList.Add(BigL180T);
		
		BigL270T.Matrix = BigL.Matrix.transpose;
		BigL270T.SlugballsQuantity = 4;
		BigL270T.Type = ShapeType.BIGL;
		BigL270T.rotation = 1f;
		ShapesList.Add(BigL270T);
		
		//END: Big L
		X.Matrix.m00 = 1;
		X.Matrix.m02 = 1;
		X.Matrix.m11 = 1;
		X.Matrix.m20 = 1;
		X.Matrix.m22 = 1;
		X.SlugballsQuantity = 5;
		X.Type = ShapeType.X;
		ShapesList.Add(X);
		
		LineHorizontal.Matrix.m00 = 1;
		LineHorizontal.Matrix.m01 = 1;
		LineHorizontal.Matrix.m02 = 1;
		LineHorizontal.Matrix.m03 = 1;
		LineHorizontal.SlugballsQuantity = 4;
		LineHorizontal.Type = ShapeType.LINE;
		ShapesList.Add(LineHorizontal);
		
		LineVertical.Matrix = LineHorizontal.Matrix.transpose;
		LineVertical.SlugballsQuantity = 4;
		LineVertical.Type = ShapeType.LINE;
		LineVertical.rotation = 90f;
		ShapesList.Add(LineVertical);
		
		Rhomb.Matrix.m01 = 1;
		Rhomb.Matrix.m10 = 1;
		Rhomb.Matrix.m12 = 1;
		Rhomb.Matrix.m21 = 1;
		Rhomb.SlugballsQuantity = 4;
		Rhomb.Type = ShapeType.RHOMB;
		ShapesList.Add(Rhomb);
		
		Seven.Matrix.m00 = 1;
		Seven.Matrix.m01 = 1;
		Seven.Matrix.m02 = 1;
		Seven.Matrix.m11 = 1;
		Seven.Matrix.m20 = 1;
		Seven.SlugballsQuantity = 5;
		Seven.Type = ShapeType.SEVEN;
		ShapesList.Add(Seven);

		// The Seven and SevenM chains work like the BigL chain; SevenM differs from Seven only in
		// having (2,2) set instead of (2,0).
		Seven90 = Rotate(Seven); 
		Seven90.SlugballsQuantity = 5;
		Seven90.Type = ShapeType.SEVEN;
		Seven90.rotation = 90f;
		ShapesList.Add(Seven90);
		
		Seven180 = Rotate(Seven90);
		Seven180.SlugballsQuantity = 5;
		Seven180.Type = ShapeType.SEVEN;
		Seven180.rotation = 180f;
		ShapesList.Add(Seven180);

		Seven270 = Rotate(Seven180);
		Seven270.SlugballsQuantity = 5;
		Seven270.Type = ShapeType.SEVEN;
		Seven270.rotation = 270f;
		ShapesList.Add(Seven270);
		
		SevenM.Matrix.m00 = 1;
		SevenM.Matrix.m01 = 1;
		SevenM.Matrix.m02 = 1;
		SevenM.Matrix.m11 = 1;
		SevenM.Matrix.m22 = 1;
		SevenM.SlugballsQuantity = 5;
		SevenM.Type = ShapeType.SEVEN;
		SevenM.rotation = 1f;
		ShapesList.Add(SevenM);

		SevenM90 = Rotate(SevenM);
		SevenM90.SlugballsQuantity = 5;
		SevenM90.Type = ShapeType.SEVEN;
		SevenM90.rotation = 91f;
		ShapesList.Add(SevenM90);
		
		SevenM180 = Rotate(SevenM90);
		SevenM180.SlugballsQuantity = 5;
		SevenM180.Type = ShapeType.SEVEN;
		SevenM180.rotation = 181f;
		ShapesList.Add(SevenM180);
		
		SevenM270 = Rotate(SevenM180);
		SevenM270.SlugballsQuantity = 5;
		SevenM270.Type = ShapeType.SEVEN;
		SevenM270.rotation = 271f;
		ShapesList.Add(SevenM270);
		
		T.Matrix.m01 = 1;
		T.Matrix.m10 = 1;
		T.Matrix.m11 = 1;
		T.Matrix.m12 = 1;
		T.SlugballsQuantity = 4;
		T.Type = ShapeType.T;
		ShapesList.Add(T);

		T90 = Rotate(T); 
		T90.SlugballsQuantity = 4;
		T90.Type = ShapeType.T;
		T90.rotation = 90f;
		ShapesList.Add(T90);
		
		T180 = Rotate(T90);
		T180.SlugballsQuantity = 4;
		T180.Type = ShapeType.T;
		T180.rotation = 180f;
		ShapesList.Add(T180);

		T270 = Rotate(T180);
		T270.SlugballsQuantity = 4;
		T270.Type = ShapeType.T;
		T270.rotation = 270f;
		ShapesList.Add(T270);
	}
	
	/// <summary>
	/// Needs at least one cell equal to exactly 1, or rows[0] throws. shapeToRotate.Matrix is
	/// overwritten with the turned cells before the shift step reads them.
	/// </summary>
	private Shape Rotate(Shape shapeToRotate) // Rotate matrix 90 degree clockwise
	{
		ArrayList toRotate = new ArrayList();  
		Shape rotatedShape; 
		rotatedShape = new Shape();
		ArrayList columns = new ArrayList();
		ArrayList rows = new ArrayList();
		ArrayList TCols = new ArrayList();
		ArrayList TRows = new ArrayList();
		int h  = 0;

		
		// Matrix4x4's single index is column-major, so toRotate[h] holds the cell at row h%4,
		// column h/4.
		for(int j = 0; j < 16; j++)
			toRotate.Add(shapeToRotate.Matrix[j]);
		
		// Writing row by row with columns counting down gives new[y,x] = old[3-x,y], a clockwise
		// quarter turn that leaves the cells against the right edge.
		for ( int y=0; y <4; y++)
		{
			for (int x=3; x>-1; x--)
			{	
				shapeToRotate.Matrix[y,x] = (float)toRotate[h];
				h++;
			}
		}
		
		// Collects every cell equal to 1; the sorted lists give the smallest row and column, which
		// are used as the shift.
		for(int y = 0; y < 4; y ++)
		{
			for(int x = 0; x < 4; x++)
			{
				if(shapeToRotate.Matrix[y,x] == 1)
				{
					rows.Add(y);
					columns.Add(x);
					TRows.Add(y);
					TCols.Add(x);
				}
			}
		}
		
		rows.Sort();
		columns.Sort();
		
		for(int i = 0; i < TRows.Count; i++)
		{
			// Example: the L (0,0),(1,0),(1,1) lands at (0,3),(0,2),(1,2); minimum row 0 and
			// column 2 shift it to (0,1),(0,0),(1,0).
			rotatedShape.Matrix[(int)TRows[i] - (int)rows[0], (int)TCols[i] - (int)columns[0]] = 1; 
		}
		
		return rotatedShape;
	}
}
