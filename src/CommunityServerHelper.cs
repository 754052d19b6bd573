/*
 * Runs one GET or POST as a coroutine on its own GameObject and, once the request has finished,
 * passes the response text, its GameObject and the caller's ServerParams to the given callback,
 * which is expected to destroy the GameObject.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CommunityServerHelper : MonoBehaviour 
{
    public void GET(ServerParams Params, dServerCommunicationFinished func, string url)
    {
        StartCoroutine(cGET(Params, func, url));
    }

    public void POST(ServerParams Params, dServerCommunicationFinished func, string url, WWWForm form)
    {
        StartCoroutine(cPOST(Params, func, url, form));
    }

    IEnumerator cGET(ServerParams Params, dServerCommunicationFinished func, string url) 
    {
        using WWW w = new WWW(url);

        // Suspends the coroutine until the request has finished; w.text is read only after that.
        yield return w;

        // call callback-method
        func(this.gameObject, w.text, Params);

    }

    IEnumerator cPOST(ServerParams Params, dServerCommunicationFinished func, string url, WWWForm form)
    {
        using WWW w = new WWW(url, form);

        yield return w;

        // The WWW is disposed only after the callback returns, so the body is still readable
        // inside it.
        func(this.gameObject, w.text, Params);

    }

}
