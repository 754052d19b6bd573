using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Builds the level named by PlayerPrefs "LevelFile" (LevelData XML). DataArray holds the board:
/// its first value is the width, then the cells follow row by row, 1 for a ball and 0 for a hole.
/// Each ball gets its row in N and its column in M and sits at (2M, -2N) under the board, where
/// SetHalo expects it. Content lists one Shapes entry per shape type; each gets a counter.
/// </summary>
public class LevelBuilder : MonoBehaviour {

	public GameObject Slugball;
	public GameObject Counter;
	public SlugballManager slugballManager;
	public Vector3 CounterOffset = new Vector3(0, -3, 0);
	public Texture currentLevelCounterTexture;
	public Texture Hash;

	public Shapes[] shapesInLevel;
	public ArrayList shapesInEditor = new ArrayList();
	public string LevelName = string.Empty;
	public int LevelEnergy;

	private ArrayList slugballs = new ArrayList();
	private Hashtable counters = new Hashtable();

	void Start()
	{
		Reset(PlayerPrefs.GetString("LevelFile"));
	}

	/// <summary>
	/// Reads the level file anew and rebuilds shapes, counters and board. Balls already built are
	/// kept and moved to the new cells, since SlugballManager.Reset still plays its effect on them.
	/// </summary>
	public void Reset(string levelFile)
	{
		XmlSerializer bf = new XmlSerializer(typeof(LevelData));
		FileStream fs = new FileStream(levelFile, FileMode.Open);
		LevelData data = (LevelData) bf.Deserialize(fs);
		fs.Close();

		LevelName = data.Name;
		LevelEnergy = data.Energy;
		shapesInLevel = (Shapes[]) data.Content.ToArray(typeof(Shapes));

		int width = data.DataArray[0];
		int count = 0;
		for(int i = 1; i < data.DataArray.Length; i++)
		{
			if(data.DataArray[i] == 1)
			{
				if(count == slugballs.Count)
				{
					GameObject ball = (GameObject)Instantiate(Slugball);
					ball.transform.parent = slugballManager.transform;
					slugballs.Add(ball.GetComponent<Slugball>());
				}
				Slugball slugball = (Slugball)slugballs[count];
				slugball.N = (i - 1) / width;
				slugball.M = (i - 1) % width;
				slugball.State = SlugballState.EMPTY;
				slugball.transform.localPosition = new Vector3(slugball.M * 2, slugball.N * (-2), 0);
				count++;
			}
		}
		while(slugballs.Count > count)
		{
			Destroy(((Slugball)slugballs[count]).gameObject);
			slugballs.RemoveAt(count);
		}

		foreach(GameObject counter in counters.Values)
		{
			Destroy(counter);
		}
		counters.Clear();
		for(int i = 0; i < shapesInLevel.Length; i++)
		{
			GameObject counter = (GameObject)Instantiate(Counter);
			counter.name = shapesInLevel[i].shapeType.ToString();
			counter.transform.parent = transform;
			counter.transform.localPosition = CounterOffset * i;
			counters[shapesInLevel[i].shapeType] = counter;
			ChangeCounter(shapesInLevel[i].shapeType, shapesInLevel[i].shapeQuantity.ToString(), currentLevelCounterTexture);
			FlagShapeColor(shapesInLevel[i].shapeType, shapesInLevel[i].shapeColor);
		}
	}

	public void ChangeCounter(ShapeType type, int quantity)
	{
		((GameObject)counters[type]).GetComponent<TextMesh>().text = quantity.ToString();
	}

	/// <summary>
	/// An empty text with the Hash texture shows the type as used up.
	/// </summary>
	public void ChangeCounter(ShapeType type, string text, Texture counterTexture)
	{
		GameObject counter = (GameObject)counters[type];
		counter.GetComponent<TextMesh>().text = text;
		counter.renderer.material.mainTexture = counterTexture;
	}

	public void FlagShapeColor(ShapeType type, Color color)
	{
		((GameObject)counters[type]).renderer.material.color = color;
	}
}
