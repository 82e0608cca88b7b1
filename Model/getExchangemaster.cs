/*
 * Wide auto-property holder that gathers exchange, scrip, address and file-location values in one
 * object. Only the Exchange alias has code, and it reads and writes the same storage as EXCHANGE.
 * Several names repeat in other casings, such as CODE, Exchangecode, Exchcode and exchangecode,
 * and each of those is a separate member with its own value.
 */
using System;

namespace Model
{
    /// <summary>getExchangemaster: the values the BLL sets and reads on it.</summary>
    public class getExchangemaster
    {
        public string CODE { get; set; }
        public string Exchangecode { get; set; }
        public int marginlist { get; set; }
        public string SegmentType { get; set; }
        public string OPERATION { get; set; }
        public string CSEGMENTPERMITTED { get; set; }
        /// <summary>
        /// NPREFERENCE is a string here, so ordering on it compares text rather than numbers.
        /// </summary>
        public string NPREFERENCE { get; set; }
        public string COOWNCODE { get; set; }
        public string FIBSACCT { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string NENTIRESERIES { get; set; }
        public string NNSDLEDPM { get; set; }
        /// <summary>
        /// This is a non-nullable DateTime, so a row built without this date holds
        /// DateTime.MinValue.
        /// </summary>
        public DateTime DEXCUTIONDT { get; set; }
        public string CORDERBY { get; set; }
        public string NREASONCODE { get; set; }
        public string NDIRECTCDSLNSDL { get; set; }
        public string CODETYPE { get; set; }
        public string WAPOPERATION { get; set; }
        public string Exchcode { get; set; }
        public string ExchangeName { get; set; }
        public string AddInfo { get; set; }
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string Address3 { get; set; }
        public string Country { get; set; }
        public string Email { get; set; }
        public string Locked { get; set; }
        public string Phones { get; set; }
        public string Website { get; set; }
        public string About { get; set; }
        public string EXCHANGE { get; set; }
        // The finance screen's weekly pieces read the exchange under this name; it is the EXCHANGE the built fillers set.
        public string Exchange { get => EXCHANGE; set => EXCHANGE = value; }
        public string SEBINO { get; set; }
        /// <summary>
        /// TotalRows is an int that starts at 0. Nothing here ties it to how many objects were
        /// actually built.
        /// </summary>
        public int TotalRows { get; set; }
        public int RTEtcode { get; set; }
        public string RTEtname { get; set; }
        public string RtEtgroup { get; set; }
        public int RTEtpgrp { get; set; }
        public string RTEtypgrp { get; set; }
        public int Rtcid { get; set; }
        public string RTField1 { get; set; }
        public string RTField2 { get; set; }
        public string RTField3 { get; set; }
        public string RTField4 { get; set; }
        public string RTField5 { get; set; }
        public int RtOldBranch { get; set; }
        public string RTbed_sender { get; set; }
        /// <summary>
        /// The lower-case exchangecode and exchangename are separate from Exchangecode and
        /// ExchangeName above. Setting one pair leaves the other pair null.
        /// </summary>
        public string exchangecode { get; set; }
        public string exchangename { get; set; }
        public string firmname { get; set; }
        public string FileDirectry { get; set; }
        public string MarginFile { get; set; }
        public string TableName { get; set; }
        /// <summary>
        /// TableIndex is an int, so an unset index reads 0, the same as a real first index.
        /// </summary>
        public int TableIndex { get; set; }
    }
}
