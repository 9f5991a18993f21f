/*
 * Platform sign-in. There is no platform account service on this machine, so it answers as an
 * unsigned user would: the callback gets false on the next frame.
 */
using System;
using UnityEngine;

public class IdentityService : MonoBehaviour
{
    public void ConnectToIdentity(Action<bool> onConnected)
    {
        Engine.Post(() =>
        {
            Debug.Log("IdentityService: no platform sign-in available, continuing unsigned");
            onConnected(false);
        });
    }
}
