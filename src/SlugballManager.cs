/*
 * Runs the player's drawing and deleting of shapes on a grid of Slugball objects and detects when
 * a level is won. Update turns mouse presses into StartDrawing and StopDrawing broadcasts, but
 * only after StartDraw has armed it. Balls touched during a stroke arrive through
 * GetActivatedSlugballs or GetDeActivatedSlugballs, and the two flags bIsDrawing and bIsDeleting
 * keep a stroke to one kind. On release, a drawing stroke goes to CompareShapes and a deleting
 * stroke goes to Delete, which can remove a fully covered DrawnShape, clear its balls, destroy its
 * halo and give its count back to levelBuilder. CheckLevelForShapes spends those counts, SetHalo
 * places a coloured halo prefab per shape, and CheckForWin checks every frame for all level counts
 * reaching zero before recording the level in the active profile.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public partial class SlugballManager : MonoBehaviour
{

    #region --------------------- PUBLIC MEMBERS ---------------------

    // vars
    public ShapeMatrixes shapeMatrixes;
    /// <summary>
    /// Holds the per-level shape lists whose shapeQuantity values this class both reads and
    /// changes: shapesInLevel in play and shapesInEditor in the editor. It also holds the counter
    /// and colour display that is updated through ChangeCounter and FlagShapeColor.
    /// </summary>
    public LevelBuilder levelBuilder;
    /// <summary>
    /// On a win it is first told whether the level had been played before, then started with the
    /// level's energy and the active profile.
    /// </summary>
    public LevelEndController levelEnd;
    /// <summary>
    /// Colour of the shape being placed. CheckLevelForShapes sets it from the matched Shapes entry,
    /// and PlaceSlugballs paints each ball with it.
    /// </summary>
    public Color shapeColor;
    /// <summary>
    /// SetHalo has its own rotation parameter, which hides this field inside that method.
    /// </summary>
    public float rotation;
    
    /// <summary>
    /// Selects the count list. When false, shapesInLevel quantities are spent downward towards zero
    /// and refunded on delete. When true, placements are counted upward in shapesInEditor and taken
    /// back on delete.
    /// </summary>
    public bool isInEditor = true;

    /// <summary>
    /// Balls collected while a drawing stroke passes over them, in touch order; entries are
    /// appended without a duplicate check.
    /// </summary>
    private readonly ArrayList selectedSlugballsList = new ArrayList();
    /// <summary>
    /// Balls collected during a deleting stroke. Its first entry decides which drawn shape the
    /// stroke targets, and Update clears it after Delete runs.
    /// </summary>
    private readonly ArrayList deletingSlugballList = new ArrayList();
    /// <summary>
    /// Every placed shape still on the board, each a DrawnShape holding its balls, type and halo.
    /// The delete paths remove single entries and Reset empties it.
    /// </summary>
    public ArrayList drawnSlugballList = new ArrayList();
    private readonly ArrayList hitedSlugballs = new ArrayList();

    /// <summary>
    /// Z value for the next halo. SetHalo lowers it by 0.1 after placing a halo, so successive
    /// halos sit at -0.1, -0.2, -0.3 and so on.
    /// </summary>
    private float counter = -0.1f;
    private int lastSetPlayed = -1;

    /// <summary>
    /// Set once a drawing stroke has touched a ball. While it is true, deleting input is ignored,
    /// and Update clears it after CompareShapes.
    /// </summary>
    private bool bIsDrawing;
    /// <summary>
    /// Set once a deleting stroke has touched a ball. While it is true, drawing input is ignored,
    /// so whichever kind a stroke starts as, it stays that kind until release.
    /// </summary>
    private bool bIsDeleting;

    /// <summary>
    /// Halo prefabs, one per shape type. SetHalo instantiates the one matching the shape, and the
    /// _M variants serve the mirrored BIGL and SEVEN orientations.
    /// </summary>
    public GameObject HaloQUAD;
    public GameObject HaloLINE;
    public GameObject HaloDOUBLE;
    public GameObject HaloDIAGONAL;
    public GameObject HaloPOINT;
    public GameObject HaloLITTLEL;
    public GameObject HaloRHOMB;
    public GameObject HaloX;
    public GameObject HaloBIGL;
    public GameObject HaloBIGL_M;
    public GameObject HaloSEVEN;
    public GameObject HaloSEVEN_M;
    public GameObject HaloT;
    
    public GameObject Preloader;

    /// <summary>
    /// Latched by CheckForWin so the win is recorded and the end sequence started only once, even
    /// though the check runs every frame.
    /// </summary>
    private bool won;
    /// <summary>
    /// True once GlowHalo has found the shape under the current deleting stroke, so later balls of
    /// that stroke skip the search. Update clears it on mouse release.
    /// </summary>
    private bool foundHalo;
    /// <summary>
    /// Halo brightened by GlowHalo. It is kept so Update can set its _Range back to 1.0 when the
    /// button is released.
    /// </summary>
    private GameObject foundHaloObj;

    // in case of the mode "Delete By Click
    public bool bDeleteByClick;
    /// <summary>
    /// Arms Update's mouse handling. StartDraw sets it and Update clears it on mouse release, so
    /// each stroke needs a fresh StartDraw.
    /// </summary>
    private bool bStartDraw;
    
    public PlacingFX placeFX;

    public GameObject GameplaySounds;

    /// <summary>
    /// Filled in Awake from the AudioSources under GameplaySounds.
    /// </summary>
    private AudioSource[] as_SetSounds;

    /// <summary>
    /// One of these sounds is picked at random for each removed shape. Both delete paths index into
    /// it, so it needs at least one entry.
    /// </summary>
    public AudioSource[] as_DeleteSounds;
    
    /// <summary>
    /// Stays null when no object tagged ProfileManager exists, and while it is null CheckForWin
    /// declares no win.
    /// </summary>
    private ProfileManager profileManager;
    
    #endregion

    #region --------------------- PRIVATE METHODS ---------------------

    // Use this for initialization

    void Awake()
    {
        // Retrieve a reference to the profile manager
        GameObject profileGameMan = GameObject.FindWithTag("ProfileManager");
        // FindWithTag returns null when nothing carries the tag, so the lookup is guarded and
        // profileManager stays null in that case.
        if(profileGameMan != null) {
            profileManager = (ProfileManager)profileGameMan.GetComponent(typeof(ProfileManager));
        }

        // Load the sounds we might want to play later
        this.as_SetSounds = GameplaySounds.GetComponentsInChildren<AudioSource>();

        // GetComponentsInChildren searches GameplaySounds itself as well as its active children.
        // GameplaySounds must be assigned, because the call above dereferences it.
        Debug.Log(this.as_SetSounds.Length);
    }
    
    void Start()
    {
    }

    // start to draw
    void StartDraw()
    {
        this.bStartDraw = true;
    }

    // update something
    public void UpdateAll()
    {
        //Messaging to realize the figure identification
        BroadcastMessage("StopDrawing", SendMessageOptions.DontRequireReceiver);
    }

    // Update is called once per frame
    void Update()
    {
        // check for input only at start drawing
        if (this.bStartDraw) {
            // messaging to realize start, stop, pause, continue
            if (Input.GetMouseButtonDown(0)) {
                // A press starts a stroke, and the broadcast reaches this object and all its
                // children without requiring a receiver. Because of the else-if, a press and a
                // release in the same frame only handle the press.
                BroadcastMessage("StartDrawing", SendMessageOptions.DontRequireReceiver);
            }
            else if (Input.GetMouseButtonUp(0)) {
                // The end of the stroke is broadcast before the collected balls are evaluated.
                BroadcastMessage("StopDrawing", SendMessageOptions.DontRequireReceiver);
                // if you draw
                if ((this.bIsDeleting == false) && (this.bIsDrawing == true)) {
                    // check whether is form correct
                    CompareShapes();
                    // Cleared after CompareShapes so the next stroke may be a delete. If a click
                    // touched no ball, both flags are false and neither branch runs.
                    this.bIsDrawing = false;
                }

                // if you delete
                if (this.bIsDeleting == true) {
                    // Delete indexes deletingSlugballList[0]. The list is non-empty here because
                    // bIsDeleting is only set right after a ball is added to it, and the list is
                    // cleared only after Delete has used it.
                    Delete();
                    deletingSlugballList.Clear();
                    this.bIsDeleting = false;
                    BroadcastMessage("StopDrawing", SendMessageOptions.DontRequireReceiver);
                }

                // Clearing this lets the next deleting stroke search for a halo again.
                this.foundHalo = false;
                // Unity's overloaded null check reports a halo destroyed in an earlier frame as
                // null, so a stale reference is skipped. A halo destroyed by Delete just above
                // still exists until the end of this frame, so its _Range can still be reset.
                if (this.foundHaloObj != null) {
                    this.foundHaloObj.renderer.material.SetFloat("_Range", 1.0f);
                }

                // Disarms input until StartDraw is called again.
                this.bStartDraw = false;
            }
        }

        // Runs every frame, whether or not a stroke is active.
        CheckForWin();
    }

    /// <summary>
    /// Declares the level won when every shape type in shapesInLevel has a shapeQuantity of zero.
    /// With three types at 0, 0 and 2, usedUpTypes is 2 against shapeTypes 3 and nothing happens.
    /// Once the last type reaches 0, the comparison is 3 against 3.
    /// </summary>
    private void CheckForWin()
    {
        // The starting value of -1 cannot equal a count, so a level without a shapesInLevel array
        // is never won. An empty array gives 0 against 0 and counts as won.
        int shapeTypes = -1;
        int usedUpTypes = 0;
        if(this.levelBuilder.shapesInLevel != null) {
            shapeTypes = this.levelBuilder.shapesInLevel.Length;
        }

        if(this.levelBuilder.shapesInLevel != null) {
            foreach(Shapes shapes in this.levelBuilder.shapesInLevel) {
                if(shapes.shapeQuantity == 0) {
                    usedUpTypes++;
                }
            }
        }

        // Requires a profile manager and a clear won latch. isLevelPlayed is queried before
        // AddLevel records the level, so the end screen learns whether this was a replay instead
        // of seeing the record just added.
        if((usedUpTypes == shapeTypes) && (this.won == false) && (this.profileManager != null)) {

            Profile profile = this.profileManager.getActiveProfile();
            // play sound or video first
            this.levelEnd.WasPlayed(profile.isLevelPlayed(this.levelBuilder.LevelName));
            this.profileManager.AddLevel(LevelType.INTERNAL, this.levelBuilder.LevelName, 0, string.Empty, 0, this.levelBuilder.LevelEnergy);
            this.profileManager.SaveActiveProfile();
            // Set after the profile has been saved, as the int 1 under the key ShowLevelSelector.
            PlayerPrefs.SetInt("ShowLevelSelector", 1);
            this.won = true;
            // start level end animation and stuff
            this.levelEnd.StartPlaying(this.levelBuilder.LevelEnergy, profile.slugenergy, this.profileManager, profile);
        }
    }

    //Reset slugballMaterial
    //Destory Halo
    //Clear drawnSlugballList
    public void Reset()
    {
        // Clears every placed shape at once. Each ball goes back to EMPTY, a delete effect plays
        // for each shape and its halo is destroyed. Each ball's _SlugColor is read before its
        // state changes, and the last ball's colour is the one the effect receives. Shape counts
        // in levelBuilder are left as they are.
        Color color = new Color(0.0f, 0.0f, 0.0f);
        foreach (DrawnShape drawnSlugball in this.drawnSlugballList) {
            foreach (Slugball slugball in drawnSlugball.drawnSlugballs) {
                color = slugball.renderer.material.GetColor("_SlugColor");
                slugball.State = SlugballState.EMPTY;
            }
            StartCoroutine(this.placeFX.PlayFX(ParticleType.DELETE_FX, drawnSlugball.drawnSlugballs, color, 0.0f, -5f));
            Destroy(drawnSlugball.Halo);
        }

        // Cleared only after the loop, because changing an ArrayList while enumerating it makes
        // the enumerator throw. UpdateAll then broadcasts StopDrawing.
        drawnSlugballList.Clear();
        UpdateAll();
    }

    //add activated Slugballs to selectedSlugballsList
    //Messaging OnDraw to draw the Slugballs
    void GetActivatedSlugballs(Slugball sObj)
    {
        // Ignored during a deleting stroke. Each touched ball is appended to
        // selectedSlugballsList, and OnDraw is broadcast to this object and its children.
        if (this.bIsDeleting == false) {
            selectedSlugballsList.Add(sObj);
            BroadcastMessage("OnDraw", SendMessageOptions.DontRequireReceiver);
            this.bIsDrawing = true;
        }
    }
    
    //Add deactivated Slugballs to deletingSlugballList
    //GlowHalo
    //Messaging OnDelete to delete Slugballs
    void GetDeActivatedSlugballs(Slugball sObj)
    {
        // Ignored during a drawing stroke. GlowHalo always gets the stroke's first ball, so only
        // that ball decides which shape's halo glows. If it belongs to no shape, every later ball
        // of the stroke repeats the same unsuccessful search.
        if (this.bIsDrawing == false) {
            deletingSlugballList.Add(sObj);
            if (this.foundHalo == false) {
                GlowHalo((Slugball)deletingSlugballList[0]);
            }
            BroadcastMessage("OnDelete", SendMessageOptions.DontRequireReceiver);
            this.bIsDeleting = true;
        }
    }

    //when the figure is matched, this will be called
    IEnumerator PlaceSlugballs(ArrayList slugballList, float delay)
    {
        // The list is copied first because the coroutine pauses between balls, and the caller's
        // list may be cleared or refilled in the meantime. Clone is shallow, so the same Slugball
        // objects are changed. shapeColor is read again for each ball, and with a delay of 0.1
        // four balls are painted at about 0, 0.1, 0.2 and 0.3 seconds.
        ArrayList copyList = (ArrayList)slugballList.Clone();
        foreach (Slugball slugBall in copyList) {
            slugBall.renderer.material.SetColor("_SlugColor", this.shapeColor);
            slugBall.renderer.material.SetFloat("_MaskRange", 1.0f);
            slugBall.State = SlugballState.TAKEN;
            yield return new WaitForSeconds(delay);
        }
    }

    //this is called in delete by click mode
    //when you click on a slugball, it first check to see whether the this slugball is 
    //belongs to a figure, if is true, then destroy the whole figure
    //reset materials, continue to check other figures
    private void DeleteAtOnce(Slugball slugball)
    {
        // Does nothing unless bDeleteByClick is set. It finds the first drawn shape that contains
        // the clicked ball and removes that whole shape. A click on a ball outside every shape
        // only ends in the UpdateAll broadcast.
        if (bDeleteByClick) {
            //check to see whether this slugball is a part of a figure
            bool isFind = false;
            //figure shaped material
            Color color = new Color(0, 0, 0);
            foreach (DrawnShape drawnSlugball in this.drawnSlugballList) {
                foreach (Slugball slugball2 in drawnSlugball.drawnSlugballs) {
                    if (slugball == slugball2) {
                        isFind = true;
                        break;
                    }
                }
                
                // isFind stays false for shapes that don't hold the ball. Once it is true, the
                // shape is removed and the outer loop is left.
                if (isFind) {
                    foreach (Slugball slugball2 in drawnSlugball.drawnSlugballs) {
                        color = slugball2.renderer.material.GetColor("_SlugColor");
                        slugball2.State = SlugballState.EMPTY;
                    }
                    
                    //increase the shape counter
                    if (!isInEditor) {
                        // In play mode the shape is refunded: its quantity goes up by one, the
                        // counter is redrawn with the count as text, and its colour is set back to
                        // full alpha. This undoes the dimming to alpha 0.2 that
                        // CheckLevelForShapes applies when a count reaches zero, so a type at 0
                        // becomes 1 and usable again.
                        foreach (Shapes shape in this.levelBuilder.shapesInLevel) {
                            //find the correct shape
                            if (shape.shapeType == drawnSlugball.type) {
                                shape.shapeQuantity++;
                                this.levelBuilder.ChangeCounter(shape.shapeType, shape.shapeQuantity.ToString(), this.levelBuilder.currentLevelCounterTexture);
                                this.levelBuilder.FlagShapeColor(shape.shapeType, new Color(shape.shapeColor.r, shape.shapeColor.g, shape.shapeColor.b, 1.0f));
                            }
                        }
                    } else {
                        // In the editor, counts record placements, so deleting a shape takes one
                        // back off.
                        foreach (Shapes shape in this.levelBuilder.shapesInEditor) {
                            if (shape.shapeType == drawnSlugball.type) {
                                shape.shapeQuantity--;
                            }
                        }
                    }
                        
                    StartCoroutine(this.placeFX.PlayFX(ParticleType.DELETE_FX, drawnSlugball.drawnSlugballs, color, 0.0f, -5f));
                    Destroy(drawnSlugball.Halo);
                    // Remove is followed immediately by break, because the ArrayList enumerator of
                    // the surrounding foreach throws on its next step after a change.
                    this.drawnSlugballList.Remove(drawnSlugball);
                
                    // play random Halo sound
                    int i = Random.Range(0, as_DeleteSounds.Length);
                    // With int arguments, Random.Range excludes the upper bound, so i covers every
                    // index of as_DeleteSounds. An empty array makes this indexing throw.
                    as_DeleteSounds[i].Play();
                    break;
                }
            }
            // Broadcasts StopDrawing whether or not a shape was removed.
            UpdateAll();
        }
    }
    
    //Delete slugball and reset material
    private void Delete()
    {
        // Removes a drawn shape only when the deleting stroke covered all of its balls. The target
        // is the shape holding the stroke's first ball, and each of that shape's balls adds one to
        // correctSlugballCount for every matching entry in deletingSlugballList. For a 4-ball
        // shape, crossing 3 of its balls gives 3 against 4 and the shape is kept. Crossing all 4
        // plus outside balls still gives 4 and removes it. A ball listed twice is counted twice.
        int correctSlugballCount = 0;
        Color color = new Color(0, 0, 0);
        bool isDelete = false;
        if (!isDelete) {
            foreach (DrawnShape drawnSlugball in this.drawnSlugballList) {
                foreach (Slugball slugball in drawnSlugball.drawnSlugballs) {
                    Slugball firstDelSlugball = (Slugball) deletingSlugballList[0];
                    //find the drawn shape which selected slugballs are a part of.
                    if (firstDelSlugball == slugball)
                    {
                        Debug.Log("Figurtyp " + drawnSlugball.type + " soll geloescht werden");
                        //check to see whether all slugballs of the found shape are selected
                        foreach (Slugball slugball2 in drawnSlugball.drawnSlugballs) {
                            foreach (Slugball selectedDelInstance in deletingSlugballList) {
                                if (slugball2 == selectedDelInstance) {
                                    correctSlugballCount++;
                                }
                            }
                        }

                        // Equality with the shape's length is the full-coverage rule. The break
                        // below stops scanning this shape once the first ball has been found,
                        // whatever the outcome.
                        if (correctSlugballCount == drawnSlugball.drawnSlugballs.Length) {
                            isDelete = true;
                        }
                        else {
                            Debug.Log("Es wurden nicht alle Elemente vom erforderlichen Typ " + drawnSlugball.type + " auserwaehlt");
                        }
                        break;
                    }
                }
                
                // Only the matched shape is removed, and the break after Remove leaves the outer
                // foreach so the changed ArrayList is not enumerated further.
                if (isDelete)
                {
                    //restore slugball material
                    foreach (Slugball slugball in drawnSlugball.drawnSlugballs)
                    {
                        color = slugball.renderer.material.GetColor("_SlugColor");
                        slugball.State = SlugballState.EMPTY;
                    }
                    
                    //increase the shape counter
                    if (!isInEditor) {
                        // Same refund as in DeleteAtOnce: the quantity goes up by one, the counter
                        // text is redrawn and the colour returns to full alpha.
                        foreach (Shapes shape in this.levelBuilder.shapesInLevel) {
                            //find the correct shape
                            if (shape.shapeType == drawnSlugball.type) {
                                shape.shapeQuantity++;
                                this.levelBuilder.ChangeCounter(shape.shapeType, shape.shapeQuantity.ToString(), this.levelBuilder.currentLevelCounterTexture);
                                this.levelBuilder.FlagShapeColor(shape.shapeType, new Color(shape.shapeColor.r, shape.shapeColor.g, shape.shapeColor.b, 1.0f));
                            }
                        }
                    } else {
                        foreach (Shapes shape in this.levelBuilder.shapesInEditor) {
                            if (shape.shapeType == drawnSlugball.type) {
                                shape.shapeQuantity--;
                            }
                        }
                    }

                    StartCoroutine(this.placeFX.PlayFX(ParticleType.DELETE_FX, drawnSlugball.drawnSlugballs, color, 0.0f, -5f));
                    Destroy(drawnSlugball.Halo);
                    this.drawnSlugballList.Remove(drawnSlugball);
                
                    // play random Halo sound
                    int i = Random.Range(0, as_DeleteSounds.Length);
                    as_DeleteSounds[i].Play();
                    break;
                }
            }
        }
    }

    //check to see whether the level contains the defined form
    private bool CheckLevelForShapes(ShapeType shapeType)
    {
        //online mode
        if (!isInEditor)
        {
            // In play mode, the matching entry's quantity is spent only while a drawing stroke is
            // active. With a quantity of 2, the first call sets shapeColor, drops the quantity to
            // 1 and shows 1. The second call drops it to 0, dims the entry to grey at alpha 0.2
            // and swaps the counter for levelBuilder.Hash with empty text. A third call returns
            // false.
            foreach (Shapes shape in this.levelBuilder.shapesInLevel)
            {
                if (shapeType == shape.shapeType)
                {
                    Debug.Log("Figur " + shapeType + " ist im Level vorhanden.");
                    // When bIsDrawing is false, a match is passed over, so the method falls
                    // through to the not-found log and returns false even for a type that exists.
                    if (bIsDrawing)
                    {
                        if (shape.shapeQuantity > 0)
                        {
                            shapeColor = shape.shapeColor;
                        
                            shape.shapeQuantity--;
                            if (shape.shapeQuantity != 0)
                            {
                                this.levelBuilder.ChangeCounter(shape.shapeType, shape.shapeQuantity);
                            }
                            else
                            {
                                this.levelBuilder.FlagShapeColor(shape.shapeType, new Color(0.25f, 0.25f, 0.25f, 0.2f));
                                this.levelBuilder.ChangeCounter(shape.shapeType, string.Empty, this.levelBuilder.Hash);
                            }
            
                            return true;
                        }
                        
                        Debug.Log("Die Figur " + shapeType + " wurde bereits " + shape.shapeQuantity + " mal gesetzt");
                        return false;
                    }
                }
            }
        }
        else
        {
            // The editor has no cap: any quantity of zero or more is accepted and counted up by
            // one per placement, and the delete paths count it back down.
            foreach (Shapes shape in this.levelBuilder.shapesInEditor)
            {
                if (shapeType == shape.shapeType)
                {
                    Debug.Log("Figur " + shapeType + " ist im Level vorhanden.");
                    if (bIsDrawing)
                    {
                        if (shape.shapeQuantity >= 0)
                        {
                            shapeColor = shape.shapeColor;
                        
                            shape.shapeQuantity++;
                            return true;
                        }
                        Debug.Log("Die Figur " + shapeType + " wurde bereits " + shape.shapeQuantity + " mal gesetzt");
                        return false;
                    }
                }
            }
        }

        // Reached when no entry matches the type, or when one matches but no drawing stroke is
        // active.
        Debug.Log("Figur " + shapeType + " existiert nicht im vorhandenen Level.");
        return false;
    }

    //set Halo for the matched figure
    private GameObject SetHalo(ShapeType sType, int minX, int maxX, int minY,
        int maxY, float rotation, Color color)
    {
        // Converts grid bounds to a local position at two units per cell: xPos = minX*2 + offset
        // and yPos = -(minY*2) - offset, so rows run downward. The offset is fixed per shape and
        // orientation. For a QUAD at minX 3 and minY 2, the halo lands at (7, -5).
        float xPos = 0;
        float yPos = 0;
        
        // Stays null when the rotation matches none of its shape's branches, and null is then
        // returned. Rotation is compared exactly, so for the shapes that branch on it, only the
        // listed angles place a halo.
        GameObject newHalo = null;
	    switch (sType)
	    {
        case ShapeType.QUAD:
            xPos = minX * 2 + 1;
            yPos = minY * (-2) - 1;
        
            newHalo = (GameObject) Instantiate(HaloQUAD,
                new Vector3(0, 0, 0),
                Quaternion.identity);
            newHalo.transform.parent = gameObject.transform;
            
            newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
            
            newHalo.renderer.material.SetColor("_Color", color);

            counter -= 0.1f;
			return(newHalo);
        case ShapeType.LINE:
            if (rotation == 0)
            {
                // minX*2 + 3 lies halfway between minX*2 and (minX+3)*2, so at minX 0 the halo
                // sits at x 3.
                xPos = minX * 2 + 3;
                yPos = minY * (-2);
                
                newHalo = (GameObject) Instantiate(HaloLINE,
                new Vector3(0, 0, 0),
                Quaternion.identity);
                
                newHalo.transform.parent = gameObject.transform;
                
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
            }
            if (rotation == 90)
            {
                xPos = minX * 2;
                yPos = minY * (-2) - 3;

                newHalo = (GameObject)Instantiate(HaloLINE,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                // The rotation is set while the halo has no parent. Assigning transform.parent
                // afterwards keeps the world rotation, so the angle holds in world space whatever
                // the parent's own rotation. localPosition is set after parenting, so the position
                // is relative to this object.
                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
            }
            
            counter -= 0.1f;
			return(newHalo);
        case ShapeType.DOUBLE:
            if (rotation == 0)
            {
                xPos = minX * 2 + 0.97f;
                yPos = minY * (-2);
            
                newHalo = (GameObject) Instantiate(HaloDOUBLE,
                new Vector3(0, 0, 0),
                Quaternion.identity);
            
                newHalo.transform.parent = gameObject.transform;
            
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
            }
            if (rotation == 90)
            {
                xPos = minX * 2;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloDOUBLE,
                new Vector3(0, 0, 0),
                    Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
            }
            
            counter -= 0.1f;
			return(newHalo);
        case ShapeType.DIAGONAL:
            if (rotation == 0)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 1;
            
                newHalo = (GameObject) Instantiate(HaloDIAGONAL,
                    new Vector3(0, 0, 0),
                    Quaternion.identity);
                
                newHalo.transform.parent = gameObject.transform;
                
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 90)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloDIAGONAL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            
			return(newHalo);
        case ShapeType.POINT:
            xPos = minX * 2 - 0.05f;
            yPos = minY * (-2) - 0.35f;
            
            newHalo = (GameObject) Instantiate(HaloPOINT,
                new Vector3(0, 0, 0),
                Quaternion.identity);
                
            newHalo.transform.parent = gameObject.transform;
                
            newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
            
            newHalo.renderer.material.SetColor("_Color", color);
            counter -= 0.1f;
            
			return(newHalo);
        case ShapeType.LITTLEL:
            if (rotation == 0)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 1;
                
                newHalo = (GameObject) Instantiate(HaloLITTLEL,
                    new Vector3(0, 0, 0),
                    Quaternion.identity);
                
                newHalo.transform.parent = gameObject.transform;
                
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 90)
            {
                // All four LITTLEL orientations share the same offset and differ only in rotation.
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloLITTLEL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 180)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloLITTLEL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 270)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloLITTLEL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
			return(newHalo);
        case ShapeType.RHOMB:
            // RHOMB and X get no rotation and an offset of 2 in each direction.
            xPos = minX * 2 + 2;
            yPos = minY * (-2) - 2;
            
            newHalo = (GameObject) Instantiate(HaloRHOMB,
                new Vector3(0, 0, 0),
                Quaternion.identity);    
                
            newHalo.transform.parent = gameObject.transform;
                
            newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
            
            newHalo.renderer.material.SetColor("_Color", color);
            counter -= 0.1f;
            
        	return(newHalo);
        case ShapeType.X:
            xPos = minX * 2 + 2;
            yPos = minY * (-2) - 2;
            
            newHalo = (GameObject) Instantiate(HaloX,
                new Vector3(0, 0, 0),
            Quaternion.identity);
            
            newHalo.transform.parent = gameObject.transform;
                
            newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
            
            newHalo.renderer.material.SetColor("_Color", color);
            counter -= 0.1f;
            
            return(newHalo);
        case ShapeType.BIGL:
            if (rotation == 0)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 1;
                
                newHalo = (GameObject) Instantiate(HaloBIGL,
                    new Vector3(0, 0, 0),
                    Quaternion.identity);
                
                newHalo.transform.parent = gameObject.transform;
                
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 90)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloBIGL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 180)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloBIGL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 270)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloBIGL,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 1)
            {
                // Rotations 1, 91, 181 and 271 select the mirrored prefab HaloBIGL_M. Subtracting
                // 1 gives the real angle, so 91 becomes a 90 degree turn.
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloBIGL_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation - 1));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 91)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloBIGL_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation - 1));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 181)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloBIGL_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation - 1));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 271)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloBIGL_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation - 1));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            
			return(newHalo);
        case ShapeType.SEVEN:
            if (rotation == 0)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;
                
                newHalo = (GameObject) Instantiate(HaloSEVEN,
                    new Vector3(0, 0, 0),
                    Quaternion.identity);
                
                newHalo.transform.parent = gameObject.transform;
                
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 90)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloSEVEN,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                // SEVEN turns by the negative angle, the opposite direction to LINE, DOUBLE,
                // DIAGONAL, LITTLEL and BIGL, which use +rotation.
                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 180)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloSEVEN,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 270)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloSEVEN,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 1)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                // At rotation 1 the mirrored SEVEN is left unrotated, while 91, 181 and 271 turn
                // it by -(rotation - 1).
                newHalo = (GameObject)Instantiate(HaloSEVEN_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 91)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloSEVEN_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -(rotation - 1)));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 181)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloSEVEN_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -(rotation - 1)));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 271)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloSEVEN_M,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -(rotation - 1)));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            
			return(newHalo);
        case ShapeType.T:
            if (rotation == 0)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 1;
                
                newHalo = (GameObject) Instantiate(HaloT,
                    new Vector3(0, 0, 0),
                    Quaternion.identity);
                
                newHalo.transform.parent = gameObject.transform;
                
                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);
                
                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 90)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloT,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                // T also uses the negative angle, and its 90 and 270 cases swap the x and y
                // offsets of the 0 and 180 cases.
                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 180)
            {
                xPos = minX * 2 + 2;
                yPos = minY * (-2) - 1;

                newHalo = (GameObject)Instantiate(HaloT,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            if (rotation == 270)
            {
                xPos = minX * 2 + 1;
                yPos = minY * (-2) - 2;

                newHalo = (GameObject)Instantiate(HaloT,
                new Vector3(0, 0, 0),
                        Quaternion.identity);

                newHalo.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));

                newHalo.transform.parent = gameObject.transform;

                newHalo.transform.localPosition = new Vector3(xPos, yPos, counter);

                newHalo.renderer.material.SetColor("_Color", color);
                counter -= 0.1f;
            }
            
            return(newHalo);
        default:
        
            // Types without a case get no halo and leave counter unchanged.
            return(null);
	    }        
    }
    
    // set the halo while deleting shapes
    private void GlowHalo(Slugball currentSlugball)
    {
        // Brightens the halo of every drawn shape that contains the given ball by setting _Range
        // to 2.0, and keeps the last such halo in foundHaloObj so Update can set it back to 1.0 on
        // release. If the ball is in no shape, foundHalo stays false.
        foreach (DrawnShape drawnSlugball in this.drawnSlugballList) {
            foreach (Slugball slugball in drawnSlugball.drawnSlugballs) {
                if (currentSlugball == slugball) {
                    drawnSlugball.Halo.renderer.material.SetFloat("_Range", 2.0f);
                    this.foundHaloObj = drawnSlugball.Halo;
                    this.foundHalo = true;
                }
            }
        }
    }

    // if the Slugball is set 
    private bool DeleteOnlyMode(Slugball currentSlugball)
    {
        // Reports whether the ball belongs to any shape in drawnSlugballList and returns at the
        // first match. With an empty list the result is false.
        foreach (DrawnShape drawnSlugball in this.drawnSlugballList) {
            foreach (Slugball slugball in drawnSlugball.drawnSlugballs) {
                if (currentSlugball == slugball) {
                    return true;
                }
            }
        }
        return false;
    }
    
    #endregion
}
