/*
 * Sends GET and POST requests through WWW from one persistent object created on first use of
 * Instance. Each request runs in its own coroutine; when it finishes, OnHttpResponse receives the
 * caller's ID and the WWW, which is disposed right after the handlers return, so they must read
 * its data inside the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
/** Http 통신시 편리하게 이용할 수 있는 함수 제공
**/
public class HttpManager : MonoBehaviour
{
    public delegate void HttpResponseDelegate(int nID, WWW www);
    public event HttpResponseDelegate OnHttpResponse;
 
    int _nRequestID;
 
    static HttpManager ms_Instance 		= null;
    static GameObject  ms_Container		= null;
 
    public static HttpManager Instance
    {
        get
        {
            if (ms_Instance == null) {
                ms_Container = new GameObject();
                DontDestroyOnLoad(ms_Container);
                ms_Container.name = "HttpManager";
                ms_Instance = ms_Container.AddComponent(typeof(HttpManager)) as HttpManager;
            }
 
            return ms_Instance;
        }
    }
 
    /// <summary>
    /// The ID is only passed back to OnHttpResponse so callers can tell their responses apart; it
    /// is not checked for uniqueness.
    /// </summary>
    public void Get(int nID, string strUrl) 
    {
        WWW www = new WWW(strUrl);
        StartCoroutine(WaitForRequest(nID, www));
    }
 
    public void Post(int nID, string strUrl, IDictionary<string, string> data) 
    {
        WWWForm post = new WWWForm();
        // Each pair becomes one form field; a null dictionary throws before any request starts.
        foreach (KeyValuePair<string, string> d in data) {
            post.AddField(d.Key, d.Value);
        }
 
        WWW www = new WWW(strUrl, post);
        StartCoroutine(WaitForRequest(nID, www));
    }
 
    IEnumerator WaitForRequest(int nID, WWW www) 
    {
        yield return www;
        if (OnHttpResponse != null)
            OnHttpResponse(nID, www);
 
        www.Dispose();
    }
}
