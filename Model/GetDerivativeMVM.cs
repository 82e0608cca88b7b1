/*
 * Holds one margin row for a security: exchange and security text, two DateTime values, six double
 * margin amounts and the int NROWNUMBER.
 */
using System;

namespace Model
{
    public class GetDerivativeMVM
    {
        public string Exchange { get; set; }
        public string SecurityCode { get; set; }
        public string SecurityName { get; set; }
        /// <summary>
        /// ApplicableDate and ExpiryDate are value types. Unset, they hold DateTime.MinValue, never
        /// null.
        /// </summary>
        public DateTime ApplicableDate { get; set; }
        public double Margin { get; set; }
        public double AdditionalLongMargin { get; set; }
        public double AdditionalShortMargin { get; set; }
        public double SpecialLongMargin { get; set; }
        public double SpecialShortMargin { get; set; }
        public double ASMmar { get; set; }
        public int NROWNUMBER { get; set; }
        public DateTime ExpiryDate { get; set; }
    }
}
