using System.Collections.Generic;
using UnityEngine;

namespace ObreDor
{
    /// <summary>
    /// Windows opened on top of each other from the prefabs under Resources/Windows.
    /// </summary>
    public static class Windows
    {
        public enum WindowType
        {
            BoosterWindows,
            ExitWindow,
            GamePause,
            NotEnoughMoney,
            OkWindow,
            WaitWindow,
        }

        private static readonly List<Window> windows = new List<Window>();

        public static Window Show(WindowType type)
        {
            var prefab = Resources.Load<Window>("Windows/" + type);
            var window = (Window)Object.Instantiate(prefab);
            windows.Add(window);
            return window;
        }

        /// <summary>
        /// The top window, or null when none is open.
        /// </summary>
        public static Window GetLastWindow()
        {
            windows.RemoveAll(window => window == null);
            return windows.Count > 0 ? windows[windows.Count - 1] : null;
        }

        public static int GetCountCreated()
        {
            windows.RemoveAll(window => window == null);
            return windows.Count;
        }

        internal static void Remove(Window window)
        {
            windows.Remove(window);
        }
    }
}
