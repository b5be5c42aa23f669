using System.Collections;
using UnityEngine;

/// <summary>
/// Tells whether the device is online. Check is a coroutine: it sets Available at once, and while
/// offline keeps watching for up to CsConst.CHECK_TIMEOUT seconds for the device to report a connection.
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

    // The result of the last check; false until one has started.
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
        // Set at once, so a caller that starts the check and reads Available in the same step
        // (LoginGiftManager.CilckGetGain) sees the device as it is now.
        available = Application.internetReachability != NetworkReachability.NotReachable;
        float start = Time.realtimeSinceStartup;
        while (!available && Time.realtimeSinceStartup - start < CsConst.CHECK_TIMEOUT)
        {
            yield return null;
            available = Application.internetReachability != NetworkReachability.NotReachable;
        }
        checking = false;
        Debug.Log("CheckNetwork available:" + available);
    }
}
