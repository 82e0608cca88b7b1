/*
 * Fetches client lists and interest or running-balance rows from dalRunningBalance for the user
 * given at construction, and hands them back in one of three forms. The forms are mapped model
 * lists compressed by Compressor.Execute, the raw DataTable for report callers, or a printed .dat
 * ledger file zipped by ServerZip. An integer angle selection chooses both the row-to-model
 * mapping and, for the ledger, which print routine runs. Every public call builds a fresh
 * dalRunningBalance from CurrUserObj, so the stored user is the only state these methods share.
 * The ledger path fetches, maps, configures the printer, prints, and only then zips the file it
 * named.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BLL;
using Model;
using DAL;

namespace BLL
{
/// <summary>
/// Business-layer entry point for the running balance and interest screens; it derives from
/// BllDisposable and keeps no per-query state between calls.
/// </summary>
public class bllRunningBalance : BllDisposable
{
    /// <summary>
    /// User context stored once by the constructor and passed to every dalRunningBalance and to the
    /// ledger printer; it also supplies the financial year and company name printed in the ledger
    /// header.
    /// </summary>
    private modUser CurrUserObj { get; set; }

    NotionalPrfLossFilterCriteria _objNotionalParameter = new NotionalPrfLossFilterCriteria();
    string _pcRateId = string.Empty;
    string _pcFolderId = string.Empty;
    List<NotionalProfitLossDerEntity> _objNotionalProfitList = new List<NotionalProfitLossDerEntity>();
    List<TransactionEntity> _objTransactionList = new List<TransactionEntity>();
    List<ConfirmStatementEntity> _objConfirmStatementList = new List<ConfirmStatementEntity>();

    /// <summary>
    /// No null check is made here, so a null user is only noticed by whatever later reads it.
    /// </summary>
    public bllRunningBalance(modUser vCurrUserObj)
    {
        this.CurrUserObj = vCurrUserObj;
    }

    /// <summary>
    /// Runs the client-list query and returns the mapped rows compressed; the mapper is chosen by
    /// tnAngleselection, with only value 3 taking the narrower family layout and every other value
    /// using the general one.
    /// </summary>
    public clsZipFile getClientListDetails(string tcMainString, string tcOrderCriteria, int tnAngleselection, int tnMarkettype)
    {
        // The same four arguments go unchanged to the data layer, which decides the columns
        // returned; the mappers below read only columns that exist.
        System.Data.DataTable DT = new dalRunningBalance(CurrUserObj).getClientListDetails(tcMainString, tcOrderCriteria, tnAngleselection, tnMarkettype);

        // For value 3 the result carries cclientcode and bankname rather than the general client
        // columns, so it needs FillBranchAccounts; FillAccounts would find few of its columns and
        // leave most fields empty.
        if(tnAngleselection == 3)  //Family case
        return Compressor.Execute(FillBranchAccounts(DT));
        else
        return Compressor.Execute(FillAccounts(DT));
    }

    /// <summary>
    /// Same query as getClientListDetails, but the table is returned as is, with no mapping or
    /// compression, for callers that render reports straight from the DataTable.
    /// </summary>
    public System.Data.DataTable getClientListRpt(string tcMainString, string tcOrderCriteria, int tnAngleselection, int tnMarkettype)
	{
		System.Data.DataTable DT= new dalRunningBalance(CurrUserObj).getClientListDetails(tcMainString, tcOrderCriteria, tnAngleselection, tnMarkettype);
        return DT;
	}

    /// <summary>
    /// Turns each row into a getClientlisttable, reading a column only when the table has it and
    /// otherwise using an empty string, or 0 for TOTALRECORDS, so one mapper serves several result
    /// shapes. A null table gives null and a table with no rows gives an empty list.
    /// </summary>
    public List<getClientlisttable> FillAccounts(DataTable vDataTable)
    {

        // Left null so that a null input table yields null rather than an empty list; callers must
        // handle both.
        List<getClientlisttable> lstClientlisttable = null;
        try
        {
            if (vDataTable != null)
            {
                // OOWNCODE prefers otherClients over OOWNCODE and FIBSACCT prefers FIBSACCT over
                // ClientCode, so when both columns of a pair exist the first wins. RECORDNUMBER is
                // the row's 1-based position in the table: the third row gets 3.
                lstClientlisttable = vDataTable.Rows.Cast<DataRow>().Select(dr => new getClientlisttable
                {
                    OOWNCODE= vDataTable.Columns.Contains("otherClients") ? bllBase.StringWithoutTrim(dr["otherClients"],true) :
                    vDataTable.Columns.Contains("OOWNCODE") ? bllBase.StringWithoutTrim(dr["OOWNCODE"],true) : string.Empty,
                    FIBSACCT = vDataTable.Columns.Contains("FIBSACCT") ? bllBase.String(dr["FIBSACCT"],true):
                    vDataTable.Columns.Contains("ClientCode") ? bllBase.String(dr["ClientCode"],true): string.Empty,
                    BRCODE = vDataTable.Columns.Contains("BRCODE") ?  bllBase.String(dr["BRCODE"],true):"", 
                    CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.String(dr["CTERMCODE"],true) : "",
                    FIBSTYPE = vDataTable.Columns.Contains("FIBSTYPE") ? bllBase.String(dr["FIBSTYPE"],true) : "",
                    CODE = vDataTable.Columns.Contains("CCLIENTCODE") ? bllBase.String(dr["CCLIENTCODE"],true) : "",
                    FAMILY = vDataTable.Columns.Contains("Family") ? bllBase.String(dr["Family"],true) : "",
                    SUBCODE = vDataTable.Columns.Contains("SUB_CODE") ? bllBase.String(dr["SUB_CODE"],true) : "",
                    GROUPCODE = vDataTable.Columns.Contains("GROUPCODE") ? bllBase.String(dr["GROUPCODE"],true) : "",
                    SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? bllBase.String(dr["SUBFAMILY"],true) : "",
                    CINTRODUCERCODE = vDataTable.Columns.Contains("cintroducercode") ? bllBase.String(dr["cintroducercode"],true) : "",
                    CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.String(dr["CRELATIONSHIPCODE"],true) : "",
                    DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? bllBase.String(dr["DEALERCODE"],true) : "",
                    TOTALRECORDS = vDataTable.Columns.Contains("TOTALRECORDS") ? bllBase.Int64(dr["TOTALRECORDS"]) : 0,
                    TOMailAddress = vDataTable.Columns.Contains("TOMailAddress") ? bllBase.String(dr["TOMailAddress"],true) : "",
                    CCMailAddress = vDataTable.Columns.Contains("CCMailAddress") ? bllBase.String(dr["CCMailAddress"],true) : "",
                    BCCMailAddress = vDataTable.Columns.Contains("BCCMailAddress") ? bllBase.String(dr["BCCMailAddress"],true) : "",
                    RECORDNUMBER = vDataTable.Rows.IndexOf(dr) + 1,
                }).ToList();
            }
        }
        finally
        {

        }
        // Null when the input table was null; otherwise one item per row, in table order.
        return lstClientlisttable;
    }
    
    
        /// <summary>
        /// Mapper for the family-angle client list: only cclientcode, read into OOWNCODE, bankname,
        /// read into FIBSACCT, and the 1-based record number are set; every other property keeps
        /// whatever getClientlisttable starts with.
        /// </summary>
        public List<getClientlisttable> FillBranchAccounts(DataTable vDataTable)
    {

        List<getClientlisttable> lstClientlisttable = null;
        try
        {
            if (vDataTable != null)
            {
                // bankname is read through StringWithoutTrim while cclientcode goes through
                // String, so changing the helper for one field can change what the caller sees for
                // that field only.
                lstClientlisttable = vDataTable.Rows.Cast<DataRow>().Select(dr => new getClientlisttable
                {
                    OOWNCODE= vDataTable.Columns.Contains("cclientcode") ? bllBase.String(dr["cclientcode"],true) : string.Empty,
                    FIBSACCT = vDataTable.Columns.Contains("bankname") ? bllBase.StringWithoutTrim(dr["bankname"],true):string.Empty,
                    RECORDNUMBER = vDataTable.Rows.IndexOf(dr) + 1,
                }).ToList();
            }
        }
        finally
        {

        }
        return lstClientlisttable;
    }

    /// <summary>
    /// Runs the interest query, maps the rows with FillInterest using the criteria's own
    /// AngleSelection, and returns the list compressed; the same criteria object drives both the
    /// query and the mapping, so they stay in step.
    /// </summary>
    public clsZipFile getInterestCalculation(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
    {
        System.Data.DataTable DT=new System.Data.DataTable();
            DT= new dalRunningBalance(CurrUserObj).getInterestCalculation(objRunningBalanceCriteria, tcClientFilter);

        return Compressor.Execute(FillInterest(DT,objRunningBalanceCriteria.AngleSelection));
    }

    /// <summary>
    /// Raw-table twin of getInterestCalculation for report rendering; nothing is mapped or
    /// compressed.
    /// </summary>
    public System.Data.DataTable getInterestCalcRpt(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
    {
        System.Data.DataTable DT = new System.Data.DataTable();
        DT = new dalRunningBalance(CurrUserObj).getInterestCalculation(objRunningBalanceCriteria, tcClientFilter);

        return DT;
    }

    /// <summary>
    /// Maps interest rows into tblInterestCalculation with one of four layouts chosen by
    /// tnAngleSelection: 1, 3 (family), 4 (branch), or any other value. Several result columns are
    /// named differently from the property they fill, such as DRLEDBALANCE into NDRLEDBALANCE and
    /// ACTUALLEDGERBALANCE into NACTUALLEDBALANCE, so renaming either side means changing the pair.
    /// </summary>
    public List<tblInterestCalculation> FillInterest(DataTable vDataTable,int tnAngleSelection)
    {
        List<tblInterestCalculation> lsttblInterestCalculation = null;
        try
        {
            if (vDataTable != null)
            {
                // Client-only layout: ClientCode is optional, but NPRODUCTCODE and DTRANDATE are
                // read through the DataRow indexer with no Contains check, and the indexer throws
                // ArgumentException when a column is absent, so the query result for this angle
                // must include both.
                if (tnAngleSelection == 1)
                {
                    lsttblInterestCalculation = vDataTable.Rows.Cast<DataRow>().Select(dr => new tblInterestCalculation
                    {
                        CCLIENTCODE = vDataTable.Columns.Contains("ClientCode") ? bllBase.StringWithoutTrim(dr["ClientCode"], true) : string.Empty,
                        NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                        DTRANDATE = bllBase.DateTime(dr["DTRANDATE"]),
                        NDRLEDBALANCE = BLLConverter.GetDouble(dr, "DRLEDBALANCE"),
                        NCRLEDBALANCE = BLLConverter.GetDouble(dr, "CRLEDBALANCE"),
                        NLEDBALANCE = BLLConverter.GetDouble(dr, "NLEDBALANCE"),
                        NNOOFDAYS = BLLConverter.GetDouble(dr, "NNOOFDAYS"),
                        NCHARGEINTEREST = BLLConverter.GetDouble(dr, "NCHARGEINTEREST"),
                        NCREDITINTEREST = BLLConverter.GetDouble(dr, "NCREDITINTEREST"),
                        NINTEREST = BLLConverter.GetDouble(dr, "NINTEREST"),
                        NACTUALLEDGERDEBIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERDEBIT"),
                        NACTUALLEDGERCREDIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERCREDIT"),
                        NPAYSTOPDEBIT = BLLConverter.GetDouble(dr, "PAYSTOPDEBIT"),
                        NPAYSTOPCREDIT = BLLConverter.GetDouble(dr, "PAYSTOPCREDIT"),
                        NEPICREDIT = BLLConverter.GetDouble(dr, "EPICREDIT"),
                        NCOLLATERALCREDIT = BLLConverter.GetDouble(dr, "COLLATERALCREDIT"),
                        NMARGINDEBIT = BLLConverter.GetDouble(dr, "MARGINDEBIT"),
                        NPLEDGESTOCKCREDIT = BLLConverter.GetDouble(dr, "PLEDGESTOCKCREDIT"),
                        NEPIDEBIT = BLLConverter.GetDouble(dr, "EPIDEBIT"),
                        NACTUALLEDBALANCE = BLLConverter.GetDouble(dr, "ACTUALLEDGERBALANCE"),
                        NPLEDGETSTOCK = BLLConverter.GetDouble(dr, "PLEDGETSTOCK"),
                        nLedrunningbalance = BLLConverter.GetDouble(dr, "ledrunningbalance"),
                     

                    }).ToList();
                }
                else if (tnAngleSelection == 3)  //For Family
                {
                    // Family layout: BRCODE, bankname, FAMILY, familyname, NPRODUCTCODE and
                    // DTRANDATE are all read without a Contains check, so each must be present in
                    // the result. No client code is filled, because rows here are per family and
                    // branch.
                    lsttblInterestCalculation = vDataTable.Rows.Cast<DataRow>().Select(dr => new tblInterestCalculation
                    {
                        BRCODE = bllBase.String(dr["BRCODE"], true),
                        Cbranchname = bllBase.String(dr["bankname"], true),
                        FAMILY = bllBase.String(dr["FAMILY"], true),
                        Cfamilyname = bllBase.String(dr["familyname"], true),
                        NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                        DTRANDATE = bllBase.DateTime(dr["DTRANDATE"]),
                        NDRLEDBALANCE = BLLConverter.GetDouble(dr, "DRLEDBALANCE"),
                        NCRLEDBALANCE = BLLConverter.GetDouble(dr, "CRLEDBALANCE"),
                        NLEDBALANCE = BLLConverter.GetDouble(dr, "NLEDBALANCE"),
                        NNOOFDAYS = BLLConverter.GetDouble(dr, "NNOOFDAYS"),
                        NCHARGEINTEREST = BLLConverter.GetDouble(dr, "NCHARGEINTEREST"),
                        NCREDITINTEREST = BLLConverter.GetDouble(dr, "NCREDITINTEREST"),
                        NINTEREST = BLLConverter.GetDouble(dr, "NINTEREST"),
                        NACTUALLEDGERDEBIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERDEBIT"),
                        NACTUALLEDGERCREDIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERCREDIT"),
                        NPAYSTOPDEBIT = BLLConverter.GetDouble(dr, "PAYSTOPDEBIT"),
                        NPAYSTOPCREDIT = BLLConverter.GetDouble(dr, "PAYSTOPCREDIT"),
                        NEPICREDIT = BLLConverter.GetDouble(dr, "EPICREDIT"),
                        NCOLLATERALCREDIT = BLLConverter.GetDouble(dr, "COLLATERALCREDIT"),
                        NMARGINDEBIT = BLLConverter.GetDouble(dr, "MARGINDEBIT"),
                        NPLEDGESTOCKCREDIT = BLLConverter.GetDouble(dr, "PLEDGESTOCKCREDIT"),
                        NEPIDEBIT = BLLConverter.GetDouble(dr, "EPIDEBIT"),
                        NACTUALLEDBALANCE = BLLConverter.GetDouble(dr, "ACTUALLEDGERBALANCE"),
                        NPLEDGETSTOCK = BLLConverter.GetDouble(dr, "PLEDGETSTOCK"),
                        nLedrunningbalance = BLLConverter.GetDouble(dr, "ledrunningbalance"),
                    }).ToList();
                }
                else if (tnAngleSelection == 4)  //For Branch
                {
                    // Branch layout: only BRCODE and bankname are added to the shared balance
                    // fields, and both are required columns because no Contains check guards them.
                    lsttblInterestCalculation = vDataTable.Rows.Cast<DataRow>().Select(dr => new tblInterestCalculation
                    {
                        BRCODE = bllBase.String(dr["BRCODE"], true),
                        Cbranchname = bllBase.String(dr["bankname"], true),
                        NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                        DTRANDATE = bllBase.DateTime(dr["DTRANDATE"]),
                        NDRLEDBALANCE = BLLConverter.GetDouble(dr, "DRLEDBALANCE"),
                        NCRLEDBALANCE = BLLConverter.GetDouble(dr, "CRLEDBALANCE"),
                        NLEDBALANCE = BLLConverter.GetDouble(dr, "NLEDBALANCE"),
                        NNOOFDAYS = BLLConverter.GetDouble(dr, "NNOOFDAYS"),
                        NCHARGEINTEREST = BLLConverter.GetDouble(dr, "NCHARGEINTEREST"),
                        NCREDITINTEREST = BLLConverter.GetDouble(dr, "NCREDITINTEREST"),
                        NINTEREST = BLLConverter.GetDouble(dr, "NINTEREST"),
                        NACTUALLEDGERDEBIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERDEBIT"),
                        NACTUALLEDGERCREDIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERCREDIT"),
                        NPAYSTOPDEBIT = BLLConverter.GetDouble(dr, "PAYSTOPDEBIT"),
                        NPAYSTOPCREDIT = BLLConverter.GetDouble(dr, "PAYSTOPCREDIT"),
                        NEPICREDIT = BLLConverter.GetDouble(dr, "EPICREDIT"),
                        NCOLLATERALCREDIT = BLLConverter.GetDouble(dr, "COLLATERALCREDIT"),
                        NMARGINDEBIT = BLLConverter.GetDouble(dr, "MARGINDEBIT"),
                        NPLEDGESTOCKCREDIT = BLLConverter.GetDouble(dr, "PLEDGESTOCKCREDIT"),
                        NEPIDEBIT = BLLConverter.GetDouble(dr, "EPIDEBIT"),
                        NACTUALLEDBALANCE = BLLConverter.GetDouble(dr, "ACTUALLEDGERBALANCE"),
                        NPLEDGETSTOCK = BLLConverter.GetDouble(dr, "PLEDGETSTOCK"),
                        nLedrunningbalance = BLLConverter.GetDouble(dr, "ledrunningbalance"),
                    }).ToList();
                }
                else //Client and Zone wise
                {
                    // Used for every angle other than 1, 3 and 4, for example 0 or 2. All code and
                    // name columns are optional here and default to empty strings, so a table
                    // without zocode simply gives an empty Czocode. Code fields go through
                    // StringWithoutTrim and name fields through String; NPRODUCTCODE and DTRANDATE
                    // are still required.
                    lsttblInterestCalculation = vDataTable.Rows.Cast<DataRow>().Select(dr => new tblInterestCalculation
                    {
                        CCLIENTCODE = vDataTable.Columns.Contains("ClientCode") ? bllBase.StringWithoutTrim(dr["ClientCode"], true) : string.Empty,
                        FIBSACCT = vDataTable.Columns.Contains("fibsacct") ? bllBase.StringWithoutTrim(dr["fibsacct"], true) : string.Empty,
                        BRCODE = vDataTable.Columns.Contains("BRCODE") ? bllBase.StringWithoutTrim(dr["BRCODE"], true) : string.Empty,
                        FAMILY = vDataTable.Columns.Contains("FAMILY") ? bllBase.StringWithoutTrim(dr["FAMILY"], true) : string.Empty,
                        SUBFAMILY = vDataTable.Columns.Contains("SUBFAMILY") ? bllBase.StringWithoutTrim(dr["SUBFAMILY"], true) : string.Empty,
                        SUBCODE = vDataTable.Columns.Contains("SUB_CODE") ? bllBase.StringWithoutTrim(dr["SUB_CODE"], true) : string.Empty,
                        CTERMCODE = vDataTable.Columns.Contains("CTERMCODE") ? bllBase.StringWithoutTrim(dr["CTERMCODE"], true) : string.Empty,
                        DEALERCODE = vDataTable.Columns.Contains("DEALERCODE") ? bllBase.StringWithoutTrim(dr["DEALERCODE"], true) : string.Empty,
                        CINTRODUCERCODE = vDataTable.Columns.Contains("CINTRODUCERCODE") ? bllBase.StringWithoutTrim(dr["CINTRODUCERCODE"], true) : string.Empty,
                        CTEAMLEADER = vDataTable.Columns.Contains("CTEAMLEADER") ? bllBase.StringWithoutTrim(dr["CTEAMLEADER"], true) : string.Empty,
                        CRELATIONSHIPCODE = vDataTable.Columns.Contains("CRELATIONSHIPCODE") ? bllBase.StringWithoutTrim(dr["CRELATIONSHIPCODE"], true) : string.Empty,
                        NPRODUCTCODE = bllBase.Int32(dr["NPRODUCTCODE"]),
                        DTRANDATE = bllBase.DateTime(dr["DTRANDATE"]),
                        NDRLEDBALANCE = BLLConverter.GetDouble(dr, "DRLEDBALANCE"),
                        NCRLEDBALANCE = BLLConverter.GetDouble(dr, "CRLEDBALANCE"),
                        NLEDBALANCE = BLLConverter.GetDouble(dr, "NLEDBALANCE"),
                        NNOOFDAYS = BLLConverter.GetDouble(dr, "NNOOFDAYS"),
                        NCHARGEINTEREST = BLLConverter.GetDouble(dr, "NCHARGEINTEREST"),
                        NCREDITINTEREST = BLLConverter.GetDouble(dr, "NCREDITINTEREST"),
                        NINTEREST = BLLConverter.GetDouble(dr, "NINTEREST"),
                        NACTUALLEDGERDEBIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERDEBIT"),
                        NACTUALLEDGERCREDIT = BLLConverter.GetDouble(dr, "ACTUALLEDGERCREDIT"),
                        NPAYSTOPDEBIT = BLLConverter.GetDouble(dr, "PAYSTOPDEBIT"),
                        NPAYSTOPCREDIT = BLLConverter.GetDouble(dr, "PAYSTOPCREDIT"),
                        NEPICREDIT = BLLConverter.GetDouble(dr, "EPICREDIT"),
                        NCOLLATERALCREDIT = BLLConverter.GetDouble(dr, "COLLATERALCREDIT"),
                        NMARGINDEBIT = BLLConverter.GetDouble(dr, "MARGINDEBIT"),
                        NPLEDGESTOCKCREDIT = BLLConverter.GetDouble(dr, "PLEDGESTOCKCREDIT"),
                        NEPIDEBIT = BLLConverter.GetDouble(dr, "EPIDEBIT"),
                        NACTUALLEDBALANCE = BLLConverter.GetDouble(dr, "ACTUALLEDGERBALANCE"),
                        NPLEDGETSTOCK = BLLConverter.GetDouble(dr, "PLEDGETSTOCK"),

                        Cbranchname = vDataTable.Columns.Contains("bankname") ? bllBase.String(dr["bankname"],true) : "",

                        Crocode = vDataTable.Columns.Contains("rocode") ? bllBase.String(dr["rocode"],true) : "",
                        Croname = vDataTable.Columns.Contains("roname") ? bllBase.String(dr["roname"],true) : "",
                        Czocode = vDataTable.Columns.Contains("zocode") ? bllBase.String(dr["zocode"],true) : "",
                        Czoname = vDataTable.Columns.Contains("zoname") ? bllBase.String(dr["zoname"],true) : "",

                        Cfamilyname = vDataTable.Columns.Contains("familyname") ? bllBase.String(dr["familyname"],true) : "",
                        Csubfamilyname = vDataTable.Columns.Contains("subfamilyname") ? bllBase.String(dr["subfamilyname"],true) : "",
                        Cdealername = vDataTable.Columns.Contains("Dealername") ? bllBase.String(dr["Dealername"],true) : "",
                        Cteamleadername = vDataTable.Columns.Contains("teamleadername") ? bllBase.String(dr["teamleadername"],true) : "",
                        Cintroducername = vDataTable.Columns.Contains("introducername") ? bllBase.String(dr["introducername"],true) : "",
                        Crelationshipname = vDataTable.Columns.Contains("relationshipname") ? bllBase.String(dr["relationshipname"],true) : "",

                        Cnationalheadcode = vDataTable.Columns.Contains("nationalheadcode") ? bllBase.String(dr["nationalheadcode"],true) : "",
                        Cnationalheadname = vDataTable.Columns.Contains("nationalheadname") ? bllBase.String(dr["nationalheadname"],true) : "",
                        Cregionalheadcode = vDataTable.Columns.Contains("regionalheadcode") ? bllBase.String(dr["regionalheadcode"],true) : "",
                        Cregionalheadname = vDataTable.Columns.Contains("regionalheadname") ? bllBase.String(dr["regionalheadname"],true) : "",
                        Cregionalmanagercode = vDataTable.Columns.Contains("regionalmanagercode") ? bllBase.String(dr["regionalmanagercode"],true) : "",
                        Cregionalmanagername = vDataTable.Columns.Contains("regionalmanagername") ? bllBase.String(dr["regionalmanagername"],true) : "",
                        Careamanagercode = vDataTable.Columns.Contains("areamanagercode") ? bllBase.String(dr["areamanagercode"],true) : "",
                        Careamanagername = vDataTable.Columns.Contains("areamanagername") ? bllBase.String(dr["areamanagername"],true) : "",
                        Cbranchmanagercode = vDataTable.Columns.Contains("branchmanagercode") ? bllBase.String(dr["branchmanagercode"],true) : "",
                        Cbranchmanagername = vDataTable.Columns.Contains("branchmanagername") ? bllBase.String(dr["branchmanagername"],true) : "",
                        Cclusterheadcode = vDataTable.Columns.Contains("clusterheadcode") ? bllBase.String(dr["clusterheadcode"],true) : "",
                        Cclusterheadname = vDataTable.Columns.Contains("clusterheadname") ? bllBase.String(dr["clusterheadname"],true) : "",
                        Cteammanagercode = vDataTable.Columns.Contains("teammanagercode") ? bllBase.String(dr["teammanagercode"],true) : "",
                        Cteammanagername = vDataTable.Columns.Contains("teammanagername") ? bllBase.String(dr["teammanagername"],true) : "",

                        nLedrunningbalance = BLLConverter.GetDouble(dr, "ledrunningbalance"),
                    }).ToList();
                }
            }
        }
        finally
        {

        }
        // Null if the table was null, otherwise one item per row in table order for whichever
        // layout matched.
        return lsttblInterestCalculation;
    }

    /// <summary>
    /// Returns the raw interest table, and the EntireClients flag decides whether the caller's
    /// client filter is used at all.
    /// </summary>
    public DataTable getInterestCalculation(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter,int EntireClients)
    {

        DataTable DT = new System.Data.DataTable();
        string lcClients = string.Empty;

        // Only the value 1 drops the filter. For example, EntireClients 1 with any tcClientFilter
        // sends an empty string to the data layer, while 0, 2 or any other value passes
        // tcClientFilter through unchanged.
        if (EntireClients == 1)
        {
            lcClients = "";
        }
        else
        {
            lcClients = tcClientFilter;
        }

        
        DT = new dalRunningBalance(CurrUserObj).getInterestCalculation(objRunningBalanceCriteria, lcClients);
        return DT;
    }

    /// <summary>
    /// Builds a printable running-balance ledger: it fetches and maps the rows as
    /// getInterestCalculation does, sets the printer's header and output fields, prints by branch,
    /// family or client, then zips the output file. The fields are set before the print call so
    /// they are in place when printing runs.
    /// </summary>
    public clsZipFile getRunningBalanceDosFile(RunningBalanceCriteria objRunningBalanceCriteria, string tcClientFilter)
    {
        List<Model.tblInterestCalculation> lstTblInterest = new List<tblInterestCalculation>();
        System.Data.DataTable DT = new System.Data.DataTable();
        DT = new dalRunningBalance(CurrUserObj).getInterestCalculation(objRunningBalanceCriteria, tcClientFilter);
        // Mapping uses the same AngleSelection that picks the print routine below, so each print
        // routine receives rows in the layout FillInterest gives for that angle.
        lstTblInterest = this.FillInterest(DT, objRunningBalanceCriteria.AngleSelection);

        // The printer takes the current user in its constructor as well as the header values
        // assigned next.
        BLL.DosReports.QweryData.ClientWiseDetails.RunningBalDosPrint.Ledger companyLedger = new BLL.DosReports.QweryData.ClientWiseDetails.RunningBalDosPrint.Ledger(CurrUserObj);

        // Path.GetFileName keeps only the name part of the requested file and ".dat" is appended:
        // a FileName of reports/rb1 gives rb1.dat, and rb1.txt gives rb1.txt.dat. The same name is
        // what ServerZip receives at the end, so this line links printing and zipping.
        companyLedger.tcOutputfile = Path.GetFileName(objRunningBalanceCriteria.FileName) + "." + "dat";
        companyLedger.tnTotcopies = objRunningBalanceCriteria.NoOfCopies;
        // Financial year and firm name come from the logged-in user, not from the criteria.
        companyLedger.gcFinancialyear = CurrUserObj.FinancialYear;
        companyLedger.gcFirmname = CurrUserObj.CompanyName;
        // Interest start and end dates, selection text and sort order are copied straight from the
        // criteria into the printer.
        companyLedger.tdStartdate = objRunningBalanceCriteria.Intstartdate;
        companyLedger.tdEnddate = objRunningBalanceCriteria.Intenddate;
        companyLedger.tcSpecialmessage = objRunningBalanceCriteria.SelectionCriteria;
        companyLedger.tcTransactioncode = objRunningBalanceCriteria.SortingBy;
        // The comparison is exact and case-sensitive, so only the string Zero Balance passes
        // through; any other value, including null, an empty string or a different casing, prints
        // as Running Balance.
        if (objRunningBalanceCriteria.ReportType == "Zero Balance")
        {
            companyLedger.tcReportselect = objRunningBalanceCriteria.ReportType;
        }
        else
        {
            companyLedger.tcReportselect = "Running Balance";
        }

        // Angle 4 prints by branch and 3 by family, matching their FillInterest layouts; angle 1
        // and every other value share the client print routine even though FillInterest maps them
        // differently.
        if (objRunningBalanceCriteria.AngleSelection == 4)
        {
            companyLedger.PrintBodyByBranch(lstTblInterest,objRunningBalanceCriteria);
        }
        else if (objRunningBalanceCriteria.AngleSelection == 3)
        {
            companyLedger.PrintBodyByFamily(lstTblInterest, objRunningBalanceCriteria);
        }
        else
        {
            companyLedger.PrintBodyByClient(lstTblInterest, objRunningBalanceCriteria);
        }

        // Zips the file named in tcOutputfile after printing has finished, and returns that result
        // to the caller as the clsZipFile.
        return ServerZip.fnZipData(companyLedger.tcOutputfile);
    }

}
}
