// Stand-in for the game's HUD: it keeps what it would show and writes a console line when that changes.
using System.Collections.Generic;
using UnityEngine;

public class vHUDController : MonoBehaviour
{
    public static vHUDController instance;

    public readonly Dictionary<int, string> messages = new Dictionary<int, string>();
    public bool ready;
    public bool mounted;

    void Awake()
    {
        instance = this;
    }

    public void SetMessage(string text, int slot)
    {
        messages[slot] = text;
        Debug.Log("HUD objective " + slot + ": " + text);
    }

    public void MachineReady(bool value)
    {
        if (value != ready)
            Debug.Log("HUD: machine " + (value ? "ready" : "not ready"));
        ready = value;
    }

    public void MachineMounted(bool value)
    {
        if (value != mounted)
            Debug.Log("HUD: machine " + (value ? "mounted" : "not mounted"));
        mounted = value;
    }
}
