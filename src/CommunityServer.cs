/*
 * Sends account, level-list, level-info, level-data, rating and level-upload requests to a
 * community web server, and hands each decoded answer to the delegate the caller passed in. Every
 * request method builds a URL from serverAddress, creates a fresh helper GameObject whose
 * CommunityServerHelper component runs the request, stores the caller's delegate in a
 * ServerParams, and records the request kind in the shared sresult. When the answer arrives,
 * ServerCommunicationFinished parses the body by that recorded kind, calls the matching delegate
 * and destroys the helper. Because the kind is read back only when the answer arrives, an instance
 * should have only one request outstanding at a time.
 */
using System;
using System.Collections;
using UnityEngine;

public class CommunityServer: ScriptableObject
{
    /// <summary>
    /// Base URL that every request path, each starting with "/", is appended to; SetServerAddress
    /// or the second factory replaces it.
    /// </summary>
    private string serverAddress = "http://community.example:3000";
    /// <summary>
    /// Result record shared by all requests: the request methods set only its type, ParseJsonData
    /// fills the fields, and ServerCommunicationFinished reads them to build the callback argument.
    /// </summary>
    private ServerResult sresult = new ServerResult();

    
    #region constructors
    /// <summary>
    /// Builds the object through ScriptableObject.CreateInstance, with the default server address
    /// left in place.
    /// </summary>
    public static CommunityServer CommunityServerInstance()
    {
        // create object
        CommunityServer server = (CommunityServer)CommunityServer.CreateInstance("CommunityServer");

        return server;
    }

    /// <summary>
    /// Same as the parameterless factory, then replaces the base URL with the given address.
    /// </summary>
    public static CommunityServer CommunityServerInstance(string address)
    {
        // create object
        CommunityServer server = (CommunityServer)CommunityServer.CreateInstance("CommunityServer");
        server.SetServerAddress(address);

        return server;
    }
    #endregion

    public void SetServerAddress(string address)
    {
        serverAddress = address;
    }

    /// <summary>
    /// POSTs username, password and mail as form fields to /users; the answer reaches func as an
    /// AccountResult holding status and token.
    /// </summary>
    public void CreateAccount(dAccountCreateFinish func, string username, string password, string email)
    {
        // build method
        dServerCommunicationFinished serverfunc = new dServerCommunicationFinished(ServerCommunicationFinished);
        
        // prepare url
        string url = serverAddress + "/users";

        // Each request gets its own GameObject to host the coroutine, so several helpers can exist
        // at once; each one is destroyed at the end of ServerCommunicationFinished.
        GameObject helperObject = new GameObject("ServerHelper");
        CommunityServerHelper rc = (CommunityServerHelper)helperObject.AddComponent(typeof(CommunityServerHelper));
        // send request
        ServerParams Params = new ServerParams();
        // Only the delegate field matching the request kind is set; ServerCommunicationFinished
        // invokes just that one.
        Params.Afunc = func;
        // Must be set before the request starts, since both parsing and callback dispatch branch
        // on this value when the answer comes back.
        this.sresult.type = ServerResultType.ACCOUNT;
        WWWForm form = new WWWForm();
        form.AddField("username", username);
        form.AddField("password", password);
        form.AddField("mail", email);

        rc.POST(Params, serverfunc, url, form);

    }

    public void GetLevelList(dGetLevelListFinish func, LevelFilter filter)
    {
        // build method
        dServerCommunicationFinished serverfunc = new dServerCommunicationFinished(ServerCommunicationFinished);

        // prepare url
        string url = serverAddress;
        // Maps the filter to a JSON path, e.g. MOST_RECENT gives base +
        // "/levels/most_recent.json"; a value outside these four cases leaves the bare base URL.
        switch(filter)
        {
            case LevelFilter.ALL:
                url = url + "/levels.json";
                break;
            case LevelFilter.MOST_RECENT:
                url = url + "/levels/most_recent.json";
                break;
            case LevelFilter.MOST_DOWNLOADED:
                url = url + "/levels/most_downloaded.json";
                break;
            case LevelFilter.BEST_RATED:
                url = url + "/levels/best_rated.json";
                break;
        }

        GameObject helperObject = new GameObject("ServerHelper");
        CommunityServerHelper rc = (CommunityServerHelper)helperObject.AddComponent(typeof(CommunityServerHelper));
        // send request
        ServerParams Params = new ServerParams();
        Params.LLfunc = func;
        sresult.type = ServerResultType.LEVELS;

        rc.GET(Params, serverfunc, url);
    }

    /// <summary>
    /// GETs /levels/{levelID}.json with the ID inserted as given, e.g. "7" gives base +
    /// "/levels/7.json"; the answer reaches func as a LevelInfo.
    /// </summary>
    public void GetLevelInfo(dGetLevelInfoFinish func, string levelID)
    {
        // build method
        dServerCommunicationFinished serverfunc = new dServerCommunicationFinished(ServerCommunicationFinished);

        // prepare url
        string url = serverAddress + "/levels/" + levelID + ".json";

        GameObject helperObject = new GameObject("ServerHelper");
        CommunityServerHelper rc = (CommunityServerHelper)helperObject.AddComponent(typeof(CommunityServerHelper));
        // send request
        ServerParams Params = new ServerParams();
        Params.LIfunc = func;
        sresult.type = ServerResultType.LEVELINFO;

        rc.GET(Params, serverfunc, url);
    }

    /// <summary>
    /// GETs the level's data.json, whose body is a JSON string of base64 text decoded to bytes
    /// before reaching func.
    /// </summary>
    public void GetLevelData(dGetLevelDataFinish func, string levelID)
    {
        // build method
        dServerCommunicationFinished serverfunc = new dServerCommunicationFinished(ServerCommunicationFinished);

        // prepare url
        string url = serverAddress + "/levels/" + levelID + "/data.json";

        GameObject helperObject = new GameObject("ServerHelper");
        CommunityServerHelper rc = (CommunityServerHelper)helperObject.AddComponent(typeof(CommunityServerHelper));
        // send request
        ServerParams Params = new ServerParams();
        Params.LDfunc = func;
        this.sresult.type = ServerResultType.LEVELDATA;

        rc.GET(Params, serverfunc, url);
    }

    /// <summary>
    /// POSTs the rating as an integer form field and userID under the name "token"; the server's
    /// answer is passed to func as a float.
    /// </summary>
    public void RateLevel(dRateLevelFinish func, string levelID, int rating, string userID)
    {
        // build method
        dServerCommunicationFinished serverfunc = new dServerCommunicationFinished(ServerCommunicationFinished);

        // prepare url
        string url = serverAddress + "/levels/" + levelID + "/rate";

        GameObject helperObject = new GameObject("ServerHelper");
        CommunityServerHelper rc = (CommunityServerHelper)helperObject.AddComponent(typeof(CommunityServerHelper));
        // send request
        ServerParams Params = new ServerParams();
        Params.Rfunc = func;
        this.sresult.type = ServerResultType.LEVELRATE;
        WWWForm form = new WWWForm();
        form.AddField("rating", rating);
        form.AddField("token", userID);

        rc.POST(Params, serverfunc, url, form);

    }

    /// <summary>
    /// Both byte arrays are base64-encoded into bracketed level[...] form fields; a null array
    /// makes Convert.ToBase64String throw before any request is sent.
    /// </summary>
    public void PostLevel(dPostLevelFinish func, byte[] thumbnail, byte[] data, string name,
                                string description, int energy, string userID)
    {
        // build method
        dServerCommunicationFinished serverfunc = new dServerCommunicationFinished(ServerCommunicationFinished);

        // prepare url
        string url = serverAddress + "/levels";

        GameObject helperObject = new GameObject("ServerHelper");
        CommunityServerHelper rc = (CommunityServerHelper)helperObject.AddComponent(typeof(CommunityServerHelper));
        // send request
        ServerParams Params = new ServerParams();
        Params.Pfunc = func;
        this.sresult.type = ServerResultType.LEVELPOST;
        WWWForm form = new WWWForm();
        form.AddField("level[thumbnail]", Convert.ToBase64String(thumbnail));
        form.AddField("level[data]", Convert.ToBase64String(data));
        form.AddField("level[name]", name);
        form.AddField("level[description]", description);
        form.AddField("level[energy]", energy);
        form.AddField("token", userID);

        rc.POST(Params, serverfunc, url, form);
    }

    // this method is called from the CommunityServerHelper when the server communication is done
    public void ServerCommunicationFinished(GameObject obj, string data, ServerParams Params)
    {
        // An unreachable server, an error answer or an unexpected body gives the empty result
        // (status -1, no IDs, info or data), so the callback still runs and the helper goes.
        try
        {
            // Any cast or decode failure inside the parser lands in the catch below.
            ParseJsonData(data);
        }
        catch (Exception)
        {
            // The request kind is kept while every other field is reset, so the dispatch below
            // still picks the caller's delegate.
            ServerResultType type = sresult.type;
            sresult = new ServerResult();
            sresult.type = type;
        }

        // accountcreation
        if (sresult.type == ServerResultType.ACCOUNT)
        {
            AccountResult result = new AccountResult(); 
            result.userID = sresult.userID;
            result.status = sresult.status;
            // On an empty result the caller gets status -1 and a null userID rather than no call
            // at all.
            Params.Afunc(result);
        }
        else if (sresult.type == ServerResultType.LEVELS)
        {
            // Null after a failed parse; callers test for null to detect that.
            Params.LLfunc(sresult.levelIDs);
        }
        else if (sresult.type == ServerResultType.LEVELINFO)
        {
            LevelInfo info = new LevelInfo();
            info.thumbnail = sresult.thumbnail;
            info.name = sresult.name;
            info.description = sresult.description;
            info.rating = sresult.rating;
            info.username = sresult.username;
            info.energy = sresult.energy;
            info.downloads = sresult.downloads;
            Params.LIfunc(info);
        }
        else if (sresult.type == ServerResultType.LEVELDATA)
        {
            Params.LDfunc(sresult.data);
        }
        else if (sresult.type == ServerResultType.LEVELRATE)
        {
            Params.Rfunc(sresult.rating);
        }
        else if (sresult.type == ServerResultType.LEVELPOST)
        {
            Params.Pfunc(sresult.status);
        }

        // Removes the per-request helper GameObject created by the request method, which also ends
        // its coroutine host.
        UnityEngine.Object.Destroy(obj);
    }

    private void ParseJsonData(string data)
    {
        // Raw bodies of every answer except account creation are written to the log.
        if (this.sresult.type != ServerResultType.ACCOUNT)
        {
            Debug.Log(data);
        }
        // parse received data
        if (this.sresult.type == ServerResultType.ACCOUNT)
        {
            // The JSON decoder yields numbers as double, so each is unboxed as double and then
            // cast, e.g. a status of 1 arrives as 1.0 and becomes 1.
            Hashtable response = (Hashtable)JSON.JsonDecode(data);
            double val = (double)response["status"];
            sresult.status = (int)val;
            sresult.userID = (string)response["token"];
        }
        else if (this.sresult.type == ServerResultType.LEVELS)
        {
            ArrayList levelIDs = (ArrayList)JSON.JsonDecode(data);
            // A non-string element in the array makes ToArray throw, which produces the empty
            // result.
            sresult.levelIDs = (string[])levelIDs.ToArray(typeof(string));
        }
        else if (this.sresult.type == ServerResultType.LEVELINFO)
        {
            Hashtable levelinfo = (Hashtable)JSON.JsonDecode(data);
            // The thumbnail travels as base64 text and is decoded back to bytes here.
            sresult.thumbnail = Convert.FromBase64String((string)levelinfo["thumbnail"]);
            sresult.name = (string)levelinfo["name"];
            sresult.description = (string)levelinfo["description"];
            sresult.username = (string)levelinfo["username"];
            double val = (double)levelinfo["rating"];
            // The rating keeps its fraction as a float, e.g. 3.5 stays 3.5, while energy and
            // downloads below are truncated to int.
            sresult.rating = (float)val;
            val = (double)levelinfo["energy"];
            sresult.energy = (int)val;
            val = (double)levelinfo["downloads"];
            sresult.downloads = (int)val;
        }
        else if (this.sresult.type == ServerResultType.LEVELDATA)
        {
            // The body is a single JSON string value, not an object.
            string levelstring = (string)JSON.JsonDecode(data);
            this.sresult.data = Convert.FromBase64String(levelstring);
        }
        else if (this.sresult.type == ServerResultType.LEVELRATE)
        {
            // The rate answer is a bare JSON number, passed on as the rating.
            double val = (double)JSON.JsonDecode(data);
            sresult.rating = (float)val;
        }
        else if (this.sresult.type == ServerResultType.LEVELPOST)
        {
            // The upload answer is a bare JSON number, truncated to the status code.
            double val = (double)JSON.JsonDecode(data);
            sresult.status = (int)val;
        }
    }


}
