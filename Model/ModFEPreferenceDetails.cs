/*
 * Holds one client's trading preference row: permission and percentage values, template codes,
 * client identity and two state markers, with no checks between them.
 */
using System;

namespace Model
{
    /// <summary>ModFEPreferenceDetails: the values DAL and BLL set and read on it.</summary>
    public class ModFEPreferenceDetails
    {
        public double marginAllowed { get; set; }
        /// <summary>
        /// nCrforsale, nAllowpoaQty, nStockforDelSell and nAllowSqrofMarPos are ints while the
        /// other switches are doubles, so these four cannot hold a fraction such as 0.5.
        /// </summary>
        public int nCrforsale { get; set; }
        public double deliveryMarginPercent { get; set; }
        public double ownOrdersAllowed { get; set; }
        public double allowOrderShortSelling { get; set; }
        public double allowAutoSquareOff { get; set; }
        public double allowOnlySquareOff { get; set; }
        public double marginPercent { get; set; }
        public double t2Percent { get; set; }
        public double stopBying { get; set; }
        public double stopSelling { get; set; }
        public int nAllowpoaQty { get; set; }
        public int nStockforDelSell { get; set; }
        public double deliveryAllowed { get; set; }
        public string cTemplateCode { get; set; }
        public string cTemplateName { get; set; }
        public string instrTemplateCode { get; set; }
        public int nAllowSqrofMarPos { get; set; }
        public string clientCode { get; set; }
        public string clientName { get; set; }
        public string clientType { get; set; }
        /// <summary>
        /// IsNewClient defaults to false and rowState to null; nothing links the two.
        /// </summary>
        public bool IsNewClient { get; set; }
        public string rowState { get; set; }
    }
}
