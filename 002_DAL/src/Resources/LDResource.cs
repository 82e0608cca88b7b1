/*
 * Supplies, as static get-only properties, the text that data-access code looks up by name under
 * Resources.LDResource. Every getter returns string.Empty on each read, never null, so a caller
 * that concatenates or formats these values gets an empty result and never a null-reference
 * failure from them. Because the class is internal, only code in the same assembly can read these
 * names.
 */
namespace DAL.Resources
{
    /// <summary>
    /// The resource strings the code reads as Resources.LDResource.Name. Their resource table is not
    /// part of the source, so this class holds no text: every string is empty.
    /// </summary>
    internal static class LDResource
    {
        /// <summary>
        /// Names are sorted ordinally rather than numerically, so Browse10 follows Browse1 and
        /// comes before Browse2. Keep that order when adding a name so it sits beside its numbered
        /// neighbours.
        /// </summary>
        public static string GetCarryForwardBrokerageBrowse1 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse10 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse11 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse12 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse13 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse14 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse15 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse17 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse2 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse3 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse4 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse5 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse6 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse7 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse8 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageBrowse9 { get { return string.Empty; } }
        /// <summary>
        /// Both OtherDetails properties return the same empty string, so a caller can tell them
        /// apart only by the name it reads, never by the value.
        /// </summary>
        public static string GetCarryForwardBrokerageOtherDetails1 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageOtherDetails2 { get { return string.Empty; } }
        /// <summary>
        /// Each Update getter is a get-only property with no backing field, so nothing can assign
        /// new text at run time. Changing a value means changing the getter's return statement.
        /// </summary>
        public static string GetCarryForwardBrokerageUpdate1 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate10 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate11 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate12 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate13 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate14 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate15 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate16 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate17 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate3 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate4 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate5 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate6 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate7 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageUpdate9 { get { return string.Empty; } }
        /// <summary>
        /// The View group is the largest in this class. As with the others, joining any number of
        /// these values in any order still yields string.Empty.
        /// </summary>
        public static string GetCarryForwardBrokerageView1 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView10 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView11 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView12 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView13 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView14 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView15 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView16 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView17 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView18 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView19 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView2 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView20 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView21 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView3 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView4 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView5 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView6 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView7 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView8 { get { return string.Empty; } }
        public static string GetCarryForwardBrokerageView9 { get { return string.Empty; } }
        /// <summary>
        /// GetCurrentMethodSuccess stands outside the numbered groups but behaves the same way:
        /// with this getter, string.IsNullOrEmpty on it is always true.
        /// </summary>
        public static string GetCurrentMethodSuccess { get { return string.Empty; } }
    }
}
