/*
 * On-screen test panel for CommunityServer: OnGUI draws text fields bound to the private fields
 * and one button per request. Each button builds a new server instance, so no request shares a
 * result record with another. Each result handler appends a line of text to message, shown in a
 * scroll view. Files written by the info and data handlers are the same ones the upload test
 * reads. The token returned by account creation is what the rate and upload tests send.
 */
using System;
using System.IO;
using UnityEngine;

public class CommunityServerTest : MonoBehaviour
{
    /// <summary>
    /// Scroll position of the debug pane; it is fed back into BeginScrollView each frame.
    /// </summary>
    private Vector2 Scroller = new Vector2();
    private String username = "User1";
    private String pass = "pass1";
    private String mail = "mail@mail.example";
    private int rating = 4;
    private String levelname = String.Empty;
    private String leveldesc = String.Empty;
    private int energy = 4;
    /// <summary>
    /// Filled by CreateAccountResult or typed by hand; sent as the user token by the rate and
    /// upload tests.
    /// </summary>
    private String token = String.Empty;
    private String levelid = String.Empty;
    /// <summary>
    /// Grows with every result and is never cleared; entries are concatenated without separators.
    /// </summary>
    private String message = String.Empty;


    /// <summary>
    /// A new instance per test keeps each request's result kind separate.
    /// </summary>
    private void testCreateAccount()
    {
        // create server  
        CommunityServer cs = CommunityServer.CommunityServerInstance();

        dAccountCreateFinish dcc = new dAccountCreateFinish(CreateAccountResult);
        cs.CreateAccount(dcc, username, pass, mail);
    }

    private void testGetLevelList()
    {
        // create server
        CommunityServer cs = CommunityServer.CommunityServerInstance();

        dGetLevelListFinish dgll = new dGetLevelListFinish(LevelListResult);
        cs.GetLevelList(dgll, LevelFilter.ALL);

    }

    private void testGetLevelInfo()
    {
        // create server
        CommunityServer cs = CommunityServer.CommunityServerInstance();

        dGetLevelInfoFinish dgli = new dGetLevelInfoFinish(LevelInfoResult);
        cs.GetLevelInfo(dgli, levelid);

    }

    private void testGetLevelData()
    {
        // create server
        CommunityServer cs = CommunityServer.CommunityServerInstance();

        dGetLevelDataFinish dgld = new dGetLevelDataFinish(LevelDataResult);
        cs.GetLevelData(dgld, levelid);


    }

    private void testRateLevel()
    {
        // create server
        CommunityServer cs = CommunityServer.CommunityServerInstance();

        dRateLevelFinish drlf = new dRateLevelFinish(LevelRateResult);
        cs.RateLevel(drlf, levelid, rating, token);

    }

    /// <summary>
    /// Reads both files from the working directory before sending; if either file is missing,
    /// FileMode.Open throws and no request goes out.
    /// </summary>
    private void testPostLevel()
    {
        // create server
        CommunityServer cs = CommunityServer.CommunityServerInstance();

        dPostLevelFinish dplf = new dPostLevelFinish(LevelPostResult);

        // Load testlevel
        FileStream TestLevel = new FileStream("TestLevel.qbl", FileMode.Open);
        BinaryReader Level = new BinaryReader(TestLevel);
        // The stream length is cast to int, so the whole file is read in one call.
        byte[] LevelData = Level.ReadBytes((int)Level.BaseStream.Length);
        Level.Close();
        TestLevel.Close();

        // Load testthumbnail
        FileStream TestThumb = new FileStream("TestThumb.png", FileMode.Open);
        BinaryReader Thumb = new BinaryReader(TestThumb);
        byte[] ThumbData = Thumb.ReadBytes((int)Thumb.BaseStream.Length);
        Thumb.Close();
        TestThumb.Close();

        // send Level and Thumb

        cs.PostLevel(dplf, ThumbData, LevelData, levelname, leveldesc, energy, token);
    }

    /// <summary>
    /// Overwrites token with the returned userID, so the rate and upload buttons use the new
    /// account.
    /// </summary>
    public void CreateAccountResult(AccountResult result)
    {
        message = message + "Account Create: status: " + result.status + " userID: " + result.userID;
        token = result.userID;
    }

    public void LevelListResult(String[] ids)
    {
        // Null means the answer could not be parsed into a string array.
        if (ids == null)
        {
            message = message + "LevelIDs: no answer";
            return;
        }
        message = message + "LevelIDs[" + ids.Length + "]:";
        foreach(String id in ids)
        {
            message = message + "LevelID: " + id;
        }
    }

    public void LevelInfoResult(LevelInfo info)
    {
        // A null thumbnail is the marker for the empty result, because a successful parse always
        // decodes a thumbnail.
        if (info.thumbnail == null)
        {
            message = message + "LevelInfo: no answer";
            return;
        }
        message = message + "LevelInfo: name: " + info.name + " description: " + info.description + " author: " + 
                                     info.username + " energy: " + info.energy + " rating: " + info.rating +
                                     " downloads: " + info.downloads;

        // write thumbnail
        FileStream TestThumb = new FileStream("TestThumb.png", FileMode.Create);
        BinaryWriter Thumb = new BinaryWriter(TestThumb);
        Thumb.Write(info.thumbnail);
        Thumb.Close();
        TestThumb.Close();
    }

    public void LevelDataResult(byte[] data)
    {
        if (data == null)
        {
            message = message + "Level data: no answer";
            return;
        }
        // write testlevel
        FileStream TestLevel = new FileStream("TestLevel.qbl", FileMode.Create);
        BinaryWriter Level = new BinaryWriter(TestLevel);
        Level.Write(data);
        Level.Close();
        TestLevel.Close();
    }

    public void LevelRateResult(float rating)
    {
        message = message + "Rating: " + rating;
    }

    public void LevelPostResult(int status)
    {
        message = message + "Post status: " + status;
    }

    /// <summary>
    /// Rebuilt on every GUI event; a button press starts its request immediately within this call.
    /// </summary>
    void OnGUI()
    {
        GUILayout.BeginHorizontal();
        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        GUILayout.Label("username:");
        username = GUILayout.TextField(username);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("password:");
        pass = GUILayout.TextField(pass);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("mail:");
        mail = GUILayout.TextField(mail);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("levelname:");
        levelname = GUILayout.TextField(levelname);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("leveldescription:");
        leveldesc = GUILayout.TextField(leveldesc); 
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("rating:");
        int parsedRating;
        // Text that does not parse keeps the previous value, e.g. "4x" leaves 4, and the field is
        // redrawn from the int, so it cannot be left empty.
        if (int.TryParse(GUILayout.TextField("" + rating), out parsedRating))
        {
            rating = parsedRating;
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("energy:");
        int parsedEnergy;
        if (int.TryParse(GUILayout.TextField("" + energy), out parsedEnergy))
        {
            energy = parsedEnergy;
        }
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("levelid:");
        levelid = GUILayout.TextField(levelid);
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("token:");
        token = GUILayout.TextField(token);
        GUILayout.EndHorizontal();
        if (GUILayout.Button("Create account"))
        {
            testCreateAccount();
        }
        if(GUILayout.Button("get levelids"))
        {
            testGetLevelList();
        }
        if (GUILayout.Button("get level info"))
        {
            testGetLevelInfo();
        }
        if (GUILayout.Button("get level data"))
        {
            testGetLevelData();
        }
        if (GUILayout.Button("rate level"))
        {
            testRateLevel();
        }
        if (GUILayout.Button("post level"))
        {
            testPostLevel();
        }
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.BeginVertical();
        GUILayout.Label("debug:");
        // The returned position is stored so scrolling persists between frames.
        Scroller = GUILayout.BeginScrollView(Scroller);
        GUILayout.Label(message);
        GUILayout.EndScrollView();
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();
    }

}
