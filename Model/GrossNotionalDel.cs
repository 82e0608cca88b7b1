/*
 * Holds one hold-and-release row with client, scrip, quantity, depository, selection and checker
 * fields, plus Clientcode, Grossnotionaldel, Exchange and Totalorder.
 */
using System;

namespace Model
{
    public class GrossNotionalDel
    {
        public string CCLIENTCODE { get; set; }
        public string CLIENTNAME { get; set; }
        public string CSCRIPCODE { get; set; }
        public string COMPANYNAME { get; set; }
        public double NHOLDQUANTITY { get; set; }
        public double NRELEASEQUANTITY { get; set; }
        public string CLOGINOPERATOR { get; set; }
        public string CBRANCHCODE { get; set; }
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public string CSELECTEDFLAG { get; set; }
        public string CCHECKEDBY { get; set; }
        /// <summary>
        /// DCHECKEDON and DREQUESTDATE are non-nullable, so an unset date reads DateTime.MinValue.
        /// </summary>
        public DateTime DCHECKEDON { get; set; }
        public string CCHECKEDMACHINEIP { get; set; }
        public DateTime DREQUESTDATE { get; set; }
        /// <summary>
        /// Clientcode is a separate property from CCLIENTCODE, and the two are not kept in step.
        /// </summary>
        public string Clientcode { get; set; }
        public double Grossnotionaldel { get; set; }
        public string Exchange { get; set; }
        /// <summary>
        /// Totalorder is a short, so values above 32767 cannot be stored.
        /// </summary>
        public short Totalorder { get; set; }
    }
}
