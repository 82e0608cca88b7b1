/*
 * Holds one row of buy and sell quantities, rates, amounts, profit-and-loss totals and allocation
 * figures, together with client, scrip and hierarchy strings. Types are mixed: some quantities are
 * double, some counters long or int, and many values whose names start with N are strings. No
 * member is computed from another; every total holds whatever was assigned.
 */
using System;

namespace Model
{
    public class BonusallocationSC
    {
        public string CBENDPCODE { get; set; }
        public string CBENDPID { get; set; }
        public int NMARGINAC { get; set; }
        public string CSCRIPCODE { get; set; }
        public string CSCRIPNAME { get; set; }
        public string CISINCODE { get; set; }
        public string CEXCHCODE { get; set; }
        public string CEXCHOPERATION { get; set; }
        public string CBOOKTYPE { get; set; }
        public string CBOOKTYPECODE { get; set; }
        public string CCLIENTCODE { get; set; }
        public string CCLIENTNAME { get; set; }
        public string CBRANCHCODE { get; set; }
        /// <summary>
        /// DBUYDATEFORDAYS is a string kept alongside the DateTime DBUYDATE; the two are set
        /// separately and nothing keeps them consistent.
        /// </summary>
        public string DBUYDATEFORDAYS { get; set; }
        public DateTime DBUYDATE { get; set; }
        public double NBUYQUANTITY { get; set; }
        public double NBUYNETRATE { get; set; }
        public int NPRODUCTCODE { get; set; }
        /// <summary>
        /// From NCUTOFFRATE down to NERRORFLAG every member is a string, unlike the double
        /// NBUYQUANTITY and NBUYNETRATE above, so these values must be parsed before arithmetic and
        /// may be null.
        /// </summary>
        public string NCUTOFFRATE { get; set; }
        public string NBOUGHTAMT { get; set; }
        /// <summary>
        /// DSELLDATE is text while DBUYDATE is a DateTime, so comparing a buy date with a sell date
        /// needs a parse first.
        /// </summary>
        public string DSELLDATE { get; set; }
        public string DSELLDATEFORDAYS { get; set; }
        public string NSELLQUANTITY { get; set; }
        public string NSELLNETRATE { get; set; }
        public string NSALESAMT { get; set; }
        public string NSHORTPRLO { get; set; }
        public string NLONGPRLO { get; set; }
        public string NCUTOFFLONGPRLO { get; set; }
        public string NSPECPRLO { get; set; }
        public string NNOOFDAYS { get; set; }
        public string NSTOCKQUANTITY { get; set; }
        public string NBOUGHTQTY { get; set; }
        public string NSOLDQTY { get; set; }
        public string NBOUGHTAMOUNT { get; set; }
        public string NSOLDAMOUNT { get; set; }
        public string NSHORTPRLOTOTAL { get; set; }
        public string NLONGPRLOTOTAL { get; set; }
        public string NCUTOFFLONGPRLOTOTAL { get; set; }
        public string NSPECPRLOTOTAL { get; set; }
        public string NOSPURCHQTY { get; set; }
        public string NOSSALESQTY { get; set; }
        public string NOSPURCHVALUE { get; set; }
        public string NOSSALESVALUE { get; set; }
        public string NGLOBALSHRTBOUGHTAMOUNT { get; set; }
        public string NGLOBALSHRTSOLDAMOUNT { get; set; }
        public string NGLOBALLONGBOUGHTAMOUNT { get; set; }
        public string NGLOBALLONGSOLDAMOUNT { get; set; }
        public string NGLOBALSPECBOUGHTAMOUNT { get; set; }
        public string NGLOBALSPECSOLDAMOUNT { get; set; }
        public string NGLOBALSHORTPRLOTOTAL { get; set; }
        public string NGLOBALLONGPRLOTOTAL { get; set; }
        public string NGLOBALCUTOFFLONGPRLOTOTAL { get; set; }
        public string NGLOBALSPECPRLOTOTAL { get; set; }
        public string NERRORFLAG { get; set; }
        /// <summary>
        /// dDivdate is non-nullable and reads as DateTime.MinValue when unset.
        /// </summary>
        public DateTime dDivdate { get; set; }
        public string cProducttype { get; set; }
        public string CBRCODE { get; set; }
        public string CFAMILY { get; set; }
        public string CDEALER { get; set; }
        public string CTEAMLEADER { get; set; }
        public string CINTRODUCER { get; set; }
        public string CRELATIONSHIP { get; set; }
        public string CSUBFAMILY { get; set; }
        public double NHOLDINGQTY { get; set; }
        /// <summary>
        /// NTRANSACTION, NCUMULTOTAL and NFRACTIONQTY are long, so they hold values above
        /// int.MaxValue (2,147,483,647), while NQTYFRACTION is an int.
        /// </summary>
        public long NTRANSACTION { get; set; }
        public string CSTKADJUSTBRCODE { get; set; }
        public int NQTYFRACTION { get; set; }
        /// <summary>
        /// Allocated, holding and rate figures are double and default to 0 when not assigned.
        /// </summary>
        public double NCLALLOCATEDSHARES { get; set; }
        public string CALLOC { get; set; }
        public long NCUMULTOTAL { get; set; }
        public long NFRACTIONQTY { get; set; }
        public string CALLOCATIONFOR { get; set; }
        public double NDPALLOCATEDSHARES { get; set; }
        public double NACTHOLDINGQTY { get; set; }
        public double NRATE { get; set; }
    }
}
