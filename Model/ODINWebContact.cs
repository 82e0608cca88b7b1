using System;

namespace Model
{
    /// <summary>ODINWebContact: the values the BLL sets and reads on it.</summary>
    public class ODINWebContact
    {
        public string Clientcode { get; set; }
        public string CTERMINALCODE { get; set; }
        public string Groupcode { get; set; }
        public string Email { get; set; }
        public string Mobile { get; set; }
        public DateTime DDATEOFBIRTH { get; set; }
    }
}
