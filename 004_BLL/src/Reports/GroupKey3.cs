/*
 * Defines an immutable four-part key with value equality, so rows whose field values match land in
 * one group when the key is used in a dictionary, hash set or LINQ GroupBy. Equals and GetHashCode
 * both go through EqualityComparer<T>.Default for each field, which keeps them consistent: keys
 * that are equal always hash alike. The class is sealed, so no subclass can alter that equality.
 */
using System.Collections.Generic;

namespace Reports
{
    /// <summary>
    /// The key the institutional summary groups its rows by: exchange code, book type code,
    /// settlement and exchange operation, compared by value.
    /// </summary>
    internal sealed class GroupKey3<TExchCode, TBooktypecode, TVallan, TExchOperation>
    {
        /// <summary>
        /// The properties are get-only and set once in the constructor, so a key's hash cannot
        /// change while the key sits in a hash table.
        /// </summary>
        public TExchCode icExchCode { get; }
        public TBooktypecode icBooktypecode { get; }
        public TVallan inVallan { get; }
        public TExchOperation icExchOperation { get; }

        public GroupKey3(TExchCode icExchCode, TBooktypecode icBooktypecode, TVallan inVallan, TExchOperation icExchOperation)
        {
            this.icExchCode = icExchCode;
            this.icBooktypecode = icBooktypecode;
            this.inVallan = inVallan;
            this.icExchOperation = icExchOperation;
        }

        public override bool Equals(object obj)
        {
            // The is pattern returns false for null and for a GroupKey3 with other type arguments;
            // fields are compared in order, and && stops at the first mismatch.
            return obj is GroupKey3<TExchCode, TBooktypecode, TVallan, TExchOperation> other
                && EqualityComparer<TExchCode>.Default.Equals(icExchCode, other.icExchCode)
                && EqualityComparer<TBooktypecode>.Default.Equals(icBooktypecode, other.icBooktypecode)
                && EqualityComparer<TVallan>.Default.Equals(inVallan, other.inVallan)
                && EqualityComparer<TExchOperation>.Default.Equals(icExchOperation, other.icExchOperation);
        }

        public override int GetHashCode()
        {
            // Combines the field hashes as ((h1*31+h2)*31+h3)*31+h4. With hashes 1, 2, 3 and 4
            // that gives 33, then 1026, then 31810, while swapping the first two gives 60640, so
            // field order changes the result. Overflow wraps in the default unchecked context, and
            // a null field hashes as 0.
            int hash = EqualityComparer<TExchCode>.Default.GetHashCode(icExchCode);
            hash = hash * 31 + EqualityComparer<TBooktypecode>.Default.GetHashCode(icBooktypecode);
            hash = hash * 31 + EqualityComparer<TVallan>.Default.GetHashCode(inVallan);
            return hash * 31 + EqualityComparer<TExchOperation>.Default.GetHashCode(icExchOperation);
        }
    }
}
