// Stand-in for Chilkat.EmailBundle (Chilkat is not served): a list of fetched mails.
using System.Collections.Generic;

namespace Chilkat
{
    public class EmailBundle
    {
        private readonly List<Email> _emails = new List<Email>();

        public int MessageCount { get { return _emails.Count; } }

        /// <summary>Adds the mail; false for none (a fetch that failed).</summary>
        public bool AddEmail(Email email)
        {
            if (email == null) return false;
            _emails.Add(email);
            return true;
        }

        /// <summary>The mail at that index, null past the end.</summary>
        public Email GetEmail(int index)
        {
            return index >= 0 && index < _emails.Count ? _emails[index] : null;
        }
    }
}
