/*
 * Wraps a display string in a named object: fourteen static instances _1 to _14 each hold a text
 * read from StringTable when the type initializes, and ToString returns that text. An int converts
 * implicitly to one of these instances by building a field name from the number and reading that
 * public static field through reflection.
 */
using Reports;

namespace BLL.Helpers
{
    public class BounceMessage : BllDisposable
    {
        public BounceMessage(string name)
        {
            this._name = name;
        }
        private string _name;
        public static BounceMessage _1 = new BounceMessage(StringTable.Get(900809));
        public static BounceMessage _2 = new BounceMessage(StringTable.Get(901007));
        public static BounceMessage _3 = new BounceMessage(StringTable.Get(901287));
        public static BounceMessage _4 = new BounceMessage(StringTable.Get(901493));
        public static BounceMessage _5 = new BounceMessage(StringTable.Get(901689));
        public static BounceMessage _6 = new BounceMessage(StringTable.Get(901812));
        public static BounceMessage _7 = new BounceMessage(StringTable.Get(901877));
        public static BounceMessage _8 = new BounceMessage(StringTable.Get(902013));
        public static BounceMessage _9 = new BounceMessage(StringTable.Get(902052));
        public static BounceMessage _10 = new BounceMessage(StringTable.Get(902093));
        public static BounceMessage _11 = new BounceMessage(StringTable.Get(902146));
        public static BounceMessage _12 = new BounceMessage(StringTable.Get(902259));
        public static BounceMessage _13 = new BounceMessage(StringTable.Get(902483));
        public static BounceMessage _14 = new BounceMessage(StringTable.Get(902560));
        public static implicit operator BounceMessage(int value)
        {
            // The field name comes from a StringTable format pattern filled with the integer; if
            // no field matches, field is null and the next line throws instead of returning null.
            var field = typeof(BounceMessage).GetField(string.Format(StringTable.Get(900800), value), System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.GetField);
            object retValue = field.GetValue(null);
            return (BounceMessage)retValue;
        }
        public override string ToString()
        {
            return _name;
        }
    }
}
