/*
 * Keeps one shape type in step between the editor's shape list and the drawn shapes. It can add an
 * entry, recolor every entry, slugball and halo of that type, or empty and remove them.
 */
using UnityEngine;
using System.Collections;

public class ShapeBar : MonoBehaviour {
	public LevelBuilder levelBuilder;
	public SlugballManager slugballManager;
	public ShapeType sType;

	public void AddShape(Color color)
	{
		Shapes s = new Shapes();
		s.shapeType = sType;
		s.shapeColor = color;
		s.shapeQuantity = 0;
		levelBuilder.shapesInEditor.Add(s);
	}
	public void ChangeColor(Color color)
	{
		
		foreach(Shapes s in levelBuilder.shapesInEditor)
		{
			if(s.shapeType == sType)
			{
				s.shapeColor = color;
			}
		}
		foreach(DrawnShape dS in slugballManager.drawnSlugballList)
		{
			if(dS.type == sType)
			{
				foreach(Slugball slugball in dS.drawnSlugballs)
				{
					slugball.renderer.material.SetColor("_SlugColor", color);
				}
				dS.Halo.renderer.material.SetColor("_Color", color);
			}
		}
	}
	/// <summary>
	/// The parameter hides the sType field, so the type removed comes from the caller, not from
	/// this bar.
	/// </summary>
	public void DeleteShape(ShapeType sType)
	{
		ArrayList forRemoving = new ArrayList();
		foreach(DrawnShape dS in slugballManager.drawnSlugballList)
		{
			if(dS.type == sType)
			{
				foreach(Slugball slugball in dS.drawnSlugballs)
				{
					slugball.State = SlugballState.EMPTY;
				}
				// Runs once per matching drawn shape, after its slugballs are marked empty.
				slugballManager.UpdateAll();
				forRemoving.Add(dS);
				Destroy(dS.Halo);
			}
		}
		DeleteShapeFromList(sType);
		// Removal waits until the loop above ends, so drawnSlugballList isn't changed while it is
		// being enumerated.
		foreach(DrawnShape dS in forRemoving)
		{
			slugballManager.drawnSlugballList.Remove(dS);
		}
	}

	void DeleteShapeFromList(ShapeType sType)
	{
		// Looping over the array from ToArray lets every matching entry be removed from the list
		// inside the loop.
		foreach(Shapes s in levelBuilder.shapesInEditor.ToArray())
		{
			if(s.shapeType == sType)
			{
				levelBuilder.shapesInEditor.Remove(s);
			}
		}
	}
}
