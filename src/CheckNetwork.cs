using System.Collections;
using UnityEngine;

/// <summary>
/// Tells whether the device is online. Check is a coroutine: it waits up to CsConst.CHECK_TIMEOUT
/// seconds for the device to report a connection, then sets Available.
/// </summary>
public class CheckNetwork
{
    private static CheckNetwork _instance;

    private bool available = false;
    private bool checking = false;

    public static CheckNetwork Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CheckNetwork();
            }
            return _instance;
        }
    }

    // The result of the last finished check; false until one has finished.
    public bool Available
    {
        get { return available; }
    }

    public bool Checking
    {
        get { return checking; }
    }

    public IEnumerator Check()
    {
        checking = true;
        float start = Time.realtimeSinceStartup;
        while (Application.internetReachability == NetworkReachability.NotReachable
            && Time.realtimeSinceStartup - start < CsConst.CHECK_TIMEOUT)
        {
            yield return null;
        }
        available = Application.internetReachability != NetworkReachability.NotReachable;
        checking = false;
        Debug.Log("CheckNetwork available:" + available);
    }
}
