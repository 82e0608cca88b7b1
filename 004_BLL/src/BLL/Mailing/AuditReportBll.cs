/*
 * Turns audit data from DAL.Report.AuditReportDal into typed lists and serializes each list to a
 * byte array for the caller. AuditReportBll keeps the user object it was built with and passes it
 * to a new AuditReportDal in every public method. Three methods call the same getAuditReport with
 * a date range, an operator string and a different selector (1, 2 or 3). Each maps every row,
 * column by column, into Auditdomicilecountry, Auditruletodeliver or AuditUsUkjobdetails objects.
 * gtOperator instead reads a single column from getOperator. Every method catches any exception
 * and returns null, so no exception reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
namespace BLL.Mailing
{
  /// <summary>
  /// Business-layer wrapper that shapes the audit report tables for transport; it holds no data
  /// between calls apart from the user object.
  /// </summary>
  public  class AuditReportBll : BllDisposable
    {
        
        /// <summary>
        /// The user object is stored as given, with no null check; it is read only when a report
        /// method builds its AuditReportDal.
        /// </summary>
        public AuditReportBll(Model.modUser vCurrUserObj)
        {
            this.CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Private; it is handed unchanged to the AuditReportDal constructor in each method, so
        /// every query runs under the user this instance was created for.
        /// </summary>
        Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Fetches the selector-2 audit table and maps each row into an Auditruletodeliver holding
        /// old and new values of the same setting side by side. Text columns go through
        /// bllBase.String with true as the second argument. Flag columns are read as text, parsed
        /// as an int and turned into a bool.
        /// </summary>
        public byte[] getAuditReportRulesToDeliver(System.DateTime stDate , System.DateTime EndDate,string Operator)
           
        {
            byte[] bReturn = null;
            DataTable dt = new DataTable();


            // DAL construction, the query, the row mapping and serialization all sit inside the
            // try, so a database error and a bad cell end the same way.
            try
            {
                

                DAL.Report.AuditReportDal Bobj = new DAL.Report.AuditReportDal(this.CurrUserObj);
                // stDate, EndDate and Operator are forwarded unchanged; this method applies no
                // filter of its own to the rows that come back.
                dt = Bobj.getAuditReport(stDate,EndDate,2, Operator);

                List<Auditruletodeliver> rules = new List<Auditruletodeliver>();

                // Builds one object per row, in table order; an empty table yields an empty list,
                // which still goes to Serialize. For a flag cell, "1" parses to 1 and
                // Convert.ToBoolean gives true, "0" gives false, and any other integer, such as 2
                // or -1, also gives true. A DBNull cell turns into an empty string, so int.Parse
                // throws and the whole report ends in the catch. A column key that is absent from
                // the table makes the DataRow indexer throw in the same way.
                rules = dt.Rows.Cast<DataRow>().Select(r => new Auditruletodeliver()
                {

                    machineip = bllBase.String(r[Reports.StringTable.Get(1226500)], true),
                    moddate = bllBase.String(r[Reports.StringTable.Get(1455054)], true),
                    newaddress = bllBase.String(r[Reports.StringTable.Get(1455071)], true),
                    oldaddress = bllBase.String(r[Reports.StringTable.Get(1455094)], true),
                    newfamilydomicilecountry = bllBase.String(r[Reports.StringTable.Get(1455117)], true),
                    oldfamilydomicilecountry = bllBase.String(r[Reports.StringTable.Get(1455168)], true),
                    newfiixlstoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455219)].ToString())),
                    oldfiixlstoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455256)].ToString())),
                    newfiixlstofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455293)].ToString())),
                    oldfiixlstofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455330)].ToString())),
                    newfiixlstoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455367)].ToString())),
                    oldfiixlstoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455398)].ToString())),
                    newpetratoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455429)].ToString())),
                    oldpetratoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455464)].ToString())),
                    newpetratofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455499)].ToString())),
                    oldpetratofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455534)].ToString())),
                    newpetratoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455569)].ToString())),
                    oldpetratoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455598)].ToString())),
                    newsubgroupdomicilecountry = bllBase.String(r[Reports.StringTable.Get(1455627)], true),
                    oldsubgroupdomicilecountry = bllBase.String(r[Reports.StringTable.Get(1455682)], true),
                    newusukreporttoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455737)].ToString())),
                    oldusukreporttoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455782)].ToString())),
                    newusukreporttofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455827)].ToString())),
                    oldusukreporttofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455872)].ToString())),
                    newusukreporttoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455917)].ToString())),
                    oldusukreporttoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455956)].ToString())),
                    newvertconttoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1455995)].ToString())),
                    oldvertconttoclient = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456036)].ToString())),
                    newvertconttofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456077)].ToString())),
                    oldvertconttofamily = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456118)].ToString())),
                    newvertconttoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456159)].ToString())),
                    oldvertconttoscb = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456194)].ToString())),
                    username = bllBase.String(r[Reports.StringTable.Get(1456229)], true)
                }).ToList();

                // The typed list is serialized, not the DataTable, so whoever reads the bytes must
                // expect a list of Auditruletodeliver.
                bReturn = Serialization.Server.Serialize(rules);

                return bReturn;
                
            }
            catch (Exception ex)
            {

                // The exception is discarded; returning null is the only sign that fetching,
                // mapping or serializing failed.
                return null;
            }

        }
        /// <summary>
        /// Fetches the selector-3 table and maps each row into AuditUsUkjobdetails, pairing old and
        /// new values of job schedule, file path, mail and statement settings.
        /// </summary>
        public byte[] getAuditReportUsUkJobSetting( DateTime stDate, DateTime EndDate, string Operator)
        {
            DataTable dt = new DataTable();
            byte[] bReturn = null;
            try
            {
                DAL.Report.AuditReportDal Bobj = new DAL.Report.AuditReportDal(this.CurrUserObj);
                // Same DAL call as the other report methods but with selector 3, so the table is
                // expected to carry the job-setting columns read below.
                dt = new DAL.Report.AuditReportDal(this.CurrUserObj).getAuditReport(stDate, EndDate, 3, Operator);

                List<AuditUsUkjobdetails> rules = new List<AuditUsUkjobdetails>();
                // Start and end times are converted with bllBase.DateTime and then formatted to
                // text with one shared format key, so old and new times come out in the same
                // layout. Job start dates and statement issue dates stay DateTime values. The two
                // single-email flags follow the same int-to-bool rule as the delivery rules, so an
                // empty or non-numeric cell sends the call to the catch.
                rules = dt.Rows.Cast<DataRow>().Select(r => new AuditUsUkjobdetails()
                {

                    financialyear = bllBase.String(r[Reports.StringTable.Get(1065355)], true),
                    jobname = bllBase.String(r[Reports.StringTable.Get(899193)], true),
                    jobtype = bllBase.String(r[Reports.StringTable.Get(899176)], true),
                    machineip = bllBase.String(r[Reports.StringTable.Get(1226500)], true),
                    moddate = bllBase.String(r[Reports.StringTable.Get(1455054)], true),
                    oldfilepath = bllBase.String(r[Reports.StringTable.Get(1456248)], true),
                    newfilepath = bllBase.String(r[Reports.StringTable.Get(1456273)], true),
                    oldfrequency = bllBase.String(r[Reports.StringTable.Get(1456298)], true),
                    newfrequency = bllBase.String(r[Reports.StringTable.Get(1456325)], true),
                    oldinterval = bllBase.String(r[Reports.StringTable.Get(1456352)], true),
                    newinterval = bllBase.String(r[Reports.StringTable.Get(1456377)], true),
                    oldjobendtime = bllBase.DateTime(r[Reports.StringTable.Get(1456402)]).ToString(Reports.StringTable.Get(1456431)),
                    newjobendtime = bllBase.DateTime(r[Reports.StringTable.Get(1456448)]).ToString(Reports.StringTable.Get(1456431)),
                    oldjobstartdate = bllBase.DateTime(r[Reports.StringTable.Get(1456477)]),
                    newjobstartdate = bllBase.DateTime(r[Reports.StringTable.Get(1456510)]),
                    oldjobstarttime = bllBase.DateTime(r[Reports.StringTable.Get(1456543)]).ToString(Reports.StringTable.Get(1456431)),
                    newjobstarttime = bllBase.DateTime(r[Reports.StringTable.Get(1456576)]).ToString(Reports.StringTable.Get(1456431)),
                    oldmailbody = bllBase.String(r[Reports.StringTable.Get(1456609)], true),
                    newmailbody = bllBase.String(r[Reports.StringTable.Get(1456634)], true),
                    oldmailsubject = bllBase.String(r[Reports.StringTable.Get(1456659)], true),
                    newmailsubject = bllBase.String(r[Reports.StringTable.Get(1456690)], true),
                    oldsenderemail = bllBase.String(r[Reports.StringTable.Get(1456721)], true),
                    newsenderemail = bllBase.String(r[Reports.StringTable.Get(1456752)], true),
                    oldsingleemail = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456783)].ToString())),
                    newsingleemail = Convert.ToBoolean(int.Parse(r[Reports.StringTable.Get(1456814)].ToString())),
                    oldstatementfrequency = bllBase.String(r[Reports.StringTable.Get(1456845)], true),
                    newstatementfrequency = bllBase.String(r[Reports.StringTable.Get(1456890)], true),
                    oldstatementissuedate = bllBase.DateTime(r[Reports.StringTable.Get(1456935)]),
                    newstatementissuedate = bllBase.DateTime(r[Reports.StringTable.Get(1456980)]),
                    username = bllBase.String(r[Reports.StringTable.Get(1456229)], true)
                }).ToList();
                // Serializes the list of AuditUsUkjobdetails; the caller deserializes this type
                // and not a table.
                bReturn = Serialization.Server.Serialize(rules);
                return bReturn;
            }
            catch (Exception ex)
            {

                // Returns null on any failure, with the same contract as the other report methods.
                return null;
            }

        }

        /// <summary>
        /// Fetches the selector-1 table and maps each row into Auditdomicilecountry with old and
        /// new address, contract, phone, fax, email, mail and pincode values. Every column here
        /// goes through bllBase.String, so unlike the other two report methods no int parsing can
        /// throw.
        /// </summary>
        public byte[] getAuditReportDomicileCountryLookUp(DateTime stDate, DateTime EndDate, string Operator)
        {
            DataTable dt = new DataTable();
            byte[] bReturn = null;
            try
            {
                DAL.Report.AuditReportDal dal = new DAL.Report.AuditReportDal(this.CurrUserObj);
                // Same DAL entry point as the other two reports; only the selector differs, and
                // with it the shape of the table.
                dt = dal.getAuditReport(stDate, EndDate, 1, Operator);

                List<Auditdomicilecountry> list = new List<Auditdomicilecountry>();
                // The machineip, moddate and username keys are the same in all three report
                // methods. The mailbody and mailsubject keys match those in
                // getAuditReportUsUkJobSetting, so those columns share names across the two
                // tables.
                list = dt.Rows.Cast<DataRow>().Select(r => new Auditdomicilecountry()
                {
                    country = bllBase.String(r[Reports.StringTable.Get(192656)], true),
                    machineip = bllBase.String(r[Reports.StringTable.Get(1226500)], true),
                    moddate = bllBase.String(r[Reports.StringTable.Get(1455054)], true),
                    oldaddress1 = bllBase.String(r[Reports.StringTable.Get(1457025)], true),
                    newaddress1 = bllBase.String(r[Reports.StringTable.Get(1457050)], true),
                    oldaddress2 = bllBase.String(r[Reports.StringTable.Get(1457075)], true),
                    newaddress2 = bllBase.String(r[Reports.StringTable.Get(1457100)], true),
                    oldaddress3 = bllBase.String(r[Reports.StringTable.Get(1457125)], true),
                    newaddress3 = bllBase.String(r[Reports.StringTable.Get(1457150)], true),
                    oldcity = bllBase.String(r[Reports.StringTable.Get(1457175)], true),
                    newcity = bllBase.String(r[Reports.StringTable.Get(1457192)], true),
                    oldcontractadd1 = bllBase.String(r[Reports.StringTable.Get(1457209)], true),
                    newcontractadd1 = bllBase.String(r[Reports.StringTable.Get(1457242)], true),
                    oldcontractadd2 = bllBase.String(r[Reports.StringTable.Get(1457275)], true),
                    newcontractadd2 = bllBase.String(r[Reports.StringTable.Get(1457308)], true),
                    oldcontractadd3 = bllBase.String(r[Reports.StringTable.Get(1457341)], true),
                    newcontractadd3 = bllBase.String(r[Reports.StringTable.Get(1457374)], true),
                    oldcontractcity = bllBase.String(r[Reports.StringTable.Get(1457407)], true),
                    newcontractcity = bllBase.String(r[Reports.StringTable.Get(1457440)], true),
                    oldcontractcountry = bllBase.String(r[Reports.StringTable.Get(1457473)], true),
                    newcontractcountry = bllBase.String(r[Reports.StringTable.Get(1457512)], true),
                    oldcontractfax1 = bllBase.String(r[Reports.StringTable.Get(1457551)], true),
                    newcontractfax1 = bllBase.String(r[Reports.StringTable.Get(1457584)], true),
                    oldcontractfax2 = bllBase.String(r[Reports.StringTable.Get(1457617)], true),
                    newcontractfax2 = bllBase.String(r[Reports.StringTable.Get(1457650)], true),
                    oldcontracttele1 = bllBase.String(r[Reports.StringTable.Get(1457683)], true),
                    newcontracttele1 = bllBase.String(r[Reports.StringTable.Get(1457718)], true),
                    oldcontracttele2 = bllBase.String(r[Reports.StringTable.Get(1457753)], true),
                    newcontracttele2 = bllBase.String(r[Reports.StringTable.Get(1457788)], true),
                    oldcountryemail1 = bllBase.String(r[Reports.StringTable.Get(1457823)], true),
                    newcountryemail1 = bllBase.String(r[Reports.StringTable.Get(1457858)], true),
                    oldcountryemail2 = bllBase.String(r[Reports.StringTable.Get(1457893)], true),
                    newcountryemail2 = bllBase.String(r[Reports.StringTable.Get(1457928)], true),
                    oldcountrypincode = bllBase.String(r[Reports.StringTable.Get(1457963)], true),
                    newcountrypincode = bllBase.String(r[Reports.StringTable.Get(1458000)], true),
                    oldemailid = bllBase.String(r[Reports.StringTable.Get(1458037)], true),
                    newemailid = bllBase.String(r[Reports.StringTable.Get(1458060)], true),
                    oldfax = bllBase.String(r[Reports.StringTable.Get(1458083)], true),
                    newfax = bllBase.String(r[Reports.StringTable.Get(1458098)], true),
                    oldfsaaddress = bllBase.String(r[Reports.StringTable.Get(1458113)], true),
                    newfsaaddress = bllBase.String(r[Reports.StringTable.Get(1458142)], true),
                    oldmailbody = bllBase.String(r[Reports.StringTable.Get(1456609)], true),
                    newmailbody = bllBase.String(r[Reports.StringTable.Get(1456634)], true),
                    oldmailsubject = bllBase.String(r[Reports.StringTable.Get(1456659)], true),
                    newmailsubject = bllBase.String(r[Reports.StringTable.Get(1456690)], true),
                    oldmobile = bllBase.String(r[Reports.StringTable.Get(1458171)], true),
                    newmobile = bllBase.String(r[Reports.StringTable.Get(1458192)], true),
                    oldstate = bllBase.String(r[Reports.StringTable.Get(1458213)], true),
                    newstate = bllBase.String(r[Reports.StringTable.Get(1458232)], true),
                    oldtelephone1 = bllBase.String(r[Reports.StringTable.Get(1458251)], true),
                    newtelephone1 = bllBase.String(r[Reports.StringTable.Get(1458280)], true),
                    oldtelephone2 = bllBase.String(r[Reports.StringTable.Get(1458309)], true),
                    newtelephone2 = bllBase.String(r[Reports.StringTable.Get(1458338)], true),
                    oldtelephone3 = bllBase.String(r[Reports.StringTable.Get(1458367)], true),
                    newtelephone3 = bllBase.String(r[Reports.StringTable.Get(1458396)], true),
                    oldpincode = bllBase.String(r[Reports.StringTable.Get(1458425)], true),
                    nnewpincode = bllBase.String(r[Reports.StringTable.Get(1458448)], true),
                    username = bllBase.String(r[Reports.StringTable.Get(1456229)], true)
                }).ToList();
                // Serializes the list of Auditdomicilecountry for the caller.
                bReturn = Serialization.Server.Serialize(list);

                return bReturn;
            }
            catch (Exception)
            {

                // Any failure, including a column key missing from the table, ends here as a null
                // return.
                return null;
            }

        }

        /// <summary>
        /// Reads the operator list from getOperator and returns one string per row from a single
        /// column, keeping the row order and any duplicates the DAL returns.
        /// </summary>
        public byte[] gtOperator()
        {
            DataTable dt = new DataTable();
            List<string> strOpetator = new List<string>();
            byte[] bReturn = null;

            try
            {
                // Takes no date range or operator filter, unlike the report methods; the query
                // depends only on the stored user object.
                DAL.Report.AuditReportDal dal = new DAL.Report.AuditReportDal(this.CurrUserObj);
                dt = dal.getOperator();
                // Field<string> yields null for a DBNull cell, so the list can contain nulls. A
                // cell whose value is not a string throws InvalidCastException, and the method
                // then returns null.
                strOpetator = dt.Rows.Cast<DataRow>().Select(r=>r.Field<string>(Reports.StringTable.Get(677140))).ToList();
                // The result is a serialized List<string>, not a table, so the reader must
                // deserialize that type.
                bReturn = Serialization.Server.Serialize(strOpetator);
                return bReturn;

            }
            catch (Exception ex)
            {

                // As in the report methods, the exception is dropped and null tells the caller the
                // list could not be built.
                return null;
            }
        }
    }
}
