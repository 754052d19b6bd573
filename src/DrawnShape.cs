using UnityEngine;

public class DrawnShape
{
	public Slugball[] drawnSlugballs;
	public ShapeType type;
	public GameObject Halo;
}
