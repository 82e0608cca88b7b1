using System;

namespace Serialization {

    // Specifies that this property or field should not be serialized.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DoNotSerialize : Attribute {
        /// <summary>
        /// Marker only: carries no data, so placing it on a member is the whole signal;
        /// AttributeUsage rules out classes and methods.
        /// </summary>
        public DoNotSerialize() {
            // Empty.
        }
    }

    // Specifies that this property or field should not be included in the checksum.
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class DoNotChecksum : Attribute {
        /// <summary>
        /// Independent of DoNotSerialize; a member can carry either or both.
        /// </summary>
        public DoNotChecksum() {
            // Empty.
        }
    }
}
