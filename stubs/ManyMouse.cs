// Stand-in for the ManyMouse plug-in, which reads several mice (here the light guns) apart. The
// host attaches devices by name and sets their position and buttons.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ManyMouseUnity
{
    /// <summary>
    /// One device: Position x runs 0..1 left to right, y -1..0 bottom to top.
    /// </summary>
    public class ManyMouse
    {
        public string DeviceName;
        public Vector2 Position;
        public bool Button1;
        public bool Button2;
        public bool Button3;
    }

    public static class ManyMouseWrapper
    {
        public static event Action OnInitialized;
        private static readonly List<ManyMouse> mice = new List<ManyMouse>();

        public static int MouseCount
        {
            get { return mice.Count; }
        }

        public static string MouseDeviceName(int id)
        {
            return mice[id].DeviceName;
        }

        public static ManyMouse GetMouseByID(int id)
        {
            return mice[id];
        }

        /// <summary>
        /// Host side: the device in slot id, attached under name if it is new; slots fill in order.
        /// </summary>
        public static ManyMouse Attach(int id, string name)
        {
            while (mice.Count <= id)
            {
                mice.Add(new ManyMouse { DeviceName = "" });
            }
            if (mice[id].DeviceName != name)
            {
                mice[id] = new ManyMouse { DeviceName = name };
                if (OnInitialized != null)
                {
                    OnInitialized();
                }
            }
            return mice[id];
        }

        /// <summary>
        /// Host side: detaches every device and every listener.
        /// </summary>
        public static void Reset()
        {
            mice.Clear();
            OnInitialized = null;
        }
    }
}
