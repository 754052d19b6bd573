/*
 * Builds the level scene from prefabs and components the way the game's host does, loads a level
 * file through PlayerPrefs, and then drives it with strokes, clicks and frame steps. The helpers
 * find balls by row and column, read counters as a number or # for a used-up type, and turn a
 * shape matrix into a string of row-column cells to compare. The tests cover the shape table,
 * board layout and counters, placing, refusing and deleting shapes, the reset buttons, the custom
 * pointer with the first tutorial's flag, and the editor's shape bar.
 */
using System.Collections;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using UnityEngine;
using Xunit;

/// <summary>
/// Playing a level: the board from a level file, drawing and deleting shapes, reset and the
/// editor's shape bar, through the level scene's objects built as the example host builds them.
/// </summary>
public class LevelTests : GameTest
{
	SlugballManager manager;
	LevelBuilder builder;

	// The level scene without its win sequence: no ProfileManager, so no win is recorded.
	void Build(string levelFile, bool editor = false)
	{
		// The level path reaches the scene through PlayerPrefs under "LevelFile", set before any
		// scene object is made.
		PlayerPrefs.SetString("LevelFile", levelFile);
		GameObject sounds = Obj("GameplaySounds");
		// Two SetSound sources under GameplaySounds.
		for (int i = 0; i < 2; i++) Sound("SetSound", sounds);
		PlacingFX fx = Obj("PlacingFX").AddComponent<PlacingFX>();
		fx.PlaceFX = Prefab("PlaceFX", typeof(ParticleEmitter), typeof(ParticleAnimator));
		fx.DeleteFX = Prefab("DeleteFX", typeof(ParticleEmitter), typeof(ParticleAnimator));
		manager = Make<SlugballManager>(m =>
		{
			m.shapeMatrixes = Obj("ShapeMatrixes").AddComponent<ShapeMatrixes>();
			m.placeFX = fx;
			m.GameplaySounds = sounds;
			m.as_DeleteSounds = new[] { Sound("DeleteSound") };
			m.isInEditor = editor;
			m.bDeleteByClick = true;
			// Each public Halo field gets a prefab named after the field, so a placed halo's clone
			// name, such as "HaloQUAD(Clone)", shows which field was used.
			foreach (var f in typeof(SlugballManager).GetFields().Where(f => f.Name.StartsWith("Halo")))
				f.SetValue(m, Prefab(f.Name, typeof(MeshRenderer)));
			builder = Obj("LevelBuilder").AddComponent<LevelBuilder>();
			builder.slugballManager = m;
			builder.Slugball = Prefab("Slugball", typeof(MeshRenderer), typeof(MeshCollider), typeof(Slugball));
			builder.Slugball.tag = "Slugball";
			builder.Counter = Prefab("Counter", typeof(MeshRenderer), typeof(TextMesh));
			builder.currentLevelCounterTexture = new Texture2D(1, 1);
			builder.Hash = new Texture2D(1, 1);
			m.levelBuilder = builder;
		});
		// One frame, so that the new objects get their start-up calls and the board is built
		// before the test looks at it.
		EngineHost.Step();
	}

	// A full square board listing the given shape types once each.
	static string Level(int size, params ShapeType[] types)
	{
		// DataArray holds the side length and then one 1 per cell: size 4 gives 17 numbers, a full
		// 4×4 board. Each listed type is allowed once.
		LevelData data = new LevelData { Name = "#TEST", Energy = 1, DataArray = new[] { size }.Concat(Enumerable.Repeat(1, size * size)).ToArray() };
		foreach (ShapeType t in types) data.Content.Add(new Shapes { shapeType = t, shapeQuantity = 1, shapeColor = new Color(0.5f, 0.25f, 1f, 1f) });
		using (FileStream fs = new FileStream("Levels/Test.asl", FileMode.Create)) new XmlSerializer(typeof(LevelData)).Serialize(fs, data);
		return "Levels/Test.asl";
	}

	Slugball[] Balls => manager.GetComponentsInChildren<Slugball>();
	/// <summary>
	/// Single throws unless exactly one ball has that row and column.
	/// </summary>
	Slugball Ball(int r, int c) => Balls.Single(b => b.N == r && b.M == c);
	DrawnShape[] Drawn => manager.drawnSlugballList.Cast<DrawnShape>().ToArray();
	Color SlugColor(Slugball b) => b.renderer.material.GetColor("_SlugColor");

	TextMesh Counter(ShapeType t) => builder.GetComponentsInChildren<TextMesh>().Single(x => x.name == t.ToString());

	// What the counter of a type shows: its number, or # once the type is used up.
	string Shown(ShapeType t)
	{
		TextMesh m = Counter(t);
		// A used-up counter is recognised by its texture being builder.Hash, not by its text.
		return m.renderer.material.mainTexture == builder.Hash ? "#" : m.text;
	}

	// One drag over the balls at "row,column row,column ...".
	void Stroke(string cells) => Drag(cells.Split(' ').Select(x => Ball(int.Parse(x.Split(',')[0]), int.Parse(x.Split(',')[1])).gameObject).ToArray());

	/// <summary>
	/// Each set cell of the 4×4 matrix becomes a row digit followed by a column digit, in row-major
	/// order; cells (0,1) and (1,0) give "01 10".
	/// </summary>
	static string Cells(Matrix4x4 m) =>
		string.Join(" ", Enumerable.Range(0, 16).Where(i => m[i / 4, i % 4] == 1).Select(i => i / 4 + "" + i % 4));

	// The cells turned clockwise: (r, c) goes to (c, lowest row count - 1 - r).
	static string TurnedClockwise(Matrix4x4 m)
	{
		// For entry 30, "01 10 11 12", maxRow is 1. (0,1) goes to (1,1), (1,0) to (0,0), (1,1) to
		// (1,0) and (1,2) to (2,0), which is "00 10 11 20", the cells of entry 31.
		var cells = Enumerable.Range(0, 16).Where(i => m[i / 4, i % 4] == 1).Select(i => (r: i / 4, c: i % 4)).ToArray();
		int maxRow = cells.Max(x => x.r);
		Matrix4x4 turned = new Matrix4x4();
		foreach (var x in cells) turned[x.c, maxRow - x.r] = 1;
		return Cells(turned);
	}

	[Fact]
	public void ShapeTableHoldsEachOrientationTurnedClockwise()
	{
		ArrayList list = new GameObject().AddComponent<ShapeMatrixes>().ShapesList;
		// 34 entries, the same count as the Orientations theory data, which runs indexes 0 to 33.
		Assert.Equal(34, list.Count);
		Assert.Equal("01 10 11 12", Cells(((Shape)list[30]).Matrix));
		Assert.Equal("00 10 11 20", Cells(((Shape)list[31]).Matrix));
		// Every entry that Rotate makes is the entry before it turned clockwise.
		foreach (int i in new[] { 7, 9, 11, 12, 13, 23, 24, 25, 27, 28, 29, 31, 32, 33 })
			Assert.Equal(TurnedClockwise(((Shape)list[i - 1]).Matrix), Cells(((Shape)list[i]).Matrix));
		// Each entry counts the balls of its matrix.
		Assert.All(list.Cast<Shape>(), s => Assert.Equal(Cells(s.Matrix).Split(' ').Length, s.SlugballsQuantity));
	}

	[Theory]
	[InlineData(1, "00 01 10 11", "0,0 0,1 1,1 1,0")]
	[InlineData(2, "00 01 02 10 11 12", "0,0 0,1 1,1 1,0|0,2 1,2")]
	[InlineData(3, "00 01 02 03 10 11 12 13 20 21 22 23", "0,0 0,1 0,2 0,3|1,0 1,1 2,1 2,0|1,2 1,3|2,2 2,3")]
	[InlineData(4, "00 01 02 03 10 11 12 20 21 22", "0,0 0,1 0,2 1,1|1,0 2,0 2,1|0,3|1,2 2,2")]
	[InlineData(5, "00 01 02 03 10 11 12 13 20 21 22 23 30 31 32 33", "0,0 1,0 2,0 3,0|0,1 0,2 1,2 1,1|0,3 1,3 2,3 2,2|2,1 3,2|3,1|3,3")]
	public void BoardHasABallPerCellTwoUnitsApartAndCountersForTheListedShapesThatFillIt(int n, string cells, string solution)
	{
		Build("Levels/Tutorial" + n + ".asl");
		Assert.Equal("#LEVEL#TUTORIAL#LEVEL" + n, builder.LevelName);
		// The key N*4+M sorts the balls row by row on boards of up to four columns, the widest
		// used here.
		Assert.Equal(cells, string.Join(" ", Balls.OrderBy(b => b.N * 4 + b.M).Select(b => b.N + "" + b.M)));
		foreach (Slugball b in Balls)
		{
			Assert.Same(manager.transform, b.transform.parent);
			// Balls are two units apart and rows go down: row 1, column 2 sits at (4, -2, 0).
			Assert.Equal(new Vector3(2 * b.M, -2 * b.N, 0), b.transform.localPosition);
			Assert.Equal(SlugballState.EMPTY, b.State);
		}
		foreach (Shapes s in builder.shapesInLevel)
		{
			Assert.Equal(s.shapeQuantity.ToString(), Shown(s.shapeType));
			Assert.Equal(s.shapeColor, Counter(s.shapeType).renderer.material.color);
		}
		// Each level lists one kind more than the one before, and its shapes fill its board exactly.
		Assert.Equal(n, builder.shapesInLevel.Length);
		// Strokes are separated by '|'. After all of them every ball is taken and every listed
		// quantity is spent.
		foreach (string stroke in solution.Split('|')) Stroke(stroke);
		Assert.All(Balls, b => Assert.Equal(SlugballState.TAKEN, b.State));
		Assert.All(builder.shapesInLevel, s => Assert.Equal(0, s.shapeQuantity));
	}

	[Fact]
	public void DrawingAListedShapePlacesIt()
	{
		Build("Levels/Tutorial2.asl");
		Stroke("0,0 0,1 1,1 1,0");
		Color quad = builder.shapesInLevel.Single(s => s.shapeType == ShapeType.QUAD).shapeColor;
		DrawnShape shape = Drawn.Single();
		Assert.Equal(ShapeType.QUAD, shape.type);
		Assert.Equal(4, shape.drawnSlugballs.Length);
		foreach (Slugball b in shape.drawnSlugballs)
		{
			Assert.Equal(SlugballState.TAKEN, b.State);
			Assert.Equal(quad, SlugColor(b));
			Assert.Equal(1f, b.renderer.material.GetFloat("_MaskRange"));
		}
		Assert.Equal("HaloQUAD(Clone)", shape.Halo.name);
		Assert.Same(manager.transform, shape.Halo.transform.parent);
		// The centre of balls (0,0), (0,1), (1,0) and (1,1) is (1, -1), and the halo sits 0.1 in
		// front of it.
		Assert.Equal(new Vector3(1, -1, -0.1f), shape.Halo.transform.localPosition);
		Assert.Equal(quad, shape.Halo.renderer.material.GetColor("_Color"));
		Assert.NotNull(GameObject.Find("PlaceFX(Clone)"));
		Assert.Equal("#", Shown(ShapeType.QUAD));
		// Once used up, the counter turns grey at alpha 0.2; deleting the shape brings alpha back
		// to 1.
		Assert.Equal(new Color(0.25f, 0.25f, 0.25f, 0.2f), Counter(ShapeType.QUAD).renderer.material.color);
		Assert.Equal("1", Shown(ShapeType.DOUBLE));
		Assert.Equal(SlugballState.EMPTY, Ball(0, 2).State);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void DeletingAShapeFreesItsBallsAndCountsItBack(bool byRightClick)
	{
		Build("Levels/Tutorial2.asl");
		Stroke("0,0 0,1 1,1 1,0");
		GameObject halo = Drawn.Single().Halo;
		// Right-click path: the pointer is over ball (1,1), button 1 is held for one frame and
		// released, then three more frames let the deletion finish.
		if (byRightClick)
		{
			EngineHost.SetMouseOver(Ball(1, 1).gameObject);
			EngineHost.SetMouseButton(1, true);
			EngineHost.Step();
			EngineHost.SetMouseButton(1, false);
			EngineHost.Steps(3);
		}
		else Stroke("1,1 1,0 0,0 0,1");
		Assert.Empty(Drawn);
		// A destroyed halo converts to false through the engine object's bool operator.
		Assert.False(halo);
		Assert.All(Balls, b => Assert.Equal(SlugballState.EMPTY, b.State));
		Assert.Equal("1", Shown(ShapeType.QUAD));
		Assert.Equal(1f, Counter(ShapeType.QUAD).renderer.material.color.a);
		Assert.NotNull(GameObject.Find("DeleteFX(Clone)"));
	}

	[Fact]
	public void ResetButtonsEmptyTheBoardAndRestoreTheCounters()
	{
		Build("Levels/Tutorial2.asl");
		Reset reset = Make<Reset>(r => { r.lBuilder = builder; r.sManager = manager; });
		Profiles();
		TutorialShower tutorial = Make<TutorialShower>();
		InGameMenu menu = Make<InGameMenu>(m => { m.tutorialShower = tutorial; m.reset = reset; m.Reset_Menu_Button = new GUIStyle(); m.isPreloaderFinished = true; });
		// The corner Reset button, then the Escape menu's Reset.
		foreach (System.Action press in new System.Action[] { () => EngineHost.ClickGUI(50, 720), () => { Key(KeyCode.Escape); EngineHost.ClickGUI(512, 300); } })
		{
			EngineHost.SetMousePosition(512, 600);
			Stroke("0,0 0,1 1,1 1,0");
			Stroke("0,2 1,2");
			GameObject[] halos = Drawn.Select(d => d.Halo).ToArray();
			Assert.Equal(2, halos.Length);
			press();
			EngineHost.Steps(3);
			Assert.False(Field<bool>(menu, "showMenu"));
			Assert.Empty(Drawn);
			Assert.All(halos, h => Assert.False(h));
			// Reset keeps all six balls of the 2×3 board and only empties them.
			Assert.Equal(6, Balls.Length);
			Assert.All(Balls, b => Assert.Equal(SlugballState.EMPTY, b.State));
			Assert.Equal("1", Shown(ShapeType.QUAD));
			Assert.Equal("1", Shown(ShapeType.DOUBLE));
		}
		EngineHost.SetMousePosition(512, 600);
		// After both resets a shape can still be drawn.
		Stroke("0,0 0,1 1,1 1,0");
		Assert.Single(Drawn);
	}

	[Fact]
	public void PointerHighlightsABallForbidsTheFlagWhoseClickBringsInDrawingInTheFirstTutorial()
	{
		Build("Levels/Tutorial1.asl");
		PlayerPrefs.SetInt("Custom_Mouse", 0);
		// The board's camera looks at the balls; the GUI camera, far to the side, at the flag.
		Camera ballCam = Obj("SlugballCam").AddComponent<Camera>(), guiCam = Obj("GUICam").AddComponent<Camera>();
		ballCam.orthographic = guiCam.orthographic = true;
		// Tutorial 1's balls lie from x 0 to 2 and y 0 to -2, so this camera is centred on them.
		ballCam.transform.position = new Vector3(1, -1, -10);
		// The GUI camera at x 100 sees the flag at (104, 3) and none of the balls.
		guiCam.transform.position = new Vector3(100, 0, -10);
		GameObject flag = Obj("Flag", null, typeof(BoxCollider));
		flag.tag = "Fahne";
		flag.transform.position = new Vector3(104, 3, 0);
		UIPanelManager panels = Obj("Panels").AddComponent<UIPanelManager>();
		GameObject drawing = Obj("Zeichnen", panels.gameObject, typeof(UIPanel));
		drawing.active = false;
		Texture2D[] looks = Textures(3);
		GameObject pointer = Obj("Pointer", null, typeof(MeshRenderer));
		CustomMouse mouse = Make<CustomMouse>(c =>
		{
			c.normalMouse = pointer.transform; c.ScreenCam = c.GUICam = guiCam; c.SlugballCam = ballCam; c.panelMgr = panels; c.bIsFirstTut = true;
			c.NormalTexture = looks[0]; c.HighlightTexture = looks[1]; c.ForbiddenTexture = looks[2];
		});
		mouse.StartFlag();
		Texture Over(Camera cam, Vector3 world)
		{
			Vector3 s = cam.WorldToScreenPoint(world);
			EngineHost.SetMousePosition(s.x, s.y);
			EngineHost.Step();
			return pointer.renderer.material.mainTexture;
		}
		Assert.Same(looks[1], Over(ballCam, Ball(1, 1).transform.position));
		// (-4, -5) lies outside the board, so the normal texture shows.
		Assert.Same(looks[0], Over(ballCam, new Vector3(-4, -5, 0)));
		Assert.Same(looks[2], Over(guiCam, flag.transform.position));
		EngineHost.Click(null);
		Assert.False(drawing.active); // not before the flag's 2.5 s
		EngineHost.Run(2.5f);
		// A click at 100 frames a second, on a frame without a physics step.
		EngineHost.SetMouseButton(0, true); EngineHost.Step(0.01f);
		EngineHost.SetMouseButton(0, false); EngineHost.Step(0.01f);
		Assert.True(drawing.active);
	}

	[Fact]
	public void EditorShapeBarAddsRecoloursAndDeletesAShape()
	{
		Build("Levels/Tutorial1.asl", editor: true);
		ShapeBar bar = Obj("ShapeBar").AddComponent<ShapeBar>();
		bar.levelBuilder = builder;
		bar.slugballManager = manager;
		bar.sType = ShapeType.QUAD;
		Texture2D[] looks = Textures(2);
		// The field gets a MeshRenderer so that its material texture can be read after the pointer
		// enters and leaves it.
		EditorMouseOver field = Make<EditorMouseOver>(e => { e.gameObject.AddComponent<MeshRenderer>(); e.EditorMouseover = looks[0]; e.EditorMouseexit = looks[1]; });
		EngineHost.SetMouseOver(field.gameObject);
		EngineHost.Step();
		Assert.Same(looks[0], field.renderer.material.GetTexture("_MainTex"));
		EngineHost.SetMouseOver(null);
		EngineHost.Step();
		Assert.Same(looks[1], field.renderer.material.GetTexture("_MainTex"));
		bar.AddShape(Color.red);
		Stroke("0,0 0,1 1,1 1,0");
		// The bar's shape is listed once in shapesInEditor, with quantity 1.
		Shapes listed = builder.shapesInEditor.Cast<Shapes>().Single();
		Assert.Equal(1, listed.shapeQuantity);
		Assert.All(Balls, b => Assert.Equal(Color.red, SlugColor(b)));
		GameObject halo = Drawn.Single().Halo;
		// ChangeColor recolours the listing, every ball of the placed shape and its halo together.
		bar.ChangeColor(Color.blue);
		Assert.Equal(Color.blue, listed.shapeColor);
		Assert.All(Balls, b => Assert.Equal(Color.blue, SlugColor(b)));
		Assert.Equal(Color.blue, halo.renderer.material.GetColor("_Color"));
		bar.DeleteShape(ShapeType.QUAD);
		// Destroy only takes effect when the frame ends, so a frame must pass before the halo
		// reads as gone.
		EngineHost.Step();
		Assert.Empty(Drawn);
		Assert.Empty(builder.shapesInEditor);
		Assert.False(halo);
		Assert.All(Balls, b => Assert.Equal(SlugballState.EMPTY, b.State));
	}

	/// <summary>
	/// One case for each entry of the 34-entry shape table.
	/// </summary>
	public static TheoryData<int> Orientations = new TheoryData<int>(Enumerable.Range(0, 34));

	[Theory]
	[MemberData(nameof(Orientations))]
	public void EveryOrientationCanBeDrawnAndPlacesItsHalo(int index)
	{
		// A 5×5 board listing every shape type once, so any orientation fits, even drawn one row
		// down.
		Build(Level(5, (ShapeType[])System.Enum.GetValues(typeof(ShapeType))));
		Shape shape = (Shape)manager.shapeMatrixes.ShapesList[index];
		// Drawn one row down, so that a row taken for a column would show.
		Stroke(string.Join(" ", Cells(shape.Matrix).Split(' ').Select(x => (x[0] - '0' + 1) + "," + x[1])));
		DrawnShape drawn = Drawn.Single();
		Assert.Equal(shape.Type, drawn.type);
		// An orientation whose int rotation leaves 1 when divided by 90 uses the mirrored halo,
		// whose prefab name ends in "_M".
		string mirrored = (int)shape.rotation % 90 == 1 ? "_M" : "";
		Assert.Equal("Halo" + shape.Type + mirrored + "(Clone)", drawn.Halo.name);
		// The halo sits over the traced balls (within half the ball spacing).
		Vector3 p = drawn.Halo.transform.localPosition;
		// With traced columns 0 to 1, x must lie in [-1, 3]; with rows 1 to 2, y must lie in [-5,
		// -1].
		Assert.InRange(p.x, 2 * drawn.drawnSlugballs.Min(b => b.M) - 1, 2 * drawn.drawnSlugballs.Max(b => b.M) + 1);
		Assert.InRange(p.y, -2 * drawn.drawnSlugballs.Max(b => b.N) - 1, -2 * drawn.drawnSlugballs.Min(b => b.N) + 1);
	}

	[Theory]
	[InlineData(0, "0,0 0,2")]                        // no shape
	[InlineData(0, "0,0 0,1")]                        // a double, which the level doesn't list
	[InlineData(1, "0,0 0,1 1,1 1,0", "2,0 2,1 3,1 3,0")] // the one square is used up
	public void AWrongUnlistedOrUsedUpShapeIsRefused(int placed, params string[] strokes)
	{
		Build(Level(4, ShapeType.QUAD));
		foreach (string s in strokes) Stroke(s);
		Assert.Equal(placed, Drawn.Length);
		// Each placed square takes four balls and leaves the only QUAD counter at # with quantity
		// 0. When nothing is placed, it stays at 1.
		Assert.Equal(4 * placed, Balls.Count(b => b.State == SlugballState.TAKEN));
		Assert.Equal(placed == 1 ? "#" : "1", Shown(ShapeType.QUAD));
		Assert.Equal(1 - placed, builder.shapesInLevel[0].shapeQuantity);
	}

	[Fact]
	public void ADeleteTraceThatMissesABallOfTheShapeDeletesNothing()
	{
		Build(Level(4, ShapeType.QUAD));
		Stroke("0,0 0,1 1,1 1,0");
		// The delete trace covers only three of the square's four balls, so the shape, its halo
		// and its counter stay as they were.
		Stroke("0,0 0,1 1,1");
		Assert.Single(Drawn);
		Assert.True(Drawn[0].Halo);
		Assert.All(Drawn[0].drawnSlugballs, b => Assert.Equal(SlugballState.TAKEN, b.State));
		Assert.Equal("#", Shown(ShapeType.QUAD));
	}
}
