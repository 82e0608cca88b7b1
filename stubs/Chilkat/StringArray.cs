// Stand-in for Chilkat.StringArray (Chilkat is not served): an ordered list of strings, as
// MailMan.GetUidls hands the mailbox's message ids back.
using System.Collections.Generic;

namespace Chilkat
{
    public class StringArray
    {
        private readonly List<string> _items = new List<string>();

        public int Count { get { return _items.Count; } }

        internal void Append(string str) { _items.Add(str); }

        /// <summary>The string at that index, null past the end.</summary>
        public string GetString(int index)
        {
            return index >= 0 && index < _items.Count ? _items[index] : null;
        }

        /// <summary>Removes the string at that index; false when there is none.</summary>
        public bool RemoveAt(int index)
        {
            if (index < 0 || index >= _items.Count) return false;
            _items.RemoveAt(index);
            return true;
        }
    }
}
