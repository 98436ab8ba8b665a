// Stand-in for Chromium's .NET binding (Xilium.CefGlue), written from the project's callers: see README.md.
// Process messages as plain carriers: a name and an argument list that hold and return what was set.
using System.Collections.Generic;

namespace Xilium.CefGlue
{
    public sealed class CefProcessMessage
    {
        private CefProcessMessage(string name)
        {
            this.Name = name;
            this.Arguments = new CefListValue();
        }

        public static CefProcessMessage Create(string name)
        {
            return new CefProcessMessage(name);
        }

        public string Name { get; }

        public CefListValue Arguments { get; }
    }

    /// <summary>
    /// Setting an index past the end grows the list; unset or other-typed slots read as null.
    /// </summary>
    public sealed class CefListValue
    {
        private readonly List<object> values = new List<object>();

        internal CefListValue()
        {
        }

        public bool SetString(int index, string value)
        {
            return this.Set(index, value);
        }

        public bool SetInt(int index, int value)
        {
            return this.Set(index, value);
        }

        public bool SetBool(int index, bool value)
        {
            return this.Set(index, value);
        }

        public string GetString(int index)
        {
            return index >= 0 && index < this.values.Count ? this.values[index] as string : null;
        }

        private bool Set(int index, object value)
        {
            if (index < 0)
            {
                return false;
            }

            while (this.values.Count <= index)
            {
                this.values.Add(null);
            }

            this.values[index] = value;
            return true;
        }
    }

    public enum CefProcessId
    {
        Browser
    }
}
