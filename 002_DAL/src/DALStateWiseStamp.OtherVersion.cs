/*
 * Reads and saves per-state stamp-duty settings for one exchange, per-state cash-code invoice
 * rows, and JV invoice numbers for a state and date range. The constructor creates one
 * common-library object, an Enterprise Library Database and the connection setup, all tied to the
 * current user; every method below reads the user's firm number, financial year or credentials.
 * Reads go through dalLDClassLibrary.LD_DataTable or stampcharge.StateStampduty, and writes go
 * through OracleCommand or Database commands. SetStateWiseStamp stores each state's charges with a
 * stored procedure and then merges the state codes and names into ld_statecomdet, all in one
 * transaction; getStatelookup reads those 'ST' rows back. Most methods first record the request
 * with OptionHistory under form id 1482 or 2663.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using DAL;
using Model;
using Microsoft.Practices.EnterpriseLibrary.Data;
using Oracle.ManagedDataAccess.Client;
namespace DAL
{
  public class DALStateWiseStamp
  {
    /// <summary>
    /// Backing field for the currUserObj property; the user set here supplies the firm number,
    /// financial year and login details used by every query in the class.
    /// </summary>
    private modUser _currUser;
    /// <summary>
    /// Common-library object shared by all calls on this instance; StateStampduty is given it, and
    /// its gcErrormessage is read after that call and after the insert in InsertUpdateComDet to
    /// detect a failure.
    /// </summary>
    private Ldcommon.ldclasslibrary _ldcommonClass = null;
    /// <summary>
    /// Database built from the user in the constructor; InsertUpdateComDet runs its delete and
    /// insert through it.
    /// </summary>
    private Database _dataBase = null;
    /// <summary>
    /// Holds the last command built in InsertUpdateComDet; the finally blocks of both JV invoice
    /// methods dispose it when it is non-null.
    /// </summary>
    private DbCommand cmdObj = null;
    // constructor
    public DALStateWiseStamp(modUser currUser)
    {
      // The user is stored first because GetDatabase and Initconnection below both read it back
      // through the property.
      currUserObj = currUser;
      _ldcommonClass = new Ldcommon.ldclasslibrary();
      _dataBase = DBHelper.GetDatabase(currUserObj);

      // Connection setup gets the shared common-library object and an empty third argument; its
      // return value is not kept.
      DBConnection.Initconnection(currUserObj, _ldcommonClass, "");
    }
    private modUser currUserObj
    {
      get { return _currUser; }
      set { _currUser = value; }
    }

    /// <summary>
    /// Turns any value into text and doubles each single quote so it can sit inside a quoted SQL
    /// literal, e.g. O'Neil becomes O''Neil; Convert.ToString turns null into an empty string, so a
    /// null value yields ''.
    /// </summary>
    private static string SqlText(object value)
    {
      return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// Logs the request, then asks stampcharge.StateStampduty for the exchange's state stamp table
    /// using the shared common-library object. Failure is read from that object's gcErrormessage
    /// afterwards: when ErrorHelper.HasError reports an error the message is thrown, otherwise the
    /// table is returned.
    /// </summary>
    public DataTable getStateWiseStamp(string tcExchCode)
    {
      int tnFormId = 1482;
      // Text for the history log only; it is not executed.
      string lcQuery = "Get State Wise StampDetails where exchcode='" + tcExchCode + "' ";
      new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Cashsearchcode", lcQuery, tnFormId, "Get", "", "", 0, true);

      string lcerrormessage = string.Empty;
      DataTable objStateStampDt = new DataTable();
      Stampcharges.stampcharge objGetstamp = new Stampcharges.stampcharge();

      objStateStampDt = objGetstamp.StateStampduty(tcExchCode, _ldcommonClass);
      lcerrormessage = _ldcommonClass.gcErrormessage;
      if (ErrorHelper.HasError(lcerrormessage))
      {
        throw new Exception(lcerrormessage);

      }
      else
        return objStateStampDt;
    }
    /// <summary>
    /// Saves the stamp settings for every entry in lstState and then the state code-to-name pairs,
    /// on a new OracleConnection opened from GetMyconn rather than the Database field. One
    /// transaction covers every stored-procedure call and the MERGE, so they are committed together
    /// and the method returns "OK" only after the commit.
    /// </summary>
    public string SetStateWiseStamp(List<StateWiseStampSC> lstState, string tcExchCode)
    {
      int tnFormId = 1482;
      string lcQuery = "Setstate Wise StampDetails where exchcode='" + tcExchCode + "',lstState:";
      new DAL.dalLDClassLibrary(currUserObj).OptionHistory("Cashsearchcode", lcQuery, tnFormId, "Get", "", "", 0, true);

      string lcerrormessage = string.Empty;
      string myconn = string.Empty;
      myconn = DBHelper.GetMyconn(currUserObj);
      OracleConnection ocon = new OracleConnection(myconn);
      ocon.Open();
      OracleTransaction sqlTran = null;
      sqlTran = ocon.BeginTransaction();
      OracleCommand cmdz = ocon.CreateCommand();
      try
      {
        cmdz.CommandText = "LD_STATEWISESTAMPDUTY";
        cmdz.CommandType = CommandType.StoredProcedure;
        cmdz.Transaction = sqlTran;
        List<string> lstStateCode = new List<string>();
        List<string> lstStateName = new List<string>();
        // The parameter objects are built once and re-added on each pass. BindByName is still
        // false here (it is set true only for the MERGE), so ODP.NET binds them by position: the
        // Add order in the loop must follow the procedure's parameter list, and the names given
        // here play no part in matching.
        OracleParameter paraFirmno = new OracleParameter("tcFirmno", OracleDbType.Char, 10);
        OracleParameter paraexchCode = new OracleParameter("tcexchcode", OracleDbType.Char);
        OracleParameter paracState = new OracleParameter("tcState", OracleDbType.Char);
        OracleParameter paracStampon = new OracleParameter("tccStampon", OracleDbType.Char);
        OracleParameter paranjobStampcharges = new OracleParameter("tnnJobstampcharges", OracleDbType.Double);
        OracleParameter paranDeliveryStampcharges = new OracleParameter("tnnDeliverystampcharges", OracleDbType.Double);
        OracleParameter paranjobstampOcharges = new OracleParameter("tnnJobstampOcharges", OracleDbType.Double);
        OracleParameter paraNDeliverystampOcharges = new OracleParameter("tnnDeliverystampOcharges", OracleDbType.Double);
        OracleParameter paraNminimumamount = new OracleParameter("tnnMinimumamount", OracleDbType.Double);
        OracleParameter paraNMaximumamount = new OracleParameter("tnnMaximumamount", OracleDbType.Double);
        OracleParameter paraNagrijobStampCharges = new OracleParameter("tnnAgriJobstampcharges", OracleDbType.Double);
        OracleParameter paraFyear = new OracleParameter("tcFyear", OracleDbType.Char);
        OracleParameter paraNbondjobStampCharges = new OracleParameter("tnnBondJobstampcharges", OracleDbType.Double);
        OracleParameter paraNbonddeliveryStampCharges = new OracleParameter("tnnBondDeliverystampcharges", OracleDbType.Double);
        OracleParameter paraNbondjobStampOCharges = new OracleParameter("tnnBondJobstampocharges", OracleDbType.Double);
        OracleParameter paraNbonddeliveryStampOCharges = new OracleParameter("tnnBondDeliverystampocharges", OracleDbType.Double);
        OracleParameter paraNdayminimumAmount = new OracleParameter("tnnDAYMINIMUMAMOUNT", OracleDbType.Double);
        OracleParameter paraNdaymaximumAmount = new OracleParameter("tnnDAYMAXIMUMAMOUNT", OracleDbType.Double);
        OracleParameter paracingst_applicable = new OracleParameter("tncingstapplicable", OracleDbType.Int32);
        OracleParameter paraNjobminimumAmount = new OracleParameter("tnnDAYMAXIMUMAMOUNT", OracleDbType.Double);
        OracleParameter paraNjobmaximumAmount = new OracleParameter("tnnDAYMAXIMUMAMOUNT", OracleDbType.Double);
        OracleParameter paraNdelminimumAmount = new OracleParameter("tnnDAYMAXIMUMAMOUNT", OracleDbType.Double);
        OracleParameter paraNdelmaximumAmount = new OracleParameter("tnnDAYMAXIMUMAMOUNT", OracleDbType.Double);
        OracleParameter paraNoptioncharges = new OracleParameter("tnnOPTIONCHARGES", OracleDbType.Double);
        OracleParameter paraNexasscharges = new OracleParameter("tnnEXASSCHARGES", OracleDbType.Double);
        OracleParameter paraNofferforsale = new OracleParameter("tncOfferforsale", OracleDbType.Double);
        OracleParameter paraNTakeover = new OracleParameter("tncTakeover", OracleDbType.Double);


        // One procedure call per list entry, in list order; an empty list makes no calls.
        for (int i = 0; i < lstState.Count; i++)
        {
          // The same parameter objects are added again on every pass, so the collection is cleared
          // first to leave each call with exactly one copy of each.
          cmdz.Parameters.Clear();

          cmdz.Parameters.Add(paraFirmno).Value = currUserObj.FirmNumber;
          cmdz.Parameters.Add(paraexchCode).Value = tcExchCode;
          var tmpstate = lstState[i].Cstate;
          // A non-blank state code is passed unchanged; an empty or all-space code is padded to 25
          // characters, e.g. "" becomes 25 spaces. A null Cstate throws on Trim, and the catch
          // below handles it.
          cmdz.Parameters.Add(paracState).Value = (!string.IsNullOrWhiteSpace(tmpstate.Trim()) ? lstState[i].Cstate : lstState[i].Cstate.ToString().PadRight(25));
          cmdz.Parameters.Add(paracStampon).Value = lstState[i].cStampon;
          cmdz.Parameters.Add(paranjobStampcharges).Value = lstState[i].nJobstampcharges;
          cmdz.Parameters.Add(paranDeliveryStampcharges).Value = lstState[i].nDeliverystampcharges;
          cmdz.Parameters.Add(paranjobstampOcharges).Value = lstState[i].nJobstampocharges;
          cmdz.Parameters.Add(paraNDeliverystampOcharges).Value = lstState[i].nDeliverystampocharges;
          cmdz.Parameters.Add(paraNminimumamount).Value = lstState[i].nMinimumamount;
          cmdz.Parameters.Add(paraNMaximumamount).Value = lstState[i].nMaximumamount;
          cmdz.Parameters.Add(paraNagrijobStampCharges).Value = lstState[i].nAgriJobstampcharges;
          cmdz.Parameters.Add(paraFyear).Value = currUserObj.FinancialYear;
          cmdz.Parameters.Add(paraNbondjobStampCharges).Value = lstState[i].nBondJobstampcharges;
          cmdz.Parameters.Add(paraNbonddeliveryStampCharges).Value = lstState[i].nBondDeliverystampcharges;
          cmdz.Parameters.Add(paraNbondjobStampOCharges).Value = lstState[i].nBondJobstampocharges;
          cmdz.Parameters.Add(paraNbonddeliveryStampOCharges).Value = lstState[i].nBondDeliverystampocharges;
          cmdz.Parameters.Add(paraNdayminimumAmount).Value = lstState[i].NDAYMINIMUMAMOUNT;
          cmdz.Parameters.Add(paraNdaymaximumAmount).Value = lstState[i].NDAYMAXIMUMAMOUNT;
          cmdz.Parameters.Add(paracingst_applicable).Value = lstState[i].ingstapplicable;
          cmdz.Parameters.Add(paraNjobminimumAmount).Value = lstState[i].NJOBMINIMUMAMOUNT;
          cmdz.Parameters.Add(paraNjobmaximumAmount).Value = lstState[i].NJOBMAXIMUMAMOUNT;
          cmdz.Parameters.Add(paraNdelminimumAmount).Value = lstState[i].NDELMINIMUMAMOUNT;
          cmdz.Parameters.Add(paraNdelmaximumAmount).Value = lstState[i].NDELMAXIMUMAMOUNT;
          cmdz.Parameters.Add(paraNoptioncharges).Value = lstState[i].NOPTIONCHARGES;
          cmdz.Parameters.Add(paraNexasscharges).Value = lstState[i].NEXASSCHARGES;
          cmdz.Parameters.Add(paraNofferforsale).Value = lstState[i].NOFFERFORSALE;
          cmdz.Parameters.Add(paraNTakeover).Value = lstState[i].NTAKEOVER;

          int rowAffected = cmdz.ExecuteNonQuery();
        }

        // Both MERGE parameters are Char inputs of size 20, matched to :st and :st_Det by name.
        OracleParameter statelookup = new OracleParameter("st", OracleDbType.Char, 20, ParameterDirection.Input);
        OracleParameter statedescription = new OracleParameter("st_Det", OracleDbType.Char, 20, ParameterDirection.Input);
        // Codes and names are gathered in list order so that element i of each array forms one
        // pair, e.g. entry 2 supplies the third code and the third name.
        for (int i = 0; i < lstState.Count; i++)
        {
          lstStateCode.Add(lstState[i].Cstate.Trim());
          lstStateName.Add(lstState[i].cStateName.Trim());
        }
        string sqlquery = string.Empty;
        // For each code, an existing row with that cState and type 'ST' gets the new description
        // and today's entry date; when none exists, a new 'ST' row is inserted with that code and
        // description.
        sqlquery += "merge into ld_statecomdet using dual on(cState= :st And cTypecode ='ST') ";
        sqlquery += "When matched then update SET cDesc= :st_Det, dentry_dt=sysdate ";
        sqlquery += "When not matched then insert (cState,cTypecode,cDesc,dentry_dt) values (:st,'ST',:st_Det,sysdate)";

        cmdz.CommandText = sqlquery;
        cmdz.CommandType = CommandType.Text;
        // By-name binding lets :st, which appears twice in the text, take one parameter, and makes
        // the Add order below (description first) irrelevant.
        cmdz.BindByName = true;

        // Array binding runs the MERGE once per array element in a single ExecuteNonQuery; the
        // count must match the length of both arrays, e.g. three states give three merges.
        cmdz.ArrayBindCount = lstStateCode.Count;
        statedescription.Value = lstStateName.ToArray();
        statelookup.Value = lstStateCode.ToArray();

        // Removes the last stored-procedure parameters before the two array parameters are
        // attached.
        cmdz.Parameters.Clear();
        cmdz.Parameters.Add(statedescription);
        cmdz.Parameters.Add(statelookup);

        int rowcommcode = cmdz.ExecuteNonQuery();
      }
      catch (Exception ex)
      {
        // Any failure rolls back every procedure call and the MERGE together, closes the
        // connection and rethrows the message that ErrorHelper extracts, only when HasError
        // reports one.
        cmdz.Dispose();
        if ((sqlTran != null))
          sqlTran.Rollback();
        ocon.Close();
        ocon.Dispose();

        ocon = null;

        lcerrormessage = string.Empty;
        if (ErrorHelper.HasError(ex.Message, out lcerrormessage))
          throw new Exception(lcerrormessage);
      }
      // Reached only after both phases complete, so the stamp charges and the state names are
      // committed as one unit.
      sqlTran.Commit();
      ocon.Close();
      ocon.Dispose();
      ocon = null;
      return "OK";
    }
    /// <summary>
    /// Lists the 'ST' rows of ld_statecomdet, the rows SetStateWiseStamp merges, with a combined
    /// display column: code 27 with description X gives "27 -- X". Returns null instead of an empty
    /// table when nothing matches, so callers must check for null.
    /// </summary>
    public DataTable getStatelookup()
    {
      string lcQuery = string.Empty;
      DataTable dtstatelookup = new DataTable();
      //statelookup
      lcQuery = "select cstate,cdesc, cstate||' -- '||cdesc as stateDesc ";
      lcQuery += " from ld_statecomdet where ctypecode='ST'";
      lcQuery += " group by rollup((cstate,cdesc,cstate||' -- '||cdesc))";
      lcQuery += " having grouping_id(count(*))=0";
      dtstatelookup = new DAL.dalLDClassLibrary(currUserObj).LD_DataTable(lcQuery, true);
      if (dtstatelookup.Rows.Count > 0)
        return dtstatelookup;
      else
        return null;
    }
    /// <summary>
    /// Logs the request, then reads the LD_COMINVOICES rows for one exchange, state and cash code.
    /// Left joins add the state description, exchange name and cash-code name, so an invoice row is
    /// still returned when those lookups have no match. Returns null when no rows are found.
    /// </summary>
    public DataTable getcommodityDet(string tcExch, string tcState, string tcSearchCode)
    {
      string lcSql = "getLDStateCom '" + tcExch + "','" + tcState + "','" + tcSearchCode + "' ";
      int tnFormId = 1482;
      new DAL.dalLDClassLibrary(currUserObj).OptionHistory("SetStateWiseStamp", lcSql, tnFormId, "Get", "", "", 0, true);

      string lcQuery = string.Empty;
      DataTable dtgetcomOrCashdet = new DataTable();
      //statelookup
      lcQuery = "select a.cExchcode as cexchcode,nvl(c.cdesc,' ') as cExchName, ";
      lcQuery += " a.cstate,b.cdesc As cState_Name, ";
      lcQuery += "trim(a.cCashcode) as cCashseachcode,trim(d.cDesc) as cCashseachcode_name,''orderby,  ";
      // The JV number is the first four characters of the financial year followed by the JV number
      // zero-padded to five digits, e.g. year prefix 1234 and njvno 56 give 123400056; a financial
      // year shorter than four characters throws here.
      lcQuery += "a.cJvInvoiceno, '" + currUserObj.FinancialYear.Substring(0, 4) + "' || lpad(trim(a.njvno),5,'0')as njvno, a.ddvchdt,trunc(a.ddvchdt) as ddvchdtonly,a.cvchtype,a.cinvoiceno, ";
      // NVL turns missing amounts and percentages into 0, so these columns never come back null.
      lcQuery += "a.cSalette_no,trunc(a.dentry_dt) as saleteDate, mTax_On, NVL(a.nTaxPer,0)as nTaxPer, ";
      lcQuery += "NVL(a.nC_Persec_amt,0)as nperSec, NVL(a.nC_Persec_per,0)as nperSec_per,NVL(a.nC_persec_tot,0)as npertotper, ";
      lcQuery += "NVL(a.nC_ChildSec_amt,0)as npert0SubRub, NVL(a.nC_childsec_per,0)as npert0SubRubper, NVL(a.nC_childsec_tot,0)as npert0SubRubTot, ";
      lcQuery += "NVL(a.nROYALTYAMT,0)as nroyalitamt,NVL(a.nROYALTYPER,0)as nroyaltiper,NVL(a.nROYALTYTOT,0)as nroyaltiTot, ";
      lcQuery += "NVL(a.nC_stateamt,0)as nState, NVL(a.nS_stateper,0)as nStateper, NVL(a.nS_statetot,0)as nStateTot, ";
      lcQuery += "NVL(a.nAvgRatePer,0)as nAvgPer, NVL(a.nAvgTot,0)as nAvgTot, ";
      lcQuery += "NVL(a.nTotAmt,0)as nTotinvamt,a.cInfoTos ";
      lcQuery += "from LD_COMINVOICES a ";
      lcQuery += "left join ld_statecomdet b on b.cstate=a.cstate and b.cTypecode='ST' ";
      lcQuery += "left JOIN ld_exchangemaster c  ON c.cexchcode=a.cexchcode ";
      lcQuery += "left join cashsearch d on d.ccashsearchcode=a.ccashcode and d.cexchcode=a.cexchcode ";
      // Each filter value is escaped with SqlText; calling ToString on a null argument throws
      // before the query is built.
      lcQuery += "where  a.cexchcode='" + SqlText(tcExch.ToString()) + "'  And a.cstate='" + SqlText(tcState.ToString()) + "' And a.ccashcode='" + SqlText(tcSearchCode.ToString()) + "' ";

      dtgetcomOrCashdet = new DAL.dalLDClassLibrary(currUserObj).LD_DataTable(lcQuery, true);
      if (dtgetcomOrCashdet.Rows.Count > 0)
        return dtgetcomOrCashdet;
      else
        return null;
    }
    /// <summary>
    /// Replaces the LD_COMINVOICES rows for one exchange, state and cash code with a single row
    /// built from the first list element only; later elements are ignored, and an empty list throws
    /// when lstDetails[0] is read. The delete and the insert each run as a separate command through
    /// _dataBase.
    /// </summary>
    public string InsertUpdateComDet(List<StateWiseStampSC> lstDetails)
    {
      System.Data.DataTable dt = new System.Data.DataTable();
      string lcQuery = string.Empty;
      string lcerrormessage = string.Empty;
      // Log text only; it is not executed.
      string lcSql = "InsertUpdateComDet where exchcode='" + lstDetails[0].cExchcode;

      int tnFormId = 1482;
      new DAL.dalLDClassLibrary(currUserObj).OptionHistory("SetStateWiseStamp", lcSql, tnFormId, "Get", "", "", 0, true);
      lcQuery = "Select * from LD_COMINVOICES where cexchcode='" + SqlText(lstDetails[0].cExchcode) + "'";
      lcQuery += " And cstate='" + SqlText(lstDetails[0].Cstate) + "' ";
      lcQuery += " And ccashcode='" + SqlText(lstDetails[0].Ccashsearchcode) + "'";
      dt = new dalLDClassLibrary(currUserObj).LD_DataTable(lcQuery, true);
      // The delete runs only when the select finds at least one matching row, and it removes every
      // row that matches.
      if (dt.Rows.Count > 0)
      {
        lcQuery = "Delete from LD_COMINVOICES where cexchcode='" + SqlText(lstDetails[0].cExchcode) + "'";
        lcQuery += " And cstate='" + SqlText(lstDetails[0].Cstate) + "' ";
        lcQuery += " And ccashcode='" + SqlText(lstDetails[0].Ccashsearchcode) + "'";
        cmdObj = _dataBase.GetSqlStringCommand(lcQuery);
        int rescmdres = _dataBase.ExecuteNonQuery(cmdObj);
      }

      lcQuery = "Insert Into LD_COMINVOICES (cFirmNo, cExchCode, cState, cStampon, nJobstampcharges,";
      lcQuery += "nDeliverystampcharges, nJobstampocharges, nDeliverystampocharges, nMinimumamount,nMaximumamount,";
      lcQuery += "nAgriJobstampcharges, nBondJobstampcharges, nBondJobstampocharges,nBondDeliverystampcharges, nBondDeliverystampocharges, ";
      lcQuery += "nDAYMINIMUMAMOUNT, nDAYMAXIMUMAMOUNT, cCashCode) ";
      lcQuery += " Values('" + currUserObj.FirmNumber + "', '" + SqlText(lstDetails[0].cExchcode) + "', ";
      // Numeric charges are inserted as quoted strings made from each value's default ToString
      // text, while the state code is trimmed before it is escaped.
      lcQuery += "'" + SqlText(lstDetails[0].Cstate.Trim()) + "', '" + SqlText(lstDetails[0].cStampon) + "', '" + lstDetails[0].nJobstampcharges + "', ";
      lcQuery += "'" + lstDetails[0].nDeliverystampcharges + "', '" + lstDetails[0].nJobstampocharges + "', ";
      lcQuery += "'" + lstDetails[0].nDeliverystampocharges + "', '" + lstDetails[0].nMinimumamount + "', ";
      lcQuery += "'" + lstDetails[0].nMaximumamount + "', '" + lstDetails[0].nAgriJobstampcharges + "', ";
      lcQuery += "'" + lstDetails[0].nBondJobstampcharges + "', '" + lstDetails[0].nBondJobstampocharges + "', ";
      lcQuery += "'" + lstDetails[0].nBondDeliverystampcharges + "', '" + lstDetails[0].nBondDeliverystampocharges + "', ";
      lcQuery += "'" + lstDetails[0].NDAYMINIMUMAMOUNT + "', '" + lstDetails[0].NDAYMAXIMUMAMOUNT + "', ";
      lcQuery += "'" + SqlText(lstDetails[0].Ccashsearchcode) + "' )";

      cmdObj = _dataBase.GetSqlStringCommand(lcQuery);

      int rescmdset = _dataBase.ExecuteNonQuery(cmdObj);
      // Success is judged from the shared gcErrormessage after the insert rather than from the
      // affected-row count.
      lcerrormessage = _ldcommonClass.gcErrormessage;
      if (ErrorHelper.HasError(lcerrormessage))
      { throw new Exception(lcerrormessage); }
      lcerrormessage = string.Empty;
      return "OK";
    }

    /// <summary>
    /// Runs RPT_LD_COMMOINVOICE for the user's firm, the state, a date range given as strings and
    /// the financial year. The result comes back through the vcur output cursor and is read as the
    /// first table of the DataSet; the Exec text built first is used only for the history log.
    /// </summary>
    public DataTable getDisplayJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
    {
      try
      {
        string lcSql = "Exec RPT_LD_COMMOINVOICE '" + tcState + "'," + tcFromDate + "," + tcToDate;
        int tnFormId = 2663;
        new DAL.dalLDClassLibrary(currUserObj).OptionHistory("GetJVInvoiceProp", lcSql, tnFormId, "Get", "", "", 0, true);
        DataTable objjvinvoice = new DataTable();
        Database db = DAL.DBConnection.GetDatabase(currUserObj.UserName, currUserObj.Password, currUserObj.DataString, DAL.LDPublic.gcDataSource);
        DbCommand dbCmd = db.GetStoredProcCommand("RPT_LD_COMMOINVOICE");
        db.AddInParameter(dbCmd, "tcFirmno", System.Data.DbType.String, currUserObj.FirmNumber);
        db.AddInParameter(dbCmd, "tcState", System.Data.DbType.String, tcState);
        db.AddInParameter(dbCmd, "tdFromdate", System.Data.DbType.String, tcFromDate);
        db.AddInParameter(dbCmd, "tdTodate", System.Data.DbType.String, tcToDate);
        ((Oracle.ManagedDataAccess.Client.OracleCommand)dbCmd).Parameters.Add("vcur", OracleDbType.RefCursor, ParameterDirection.Output);
        db.AddInParameter(dbCmd, "tcFyear", System.Data.DbType.String, currUserObj.FinancialYear);
        DataSet ds = db.ExecuteDataSet(dbCmd);
        // When ExecuteDataSet returns null, the empty table created above is returned.
        if (ds != null)
          objjvinvoice = ds.Tables[0];

        return objjvinvoice;
      }
      catch (Exception ex)
      {
        // Rethrows as a plain Exception with only the message text, so callers lose the original
        // exception type.
        throw new Exception(ex.Message);
      }
      finally
      {
        if (cmdObj != null)
        {
          this.cmdObj.Dispose();
        }
      }
    }
    /// <summary>
    /// Runs RPT_LD_COMMOINVOICE_ss with the same firm, state, dates and financial year as the
    /// display method but with no cursor and no history entry, and returns "OK" once the call
    /// completes.
    /// </summary>
    public string getGenerateJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
    {
      string ret = null;
      try
      {
        Database db = DAL.DBConnection.GetDatabase(currUserObj.UserName, currUserObj.Password, currUserObj.DataString, DAL.LDPublic.gcDataSource);
        DbCommand dbCmd = db.GetStoredProcCommand("RPT_LD_COMMOINVOICE_ss");
        db.AddInParameter(dbCmd, "tcFirmno", System.Data.DbType.String, currUserObj.FirmNumber);
        db.AddInParameter(dbCmd, "tcState", System.Data.DbType.String, tcState);
        db.AddInParameter(dbCmd, "tdFromdate", System.Data.DbType.String, tcFromDate);
        db.AddInParameter(dbCmd, "tdTodate", System.Data.DbType.String, tcToDate);
        db.AddInParameter(dbCmd, "tcFyear", System.Data.DbType.String, currUserObj.FinancialYear);
        int excomres = db.ExecuteNonQuery(dbCmd);
        ret = "OK";
        return ret;
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
      finally
      {
        if (cmdObj != null)
        {
          this.cmdObj.Dispose();
        }
      }
    }
  }
}
