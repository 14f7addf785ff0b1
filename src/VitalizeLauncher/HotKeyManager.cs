using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace VitalizeLauncher
{
    [Flags]
    public enum KeyModifiers
    {
        None = 0,
        Control = 2
    }

    /// <summary>
    /// Hot keys of this application only: an application message filter runs the handler registered
    /// for a pressed key and its modifiers, and eats that key. Registering a key again replaces its
    /// handler.
    /// </summary>
    public static class HotKeyManager
    {
        private const int WM_KEYDOWN = 0x0100;
        private const int WM_SYSKEYDOWN = 0x0104;

        private static readonly Dictionary<Keys, EventHandler> _handlers = new Dictionary<Keys, EventHandler>();
        private static readonly HotKeyFilter _filter = new HotKeyFilter();

        public static void RegisterHotKey(Keys key, KeyModifiers modifiers, EventHandler handler)
        {
            if (_handlers.Count == 0)
            {
                Application.AddMessageFilter(_filter);
            }
            _handlers[key | ((modifiers & KeyModifiers.Control) != 0 ? Keys.Control : Keys.None)] = handler;
        }

        public static void UnregisterAll()
        {
            _handlers.Clear();
            Application.RemoveMessageFilter(_filter);
        }

        private class HotKeyFilter : IMessageFilter
        {
            public bool PreFilterMessage(ref Message m)
            {
                if (m.Msg != WM_KEYDOWN && m.Msg != WM_SYSKEYDOWN) return false;
                Keys key = ((Keys) m.WParam.ToInt32() & Keys.KeyCode) | Control.ModifierKeys;
                if (!_handlers.TryGetValue(key, out EventHandler handler)) return false;
                handler(typeof(HotKeyManager), EventArgs.Empty);
                return true;
            }
        }
    }
}
