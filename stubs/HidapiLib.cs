// Stand-in for the gun's HID library (a native plug-in driving the light gun's calibration side).
// The host attaches or detaches a gun's HID side; an attached gun answers 0, any other -15
// (COMM_SEND_FAILED). Every command is recorded and logged.
using System.Collections.Generic;
using UnityEngine;

public static class HidapiLib
{
    public const int COMM_SEND_FAILED = -15;

    /// <summary>
    /// Commands as sent: "write vid pid bytes" or "clean vid pid", ids in hex.
    /// </summary>
    public static readonly List<string> Commands = new List<string>();
    private static readonly HashSet<long> attached = new HashSet<long>();

    /// <summary>
    /// Host side: attaches or detaches the HID side of the gun vid/pid.
    /// </summary>
    public static void Attach(int vid, int pid, bool on)
    {
        if (on)
        {
            attached.Add(Id(vid, pid));
        }
        else
        {
            attached.Remove(Id(vid, pid));
        }
    }

    /// <summary>
    /// Host side: detaches every gun and forgets the commands.
    /// </summary>
    public static void Reset()
    {
        Commands.Clear();
        attached.Clear();
    }

    public static int hhh_hid_write(int vid, int pid, byte[] buf, int len)
    {
        return Send(string.Format("write {0:X4} {1:X4} {2}", vid, pid, System.BitConverter.ToString(buf, 0, len)), vid, pid);
    }

    public static int hhh_hid_clean(int vid, int pid)
    {
        return Send(string.Format("clean {0:X4} {1:X4}", vid, pid), vid, pid);
    }

    private static int Send(string command, int vid, int pid)
    {
        int result = attached.Contains(Id(vid, pid)) ? 0 : COMM_SEND_FAILED;
        Commands.Add(command);
        Debug.Log("[hid] " + command + " -> " + result);
        return result;
    }

    private static long Id(int vid, int pid)
    {
        return ((long)vid << 32) | (uint)pid;
    }
}
