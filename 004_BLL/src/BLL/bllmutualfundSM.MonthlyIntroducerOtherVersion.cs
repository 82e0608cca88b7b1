/*
 * Runs two stored-procedure reports and turns each result table into a list of model objects. Each
 * method builds a clsMultipleParametrizedSPs carrying the procedure name and its parameters, hands
 * it to dbEngine.CallPXmlSP together with the shared tmpData set, and then reads the table stored
 * there under this class's runtime type name. Parameters must be added before the call, and the
 * table can only be read after it. The columns of each returned row are then copied into the
 * model's properties.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Model;
using System.Data.SqlClient;

namespace BLL
{
    public partial class bllmutualfundSM : BllDisposable
    {
        #region SM-Introducer

        /// <summary>
        /// Returns one livestatic per row of proc_smintroducerperformance for the given date range.
        /// Most of the result columns are optional. A column the procedure leaves out becomes
        /// string.Empty for text fields or 0 for numeric ones, so a narrower result set still maps
        /// without error. An empty table yields an empty list.
        /// </summary>
        public List<livestatic> GetAllMonthlyIntroducer(DateTime FromDate, DateTime ToDate)
        {
            //Initialise model for parameters
            Model.clsMultipleParametrizedSPs InputParam = new Model.clsMultipleParametrizedSPs();
            //set table name
            InputParam.TableName = "proc_smintroducerperformance";

            //Add parameter
            InputParam.AddIntParam("nNoOfRecordToFetch", 9999);
            // Both bounds go to the procedure unchanged, including any time-of-day part. Their
            // order is not checked here.
            InputParam.AddDateTimeParam("dFromDate", FromDate);
            InputParam.AddDateTimeParam("dToDate", ToDate);

            //Call function
            dbEngine.CallPXmlSP(InputParam, tmpData);
            // The table name comes from GetType(), so it follows the runtime type of the instance.
            // A derived class would look under its own name rather than under bllmutualfundSM.
            DataTable dtable = tmpData.Tables[this.GetType().Name];

            // The Columns.Contains checks run once per row for every property. All count and
            // turnover fields are read as doubles, even the client and trade counts. For example,
            // a result with only CFAMILYCODE and NTOTALCLIENTS gives objects whose other strings
            // are empty and whose other numbers are 0.
            return dtable.AsEnumerable().Select(r => new livestatic()
            {
                CFAMILYCODE = dtable.Columns.Contains("CFAMILYCODE") ? BLLConverter.GetString(r, "CFAMILYCODE") : string.Empty,
                CFAMILYNAME = dtable.Columns.Contains("CFAMILYNAME") ? BLLConverter.GetString(r, "CFAMILYNAME") : string.Empty,
                CINTRODUCERCODE = dtable.Columns.Contains("CINTRODUCERCODE") ? BLLConverter.GetString(r, "CINTRODUCERCODE") : string.Empty,
                CINTRODUCERNAME = dtable.Columns.Contains("CINTRODUCERNAME") ? BLLConverter.GetString(r, "CINTRODUCERNAME") : string.Empty,
                CBRANCHCODE = dtable.Columns.Contains("CBRANCHCODE") ? BLLConverter.GetString(r, "CBRANCHCODE") : string.Empty,
                CBRANCHNAME = dtable.Columns.Contains("CBRANCHNAME") ? BLLConverter.GetString(r, "CBRANCHNAME") : string.Empty,
                CROCODE = dtable.Columns.Contains("CROCODE") ? BLLConverter.GetString(r, "CROCODE") : string.Empty,
                CRONAME = dtable.Columns.Contains("CRONAME") ? BLLConverter.GetString(r, "CRONAME") : string.Empty,
                CZOCODE = dtable.Columns.Contains("CZOCODE") ? BLLConverter.GetString(r, "CZOCODE") : string.Empty,
                CZONAME = dtable.Columns.Contains("CZONAME") ? BLLConverter.GetString(r, "CZONAME") : string.Empty,
                NTOTALCLIENTS = dtable.Columns.Contains("NTOTALCLIENTS") ? BLLConverter.GetDouble(r, "NTOTALCLIENTS") : 0,
                NTOTALTRADESCLIENTS = dtable.Columns.Contains("NTOTALTRADESCLIENTS") ? BLLConverter.GetDouble(r, "NTOTALTRADESCLIENTS") : 0,
                NCASHCLIENTS = dtable.Columns.Contains("NCASHCLIENTS") ? BLLConverter.GetDouble(r, "NCASHCLIENTS") : 0,
                NCURRENCYCLIENT = dtable.Columns.Contains("NCURRENCYCLIENT") ? BLLConverter.GetDouble(r, "NCURRENCYCLIENT") : 0,
                NCOMMODITYCLIENT = dtable.Columns.Contains("NCOMMODITYCLIENT") ? BLLConverter.GetDouble(r, "NCOMMODITYCLIENT") : 0,
                NONLINECLIENT = dtable.Columns.Contains("NONLINECLIENT") ? BLLConverter.GetDouble(r, "NONLINECLIENT") : 0,
                NTOTALTURNOVER = dtable.Columns.Contains("NTOTALTURNOVER") ? BLLConverter.GetDouble(r, "NTOTALTURNOVER") : 0,
                NONLINETOTALTURN = dtable.Columns.Contains("NONLINETOTALTURN") ? BLLConverter.GetDouble(r, "NONLINETOTALTURN") : 0,
                NONLINETRADES = dtable.Columns.Contains("NONLINETRADES") ? BLLConverter.GetDouble(r, "NONLINETRADES") : 0,
                NOFFLINETRADES = dtable.Columns.Contains("NOFFLINETRADES") ? BLLConverter.GetDouble(r, "NOFFLINETRADES") : 0,
                NTOTALTRADES = dtable.Columns.Contains("NTOTALTRADES") ? BLLConverter.GetDouble(r, "NTOTALTRADES") : 0,
                NONLINEORDER = dtable.Columns.Contains("NONLINEORDER") ? BLLConverter.GetDouble(r, "NONLINEORDER") : 0,
                NOFFLINEORDER = dtable.Columns.Contains("NOFFLINEORDER") ? BLLConverter.GetDouble(r, "NOFFLINEORDER") : 0,
                NTOTALORDER = dtable.Columns.Contains("NTOTALORDER") ? BLLConverter.GetDouble(r, "NTOTALORDER") : 0,
                NOFFLINETOTALTURN = dtable.Columns.Contains("NOFFLINETOTALTURN") ? BLLConverter.GetDouble(r, "NOFFLINETOTALTURN") : 0,
                NINTERNETTRADES = dtable.Columns.Contains("NINTERNETTRADES") ? BLLConverter.GetDouble(r, "NINTERNETTRADES") : 0,
                NMOBILETRADES = dtable.Columns.Contains("NMOBILETRADES") ? BLLConverter.GetDouble(r, "NMOBILETRADES") : 0,
                NINTERNETORDER = dtable.Columns.Contains("NINTERNETORDER") ? BLLConverter.GetDouble(r, "NINTERNETORDER") : 0,
                NMOBILEORDER = dtable.Columns.Contains("NMOBILEORDER") ? BLLConverter.GetDouble(r, "NMOBILEORDER") : 0,
                CCASHLASTTRADETIME = dtable.Columns.Contains("CCASHLASTTRADETIME") ? BLLConverter.GetString(r, "CCASHLASTTRADETIME") : string.Empty,
                CFOLASTTRADETIME = dtable.Columns.Contains("CFOLASTTRADETIME") ? BLLConverter.GetString(r, "CFOLASTTRADETIME") : string.Empty,
                CLASTCASHUPDATETIME = dtable.Columns.Contains("CLASTCASHUPDATETIME") ? BLLConverter.GetString(r, "CLASTCASHUPDATETIME") : string.Empty,
                CLASTFOUPDATETIME = dtable.Columns.Contains("CLASTFOUPDATETIME") ? BLLConverter.GetString(r, "CLASTFOUPDATETIME") : string.Empty,
                CCATEGORY = dtable.Columns.Contains("CCATEGORY") ? BLLConverter.GetString(r, "CCATEGORY") : string.Empty,
                NINTERNETCLIENT = dtable.Columns.Contains("NINTERNETCLIENT") ? BLLConverter.GetDouble(r, "NINTERNETCLIENT") : 0,
                NMOBILECLIENT = dtable.Columns.Contains("NMOBILECLIENT") ? BLLConverter.GetDouble(r, "NMOBILECLIENT") : 0,
            }).ToList();
        }

        #endregion SM-Introducer

        #region SM
        /// <summary>
        /// Returns one physicalflag per row of proc_mfphysicalrequeststatusforSM, filtered by
        /// client code, segment type and a condition string. Result columns are mapped to
        /// properties with bllBase helpers instead of BLLConverter.
        /// </summary>
        public List<physicalflag> GetMfOrders(string clientcode, string segmenttype, string qry)
        {

            //Initialise model for parameters
            Model.clsMultipleParametrizedSPs InputParam = new Model.clsMultipleParametrizedSPs();
            //set table name
            InputParam.TableName = "proc_mfphysicalrequeststatusforSM";
            //Add parameter
            InputParam.AddStringParam("CCLIENTCODE",clientcode);
            // The segment type is passed as given, and an empty or null value is not replaced
            // here.
            InputParam.AddStringParam("CSEGMENTTYPE", segmenttype);
            // qry is sent as the CCONDITION parameter value exactly as the caller built it. How it
            // narrows the result is up to the procedure.
            InputParam.AddStringParam("CCONDITION", qry);


            //Call function
            dbEngine.CallPXmlSP(InputParam, tmpData);
            // The table is read from the same tmpData slot, keyed by the runtime type name, as in
            // GetAllMonthlyIntroducer.
            DataTable dtable = tmpData.Tables[this.GetType().Name];

            // Most columns are optional and default to 0 or "" when absent. DREQUESTDATE and
            // DEXPORTEDDATE are read without a Contains check, though. If the result lacks either
            // column, the DataRow indexer throws an ArgumentException for the first row instead of
            // using a default. Batch, instruction and transaction numbers are read as Int64, and
            // the quantity fields as doubles. c.Table is the same table as dtable.
            return dtable.AsEnumerable().Select(c => new physicalflag()
            {
                NBATCHNUMBER = c.Table.Columns.Contains("NBATCHNUMBER") ? bllBase.Int64(c["NBATCHNUMBER"]) : 0,
                DREQUESTDATE = bllBase.DateTime(c["DREQUESTDATE"]),
                CPRFNUMBER = c.Table.Columns.Contains("CPRFNUMBER") ? bllBase.String(c["CPRFNUMBER"], true) : "",
                CCLIENTCODE = c.Table.Columns.Contains("CCLIENTCODE") ? bllBase.String(c["CCLIENTCODE"], true) : "",
                CCLIENTNAME = c.Table.Columns.Contains("CCLIENTNAME") ? bllBase.String(c["CCLIENTNAME"], true) : "",
                CSEGMENTTYPE = c.Table.Columns.Contains("CSEGMENTTYPE") ? bllBase.String(c["CSEGMENTTYPE"], true) : "",
                CPLEDGORDPID = c.Table.Columns.Contains("CPLEDGORDPID") ? bllBase.String(c["CPLEDGORDPID"], true) : "",
                CPLEDGORDPCODE = c.Table.Columns.Contains("CPLEDGORDPCODE") ? bllBase.String(c["CPLEDGORDPCODE"], true) : "",
                CISINCODE = c.Table.Columns.Contains("CISINCODE") ? bllBase.String(c["CISINCODE"], true) : "",
                CSCRIPCODE = c.Table.Columns.Contains("CSCRIPCODE") ? bllBase.String(c["CSCRIPCODE"], true) : "",
                CSCRIPNAME = c.Table.Columns.Contains("CSCRIPNAME") ? bllBase.String(c["CSCRIPNAME"], true) : "",
                NREQUESTEDQTY = c.Table.Columns.Contains("NREQUESTEDQTY") ? bllBase.Double(c["NREQUESTEDQTY"]) : 0,
                NACCEPTEDQTY = c.Table.Columns.Contains("NACCEPTEDQTY") ? bllBase.Double(c["NACCEPTEDQTY"]) : 0,
                NINSTRUCTIONNO = c.Table.Columns.Contains("NINSTRUCTIONNO") ? bllBase.Int64(c["NINSTRUCTIONNO"]) : 0,
                NMAINDPTRANSACTIONNO = c.Table.Columns.Contains("NMAINDPTRANSACTIONNO") ? bllBase.Int64(c["NMAINDPTRANSACTIONNO"]) : 0,
                CEXPORTEDUSERNAME = c.Table.Columns.Contains("CEXPORTEDUSERNAME") ? bllBase.String(c["CEXPORTEDUSERNAME"], true) : "",
                DEXPORTEDDATE = bllBase.DateTime(c["DEXPORTEDDATE"]),
                nReturnedqty = c.Table.Columns.Contains("nReturnedqty") ? bllBase.Double(c["nReturnedqty"]) : 0,
            }).ToList();
        }
        #endregion SM
    }
}
