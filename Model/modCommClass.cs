/*
 * Provides general-purpose value slots named only by their type and a number. Nothing here gives a
 * slot a fixed meaning, so each caller decides what a slot holds.
 */
using System;

namespace Model
{
    /// <summary>modCommClass: the values the BLL sets and reads on it.</summary>
    public class modCommClass
    {
        public string S1 { get; set; }
        public string S2 { get; set; }
        /// <summary>
        /// I64_1 and L1 are both long and are separate properties, so writing one never changes the
        /// other.
        /// </summary>
        public long I64_1 { get; set; }
        public double D1 { get; set; }
        public double D2 { get; set; }
        public double D3 { get; set; }
        public string S3 { get; set; }
        /// <summary>
        /// The four DateTime slots default to DateTime.MinValue, and the int and double slots
        /// default to zero.
        /// </summary>
        public DateTime DT1 { get; set; }
        public DateTime DT2 { get; set; }
        public DateTime DT3 { get; set; }
        public DateTime DT4 { get; set; }
        public int I1 { get; set; }
        public double D4 { get; set; }
        public int I2 { get; set; }
        public int I3 { get; set; }
        public string S4 { get; set; }
        public string S5 { get; set; }
        public string S6 { get; set; }
        public int I4 { get; set; }
        public string S7 { get; set; }
        public string S8 { get; set; }
        public long L1 { get; set; }
    }
}
