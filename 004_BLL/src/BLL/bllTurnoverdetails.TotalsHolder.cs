/*
 * Turns one row of a totals DataTable into a ModTurnoverGridDeSC grid object, inside the nested
 * TotalsHolder helper of bllTurnoverdetails. MapRow reads the holder's totalsTable field to decide
 * which columns exist, so one mapping serves result tables of many shapes. A column that is absent
 * never raises an error; the field gets a default instead. Numeric fields also read the holder's
 * totalValue, which replaces a zero cell. The mapping reads only the holder's state and the given
 * row, and writes only to the new object it returns.
 */
#region Using Directives
using System;
using System.Linq;
using System.Data;
using DAL;
using BLL;
using Model;
using Reports;


#endregion

namespace BLL
{
    public partial class bllTurnoverdetails : BllDisposable
    {

        #region Methods

        private sealed partial class TotalsHolder
        {
            /// <summary>
            /// Builds and returns a fresh ModTurnoverGridDeSC for one row, and leaves both the row
            /// and totalsTable unchanged. Each column check is made against totalsTable's schema,
            /// not against row.Table. So the row must come from totalsTable, or from a table with
            /// the same columns, because row["X"] throws when X is missing from the row's own
            /// table. Strings fall back to string.Empty and most numbers to 0.0. DTRANSACTIONDATE
            /// falls back to DateTime.Now, so two calls on a table without TRANSACTIONDATE give
            /// different dates.
            /// </summary>
            internal ModTurnoverGridDeSC MapRow(DataRow row)
            {
                // Most numeric fields follow one three-way rule. If the column is missing, the
                // field is 0.0; if the cell is non-zero, the field is that cell; if the cell is
                // zero, the field is totalValue. For example, with totalValue 5, an nDelVOL of
                // 12.5 gives NDELVOL 12.5, an nDelVOL of 0 gives 5, and a table without nDelVOL
                // gives 0. Some lines test Equals(0.0) and some test its negation, with the
                // branches swapped, but the result is the same. NPRODUCTCODE differs: it uses
                // totalValue even when the column is missing. NSETTLEMENT and NVALLAN copy the
                // cell as it is, with no zero fallback.
                ModTurnoverGridDeSC oModRepDetailsEg = new ModTurnoverGridDeSC();
                //CCLIENTCODE
                oModRepDetailsEg.CCLIENTCODE = (totalsTable.Columns.Contains("CLIENTCODE") ? bllBase.StringWithoutTrim(row["CLIENTCODE"], true) : (totalsTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : string.Empty));

                //CCLIENTNAME
                oModRepDetailsEg.CCLIENTNAME = (totalsTable.Columns.Contains("CLIENTNAME") ? bllBase.StringWithoutTrim(row["CLIENTNAME"], true) : (totalsTable.Columns.Contains("CCOMPANYNAME") ? bllBase.StringWithoutTrim(row["CCOMPANYNAME"], true) : (totalsTable.Columns.Contains("CSCRIPNAME") ? bllBase.StringWithoutTrim(row["CSCRIPNAME"], true) : string.Empty)));

                //CEXCHCODE
                oModRepDetailsEg.CEXCHCODE = (totalsTable.Columns.Contains("EXCHANGECODE") ? bllBase.String(row["EXCHANGECODE"], true) : string.Empty);

                //CBOOKTYPECODE
                oModRepDetailsEg.CBOOKTYPECODE = (!totalsTable.Columns.Contains("BOOKTYPECODE") ? string.Empty : bllBase.String(row["BOOKTYPECODE"], true));

                //NSETTLEMENT

                oModRepDetailsEg.NSETTLEMENT = totalsTable.Columns.Contains("NSETTLEMENT") ? (double?)bllBase.Double(row["NSETTLEMENT"]) : 0;
                //DTRANSACTIONDATE

                oModRepDetailsEg.DTRANSACTIONDATE = (!totalsTable.Columns.Contains("TRANSACTIONDATE") ? DateTime.Now : (DateTime?)bllBase.DateTime(row["TRANSACTIONDATE"]));
                //CBOOKTYPE
                oModRepDetailsEg.CBOOKTYPE = (totalsTable.Columns.Contains("CBOOKTYPE") ? bllBase.String(row["CBOOKTYPE"], true) : string.Empty);

                //CBRANCHCODE
                oModRepDetailsEg.CBRANCHCODE = (totalsTable.Columns.Contains("CBRANCHCODE") ? bllBase.String(row["CBRANCHCODE"], true) : string.Empty);

                //CFAMILYCODE
                oModRepDetailsEg.CFAMILYCODE = (totalsTable.Columns.Contains("CFAMILYCODE") ? bllBase.String(row["CFAMILYCODE"], true) : string.Empty);

                //CSUBGROUPCODE
                oModRepDetailsEg.CSUBGROUPCODE = (totalsTable.Columns.Contains("CSUBGROUPCODE") ? bllBase.String(row["CSUBGROUPCODE"], true) : string.Empty);

                //CTERMINALCODE
                oModRepDetailsEg.CTERMINALCODE = (totalsTable.Columns.Contains("CTERMINALCODE") ? bllBase.String(row["CTERMINALCODE"], true) : string.Empty);

                //CSUBFAMILY
                oModRepDetailsEg.CSUBFAMILY = (totalsTable.Columns.Contains("CSUBFAMILY") ? bllBase.String(row["CSUBFAMILY"], true) : string.Empty);

                //CDEALERCODE
                oModRepDetailsEg.CDEALERCODE = (totalsTable.Columns.Contains("CDEALERCODE") ? bllBase.String(row["CDEALERCODE"], true) : string.Empty);

                //CTEAMLEADERCODE
                oModRepDetailsEg.CTEAMLEADERCODE = (totalsTable.Columns.Contains("CTEAMLEADERCODE") ? bllBase.String(row["CTEAMLEADERCODE"], true) : string.Empty);

                //CINTRODUCERCODE
                oModRepDetailsEg.CINTRODUCERCODE = (totalsTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.String(row["CINTRODUCERCODE"], true) : string.Empty);

                //CRELATIONSHIPCODE
                oModRepDetailsEg.CRELATIONSHIPCODE = (totalsTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(row["CRELATIONSHIPCODE"], true) : string.Empty);

                //NDELVOL
                oModRepDetailsEg.NDELVOL = (!totalsTable.Columns.Contains("nDelVOL") ? 0.0 : (!bllBase.Double(row["nDelVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nDelVOL"]) : totalValue));

                //NTOTALVOL
                oModRepDetailsEg.NTOTALVOL = (!totalsTable.Columns.Contains("nTOTALVOL") ? 0.0 : (bllBase.Double(row["nTOTALVOL"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nTOTALVOL"])));

                //NBROKERAGE
                oModRepDetailsEg.NBROKERAGE = (!totalsTable.Columns.Contains("nTOTALAmt") ? 0.0 : (!bllBase.Double(row["nTOTALAmt"]).Equals(0.0) ? (double?)bllBase.Double(row["nTOTALAmt"]) : totalValue));

                //NDELBROK
                oModRepDetailsEg.NDELBROK = (!totalsTable.Columns.Contains("nDelAmt") ? 0.0 : (!bllBase.Double(row["nDelAmt"]).Equals(0.0) ? (double?)bllBase.Double(row["nDelAmt"]) : totalValue));

                //NJOBVOL
                oModRepDetailsEg.NJOBVOL = (!totalsTable.Columns.Contains("nJOBVOL") ? 0.0 : (!bllBase.Double(row["nJOBVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nJOBVOL"]) : totalValue));

                //NFUTVOL
                oModRepDetailsEg.NFUTVOL = (!totalsTable.Columns.Contains("nFUTVOL") ? 0.0 : (!bllBase.Double(row["nFUTVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nFUTVOL"]) : totalValue));

                //NOPTVOL
                oModRepDetailsEg.NOPTVOL = (!totalsTable.Columns.Contains("nOPTVOL") ? 0.0 : (bllBase.Double(row["nOPTVOL"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nOPTVOL"])));

                //NCURFUTVOL
                oModRepDetailsEg.NCURFUTVOL = (!totalsTable.Columns.Contains("nCURFUTVOL") ? 0.0 : (!bllBase.Double(row["nCURFUTVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nCURFUTVOL"]) : totalValue));

                //NCUROPTVOL
                oModRepDetailsEg.NCUROPTVOL = (!totalsTable.Columns.Contains("nCUROPTVOL") ? 0.0 : (!bllBase.Double(row["nCUROPTVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nCUROPTVOL"]) : totalValue));

                //NCURFUTBROK
                oModRepDetailsEg.NCURFUTBROK = (!totalsTable.Columns.Contains("nCURFUTBROK") ? 0.0 : (bllBase.Double(row["nCURFUTBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nCURFUTBROK"])));

                //NCUROPTBROK
                oModRepDetailsEg.NCUROPTBROK = (!totalsTable.Columns.Contains("nCUROPTBROK") ? 0.0 : (bllBase.Double(row["nCUROPTBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nCUROPTBROK"])));

                //NFUTBROK
                oModRepDetailsEg.NFUTBROK = (!totalsTable.Columns.Contains("nFUTBROK") ? 0.0 : (!bllBase.Double(row["nFUTBROK"]).Equals(0.0) ? (double?)bllBase.Double(row["nFUTBROK"]) : totalValue));

                //NOPTBROK
                oModRepDetailsEg.NOPTBROK = (!totalsTable.Columns.Contains("nOPTBROK") ? 0.0 : (bllBase.Double(row["nOPTBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nOPTBROK"])));

                //NJOBBROK
                oModRepDetailsEg.NJOBBROK = (!totalsTable.Columns.Contains("nJOBBROK") ? 0.0 : (!bllBase.Double(row["nJOBBROK"]).Equals(0.0) ? (double?)bllBase.Double(row["nJOBBROK"]) : totalValue));

                //NCURFUTNETBROK
                oModRepDetailsEg.NCURFUTNETBROK = (!totalsTable.Columns.Contains("nCURFUTNETBROK") ? 0.0 : (bllBase.Double(row["nCURFUTNETBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nCURFUTNETBROK"])));

                //NCUROPTNETBROK
                oModRepDetailsEg.NCUROPTNETBROK = (!totalsTable.Columns.Contains("nCUROPTNETBROK") ? 0.0 : (bllBase.Double(row["nCUROPTNETBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nCUROPTNETBROK"])));

                //NFUTNETBROK
                oModRepDetailsEg.NFUTNETBROK = (totalsTable.Columns.Contains("nFUTNETBROK") ? (bllBase.Double(row["nFUTNETBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nFUTNETBROK"])) : (double?)0.0);

                //NOPTNETBROK
                oModRepDetailsEg.NOPTNETBROK = (!totalsTable.Columns.Contains("nOPTNETBROK") ? 0.0 : (bllBase.Double(row["nOPTNETBROK"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nOPTNETBROK"])));

                //NJOBNETBROK
                oModRepDetailsEg.NJOBNETBROK = (!totalsTable.Columns.Contains("nJOBNETBROK") ? 0.0 : (!bllBase.Double(row["nJOBNETBROK"]).Equals(0.0) ? (double?)bllBase.Double(row["nJOBNETBROK"]) : totalValue));

                //NDELNETBROK
                oModRepDetailsEg.NDELNETBROK = (!totalsTable.Columns.Contains("nDelNETBROK") ? 0.0 : (!bllBase.Double(row["nDelNETBROK"]).Equals(0.0) ? (double?)bllBase.Double(row["nDelNETBROK"]) : totalValue));

                //NJOBREFUND
                oModRepDetailsEg.NJOBREFUND = (!totalsTable.Columns.Contains("nJobREFUND") ? 0.0 : (!bllBase.Double(row["nJobREFUND"]).Equals(0.0) ? (double?)bllBase.Double(row["nJobREFUND"]) : totalValue));

                //NDELREFUND
                oModRepDetailsEg.NDELREFUND = (!totalsTable.Columns.Contains("nDelREFUND") ? 0.0 : (bllBase.Double(row["nDelREFUND"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nDelREFUND"])));

                //NFUTREFUND
                oModRepDetailsEg.NFUTREFUND = (!totalsTable.Columns.Contains("nFUTREFUND") ? 0.0 : (!bllBase.Double(row["nFUTREFUND"]).Equals(0.0) ? (double?)bllBase.Double(row["nFUTREFUND"]) : totalValue));

                //NOPTREFUND
                oModRepDetailsEg.NOPTREFUND = (!totalsTable.Columns.Contains("nOPTREFUND") ? 0.0 : (bllBase.Double(row["nOPTREFUND"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nOPTREFUND"])));

                //NCURFUTREFUND
                oModRepDetailsEg.NCURFUTREFUND = (!totalsTable.Columns.Contains("nCURFUTREFUND") ? 0.0 : (!bllBase.Double(row["nCURFUTREFUND"]).Equals(0.0) ? (double?)bllBase.Double(row["nCURFUTREFUND"]) : totalValue));

                //NCUROPTREFUND
                oModRepDetailsEg.NCUROPTREFUND = (!totalsTable.Columns.Contains("nCUROPTREFUND") ? 0.0 : (bllBase.Double(row["nCUROPTREFUND"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nCUROPTREFUND"])));

                //NREFUND
                oModRepDetailsEg.NREFUND = (!totalsTable.Columns.Contains("nREFUND") ? 0.0 : (!bllBase.Double(row["nREFUND"]).Equals(0.0) ? (double?)bllBase.Double(row["nREFUND"]) : totalValue));

                //NINCLBROK
                oModRepDetailsEg.NINCLBROK = (!totalsTable.Columns.Contains("nINCLBROK") ? 0.0 : (!bllBase.Double(row["nINCLBROK"]).Equals(0.0) ? (double?)bllBase.Double(row["nINCLBROK"]) : totalValue));

                //NNETBROKERAGE
                oModRepDetailsEg.NNETBROKERAGE = (!totalsTable.Columns.Contains("nNETBROKERAGE") ? 0.0 : (!bllBase.Double(row["nNETBROKERAGE"]).Equals(0.0) ? (double?)bllBase.Double(row["nNETBROKERAGE"]) : totalValue));

                //NJOBPER
                oModRepDetailsEg.NJOBPER = (!totalsTable.Columns.Contains("nJOBPER") ? 0.0 : (!bllBase.Double(row["nJOBPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nJOBPER"]) : totalValue));

                //NDELPER
                oModRepDetailsEg.NDELPER = (!totalsTable.Columns.Contains("nDelPER") ? 0.0 : (!bllBase.Double(row["nDelPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nDelPER"]) : totalValue));

                //NFUTPER
                oModRepDetailsEg.NFUTPER = (!totalsTable.Columns.Contains("nFUTPER") ? 0.0 : (!bllBase.Double(row["nFUTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nFUTPER"]) : totalValue));

                //NOPTPER
                oModRepDetailsEg.NOPTPER = (!totalsTable.Columns.Contains("nOPTPER") ? 0.0 : (!bllBase.Double(row["nOPTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nOPTPER"]) : totalValue));

                //NTOTPER
                oModRepDetailsEg.NTOTPER = (!totalsTable.Columns.Contains("nTOTPER") ? 0.0 : (!bllBase.Double(row["nTOTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nTOTPER"]) : totalValue));

                //NCURFUTPER
                oModRepDetailsEg.NCURFUTPER = (!totalsTable.Columns.Contains("nCURFUTPER") ? 0.0 : (!bllBase.Double(row["nCURFUTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nCURFUTPER"]) : totalValue));

                //NCUROPTPER
                oModRepDetailsEg.NCUROPTPER = (totalsTable.Columns.Contains("nCUROPTPER") ? (bllBase.Double(row["nCUROPTPER"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nCUROPTPER"])) : (double?)0.0);

                //NNETJOBPER

                oModRepDetailsEg.NNETJOBPER = (!totalsTable.Columns.Contains("nNETJOBPER") ? 0.0 : (!bllBase.Double(row["nNETJOBPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nNETJOBPER"]) : totalValue));
                //NNETDELPER

                oModRepDetailsEg.NNETDELPER = (!totalsTable.Columns.Contains("nNETDELPER") ? 0.0 : (!bllBase.Double(row["nNETDELPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nNETDELPER"]) : totalValue));
                //NNETFUTPER

                oModRepDetailsEg.NNETFUTPER = (!totalsTable.Columns.Contains("NNETFUTPER") ? 0.0 : (!bllBase.Double(row["NNETFUTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["NNETFUTPER"]) : totalValue));
                //NNETOPTPER

                oModRepDetailsEg.NNETOPTPER = (totalsTable.Columns.Contains("nNETOPTPER") ? (!bllBase.Double(row["nNETOPTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["nNETOPTPER"]) : totalValue) : (double?)0.0);
                //NNETTOTPER

                oModRepDetailsEg.NNETTOTPER = (!totalsTable.Columns.Contains("NNETTOTPER") ? 0.0 : (!bllBase.Double(row["NNETTOTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["NNETTOTPER"]) : totalValue));
                //NNETCURFUTPER

                oModRepDetailsEg.NNETCURFUTPER = (!totalsTable.Columns.Contains("NNETCURFUTPER") ? 0.0 : (!bllBase.Double(row["NNETCURFUTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["NNETCURFUTPER"]) : totalValue));
                //NNETCUROPTPER

                oModRepDetailsEg.NNETCUROPTPER = (!totalsTable.Columns.Contains("NNETCUROPTPER") ? 0.0 : (!bllBase.Double(row["NNETCUROPTPER"]).Equals(0.0) ? (double?)bllBase.Double(row["NNETCUROPTPER"]) : totalValue));
                //NPRODUCTCODE

                oModRepDetailsEg.NPRODUCTCODE = (!totalsTable.Columns.Contains("nProductCode") ? totalValue : (!bllBase.Double(row["nProductCode"]).Equals(0.0) ? (double?)bllBase.Double(row["nProductCode"]) : totalValue));
                //CPRODUCTDESCRIPTION
                oModRepDetailsEg.CPRODUCTDESCRIPTION = (totalsTable.Columns.Contains("cProductDesc") ? bllBase.StringWithoutTrim(row["cProductDesc"], true) : string.Empty);

                //CBUYSELL
                oModRepDetailsEg.CBUYSELL = (totalsTable.Columns.Contains("BUYSELL") ? bllBase.StringWithoutTrim(row["BUYSELL"], true) : string.Empty);

                //CDESCRIPT1
                oModRepDetailsEg.CDESCRIPT1 = (totalsTable.Columns.Contains("DESCRIPT1") ? bllBase.StringWithoutTrim(row["DESCRIPT1"], true) : string.Empty);

                //CDESCRIPT2
                oModRepDetailsEg.CDESCRIPT2 = (totalsTable.Columns.Contains("DESCRIPT2") ? bllBase.StringWithoutTrim(row["DESCRIPT2"], true) : string.Empty);

                //CDESCRIPT3
                oModRepDetailsEg.CDESCRIPT3 = (totalsTable.Columns.Contains("DESCRIPT3") ? bllBase.StringWithoutTrim(row["DESCRIPT3"], true) : string.Empty);

                //CDESCRIPT4
                oModRepDetailsEg.CDESCRIPT4 = (!totalsTable.Columns.Contains("DESCRIPT4") ? string.Empty : bllBase.StringWithoutTrim(row["DESCRIPT4"], true));

                //CDESCRIPTION
                oModRepDetailsEg.CDESCRIPTION = (totalsTable.Columns.Contains("DESCRIPTION") ? bllBase.StringWithoutTrim(row["DESCRIPTION"], true) : string.Empty);

                //COPTIONTYPE
                oModRepDetailsEg.COPTIONTYPE = (!totalsTable.Columns.Contains("OPTIONTYPE") ? string.Empty : bllBase.StringWithoutTrim(row["OPTIONTYPE"], true));

                //CSCRIPCODE
                oModRepDetailsEg.CSCRIPCODE = (totalsTable.Columns.Contains("CSCRIPCODE") ? bllBase.StringWithoutTrim(row["CSCRIPCODE"], true) : string.Empty);

                //CSCRIPNAME
                oModRepDetailsEg.CSCRIPNAME = (totalsTable.Columns.Contains("CSCRIPNAME") ? bllBase.StringWithoutTrim(row["CSCRIPNAME"], true) : string.Empty);

                //CSPECIALIND
                oModRepDetailsEg.CSPECIALIND = (!totalsTable.Columns.Contains("CSPECIALIND") ? string.Empty : bllBase.StringWithoutTrim(row["CSPECIALIND"], true));

                //NAMOUNT
                oModRepDetailsEg.NAMOUNT = (totalsTable.Columns.Contains("NAMOUNT") ? (!bllBase.Double(row["NAMOUNT"]).Equals(0.0) ? (double?)bllBase.Double(row["NAMOUNT"]) : totalValue) : (double?)0.0);

                //NDESCRIPTTYPE
                oModRepDetailsEg.NDESCRIPTTYPE = (!totalsTable.Columns.Contains("NDESCRIPTTYPE") ? 0.0 : (!bllBase.Double(row["NDESCRIPTTYPE"]).Equals(0.0) ? (double?)bllBase.Double(row["NDESCRIPTTYPE"]) : totalValue));

                //NFINAL_RAT1
                oModRepDetailsEg.NFINAL_RAT1 = (!totalsTable.Columns.Contains("FINAL_RAT1") ? 0.0 : (bllBase.Double(row["FINAL_RAT1"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["FINAL_RAT1"])));

                //NINDICATOR
                oModRepDetailsEg.NINDICATOR = (!totalsTable.Columns.Contains("INDICATOR") ? 0.0 : (!bllBase.Double(row["INDICATOR"]).Equals(0.0) ? (double?)bllBase.Double(row["INDICATOR"]) : totalValue));

                //NMARKETRATE
                oModRepDetailsEg.NMARKETRATE = (!totalsTable.Columns.Contains("MARKETRATE") ? 0.0 : (!bllBase.Double(row["MARKETRATE"]).Equals(0.0) ? (double?)bllBase.Double(row["MARKETRATE"]) : totalValue));

                //NQUANTITY
                oModRepDetailsEg.NQUANTITY = (!totalsTable.Columns.Contains("QUANTITY") ? 0.0 : (bllBase.Double(row["QUANTITY"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["QUANTITY"])));

                //NRUNNINGBALANCE
                oModRepDetailsEg.NRUNNINGBALANCE = (totalsTable.Columns.Contains("RUNNINGBALANCE") ? (!bllBase.Double(row["RUNNINGBALANCE"]).Equals(0.0) ? (double?)bllBase.Double(row["RUNNINGBALANCE"]) : totalValue) : (double?)0.0);

                //NSTRIKEPRICE
                oModRepDetailsEg.NSTRIKEPRICE = (totalsTable.Columns.Contains("STRIKEPRICE") ? (!bllBase.Double(row["STRIKEPRICE"]).Equals(0.0) ? (double?)bllBase.Double(row["STRIKEPRICE"]) : totalValue) : (double?)0.0);

                //NVALLAN
                oModRepDetailsEg.NVALLAN = (totalsTable.Columns.Contains("VALLAN") ? bllBase.Double(row["VALLAN"]) : 0.0);

                //NCURASOPTVOL
                oModRepDetailsEg.NCURASOPTVOL = (!totalsTable.Columns.Contains("nCUROPTVOL") ? 0.0 : (!bllBase.Double(row["nCUROPTVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nCUROPTVOL"]) : totalValue));

                //NCUREXOPTVOL
                oModRepDetailsEg.NCUREXOPTVOL = (!totalsTable.Columns.Contains("nCUROPTVOL") ? 0.0 : (!bllBase.Double(row["nCUROPTVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nCUROPTVOL"]) : totalValue));

                //NEXOPTVOL
                oModRepDetailsEg.NEXOPTVOL = (totalsTable.Columns.Contains("nOPTVOL") ? (!bllBase.Double(row["nOPTVOL"]).Equals(0.0) ? (double?)bllBase.Double(row["nOPTVOL"]) : totalValue) : (double?)0.0);

                //NEXOPTVOL1
                oModRepDetailsEg.NEXOPTVOL1 = (!totalsTable.Columns.Contains("nOPTVOL") ? 0.0 : (bllBase.Double(row["nOPTVOL"]).Equals(0.0) ? totalValue : (double?)bllBase.Double(row["nOPTVOL"])));

                //CROCODE
                oModRepDetailsEg.CROCODE = (totalsTable.Columns.Contains("CROCODE") ? bllBase.String(row["CROCODE"], true) : string.Empty);

                //CRONAME
                oModRepDetailsEg.CRONAME = (totalsTable.Columns.Contains("CRONAME") ? bllBase.String(row["CRONAME"], true) : string.Empty);

                //CZOCODE
                oModRepDetailsEg.CZOCODE = (totalsTable.Columns.Contains("CZOCODE") ? bllBase.String(row["CZOCODE"], true) : string.Empty);

                //CZONAME
                oModRepDetailsEg.CZONAME = (!totalsTable.Columns.Contains("CZONAME") ? string.Empty : bllBase.String(row["CZONAME"], true));

                //CBRANCHNAME
                oModRepDetailsEg.CBRANCHNAME = (totalsTable.Columns.Contains("CBRANCHNAME") ? bllBase.String(row["CBRANCHNAME"], true) : string.Empty);

                //CFAMILYNAME
                oModRepDetailsEg.Cfamilyname = (!totalsTable.Columns.Contains("CFAMILYNAME") ? string.Empty : bllBase.String(row["CFAMILYNAME"], true));

                //CSUBFAMILYNAME
                oModRepDetailsEg.Csubfamilyname = (!totalsTable.Columns.Contains("CSUBFAMILYNAME") ? string.Empty : bllBase.String(row["CSUBFAMILYNAME"], true));

                //CDEALERNAME
                oModRepDetailsEg.Cdealername = (!totalsTable.Columns.Contains("CDEALERNAME") ? string.Empty : bllBase.String(row["CDEALERNAME"], true));

                //CTEAMLEADERNAME
                oModRepDetailsEg.Cteamleadername = (totalsTable.Columns.Contains("CTEAMLEADERNAME") ? bllBase.String(row["CTEAMLEADERNAME"], true) : string.Empty);

                //CINTRODUCERNAME
                oModRepDetailsEg.Cintroducername = (totalsTable.Columns.Contains("CINTRODUCERNAME") ? bllBase.String(row["CINTRODUCERNAME"], true) : string.Empty);

                //CRELATIONSHIPNAME
                oModRepDetailsEg.Crelationshipname = (!totalsTable.Columns.Contains("CRELATIONSHIPNAME") ? string.Empty : bllBase.String(row["CRELATIONSHIPNAME"], true));

                //CNATIONALHEADCODE
                oModRepDetailsEg.Cnationalheadcode = (!totalsTable.Columns.Contains("CNATIONALHEADCODE") ? string.Empty : bllBase.String(row["CNATIONALHEADCODE"], true));

                //CNATIONALHEADNAME
                oModRepDetailsEg.Cnationalheadname = (totalsTable.Columns.Contains("CNATIONALHEADNAME") ? bllBase.String(row["CNATIONALHEADNAME"], true) : string.Empty);

                //CREGIONALHEADCODE
                oModRepDetailsEg.Cregionalheadcode = (!totalsTable.Columns.Contains("CREGIONALHEADCODE") ? string.Empty : bllBase.String(row["CREGIONALHEADCODE"], true));

                //CREGIONALHEADNAME
                oModRepDetailsEg.Cregionalheadname = (!totalsTable.Columns.Contains("CREGIONALHEADNAME") ? string.Empty : bllBase.String(row["CREGIONALHEADNAME"], true));

                //CREGIONALMANAGERCODE
                oModRepDetailsEg.Cregionalmanagercode = (totalsTable.Columns.Contains("CREGIONALMANAGERCODE") ? bllBase.String(row["CREGIONALMANAGERCODE"], true) : string.Empty);

                //CREGIONALMANAGERNAME
                oModRepDetailsEg.Cregionalmanagername = (!totalsTable.Columns.Contains("CREGIONALMANAGERNAME") ? string.Empty : bllBase.String(row["CREGIONALMANAGERNAME"], true));

                //CAREAMANAGERCODE
                oModRepDetailsEg.Careamanagercode = (!totalsTable.Columns.Contains("CAREAMANAGERCODE") ? string.Empty : bllBase.String(row["CAREAMANAGERCODE"], true));

                //CAREAMANAGERNAME
                oModRepDetailsEg.Careamanagername = (!totalsTable.Columns.Contains("CAREAMANAGERNAME") ? string.Empty : bllBase.String(row["CAREAMANAGERNAME"], true));

                //CBRANCHMANAGERCODE
                oModRepDetailsEg.Cbranchmanagercode = (!totalsTable.Columns.Contains("CBRANCHMANAGERCODE") ? string.Empty : bllBase.String(row["CBRANCHMANAGERCODE"], true));

                //CBRANCHMANAGERNAME
                oModRepDetailsEg.Cbranchmanagername = (!totalsTable.Columns.Contains("CBRANCHMANAGERNAME") ? string.Empty : bllBase.String(row["CBRANCHMANAGERNAME"], true));

                //CCLUSTERHEADCODE
                oModRepDetailsEg.Cclusterheadcode = (!totalsTable.Columns.Contains("CCLUSTERHEADCODE") ? string.Empty : bllBase.String(row["CCLUSTERHEADCODE"], true));

                //CCLUSTERHEADNAME
                oModRepDetailsEg.Cclusterheadname = (totalsTable.Columns.Contains("CCLUSTERHEADNAME") ? bllBase.String(row["CCLUSTERHEADNAME"], true) : string.Empty);

                //CTEAMMANAGERCODE
                oModRepDetailsEg.Cteammanagercode = (!totalsTable.Columns.Contains("CTEAMMANAGERCODE") ? string.Empty : bllBase.String(row["CTEAMMANAGERCODE"], true));

                //CTEAMMANAGERNAME
                oModRepDetailsEg.Cteammanagername = (!totalsTable.Columns.Contains("CTEAMMANAGERNAME") ? string.Empty : bllBase.String(row["CTEAMMANAGERNAME"], true));

                //NCASHBUYVOL
                oModRepDetailsEg.NCASHBUYVOL = totalsTable.Columns.Contains("NCASHBUYVOL") ? BLLConverter.GetDouble(row, "NCASHBUYVOL") : 0.0;

                //NCASHSALEVOL
                oModRepDetailsEg.NCASHSALEVOL = totalsTable.Columns.Contains("NCASHSALEVOL") ? BLLConverter.GetDouble(row, "NCASHSALEVOL") : 0.0;

                //NFUTBUYVOL
                oModRepDetailsEg.NFUTBUYVOL = totalsTable.Columns.Contains("NFUTBUYVOL") ? BLLConverter.GetDouble(row, "NFUTBUYVOL") : 0.0;

                //NFUTSELLVOL
                oModRepDetailsEg.NFUTSELLVOL = totalsTable.Columns.Contains("NFUTSELLVOL") ? BLLConverter.GetDouble(row, "NFUTSELLVOL") : 0.0;

                //NOPTBUYVOL
                oModRepDetailsEg.NOPTBUYVOL = totalsTable.Columns.Contains("NOPTBUYVOL") ? BLLConverter.GetDouble(row, "NOPTBUYVOL") : 0.0;

                //NOPTSELLVOL
                oModRepDetailsEg.NOPTSELLVOL = totalsTable.Columns.Contains("NOPTSELLVOL") ? BLLConverter.GetDouble(row, "NOPTSELLVOL") : 0.0;

                //NCURFUTBUYVOL
                oModRepDetailsEg.NCURFUTBUYVOL = totalsTable.Columns.Contains("NCURFUTBUYVOL") ? BLLConverter.GetDouble(row, "NCURFUTBUYVOL") : 0.0;

                //NCURFUTSELLVOL
                oModRepDetailsEg.NCURFUTSELLVOL = totalsTable.Columns.Contains("NCURFUTSELLVOL") ? BLLConverter.GetDouble(row, "NCURFUTSELLVOL") : 0.0;

                //NCUROPTBUYVOL
                oModRepDetailsEg.NCUROPTBUYVOL = totalsTable.Columns.Contains("NCUROPTBUYVOL") ? BLLConverter.GetDouble(row, "NCUROPTBUYVOL") : 0.0;

                //NCUROPTSELLVOL
                oModRepDetailsEg.NCUROPTSELLVOL = totalsTable.Columns.Contains("NCUROPTSELLVOL") ? BLLConverter.GetDouble(row, "NCUROPTSELLVOL") : 0.0;

                // The object is complete once every assignment above has run. A few fields come
                // from the same source column, so they always hold equal values. NCURASOPTVOL,
                // NCUREXOPTVOL and NCUROPTVOL all read nCUROPTVOL; NEXOPTVOL, NEXOPTVOL1 and
                // NOPTVOL all read nOPTVOL. CCLIENTCODE falls back to CSCRIPCODE, and CCLIENTNAME
                // tries CCOMPANYNAME and then CSCRIPNAME. The ten buy and sell volume fields go
                // through BLLConverter.GetDouble instead of bllBase.Double. They have no
                // totalValue fallback, so a zero cell stays zero and a missing column gives 0.0.
                return oModRepDetailsEg;
            }
        }

        #endregion


    }


}
