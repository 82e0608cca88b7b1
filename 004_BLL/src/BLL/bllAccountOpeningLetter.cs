/*
 * Produces client account-opening letter data, renders it to PDF on request, loads template
 * letters and emails documents. OpeningLetter fetches a DataSet from dalAccountOpeningLetter. In
 * "DAT" mode it writes the out table as a digital data file and zips it; in any other mode it maps
 * the tables into seven modOpeningLetter lists and compresses them as one ordered collection.
 * OpeningLetterDosFile reads such a stored collection back by file name, unpacks the first six
 * lists and passes them to dosAccountOpeningLetter, whose PDF is then zipped. The get methods
 * return template PDFs as byte arrays. SendAccountEmail picks a sending path from EmailDet, the
 * recipient and a mode marker in lcMailBody.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Model;
using DAL;
using System.IO;
using System.Text;
using System.Net.Mail;
using System.Net.Configuration;
using System.Configuration;
using System.Web.Security;
using System.Security.Cryptography;
using System.DirectoryServices;
using System.Web.Configuration;
using System.Web;
using System.Drawing;
using BLL.DosReports;
namespace BLL
{
    /// <summary>
    /// Holds no state beyond CurrentUser. The dal and bll helpers it uses are constructed inside
    /// each method call and receive CurrentUser, so a replaced user takes effect on the next call.
    /// </summary>
    public class bllAccountOpeningLetter : BllDisposable
    {
        /// <summary>
        /// Only stores the user and checks nothing. FinancialYear, CompanyName, Commodity,
        /// FirmNumber and CompanyWebsite are read later by the methods that need them, so a null
        /// user only surfaces as a NullReferenceException when one of those members is read.
        /// </summary>
        public bllAccountOpeningLetter(modUser vCurrentUser)
        {
            CurrentUser = vCurrentUser;
        }

        /// <summary>
        /// Public and settable, so the user can be swapped between calls; no helper outlives a
        /// single method call, so none keeps an older user.
        /// </summary>
        public modUser CurrentUser { get; set; }



        /// <summary>
        /// The filter parameters pass unchanged to dalAccountOpeningLetter.Openingletter, which
        /// fills both the returned DataSet and FutureFileTable. tcOptionSelected also picks the
        /// output: "DAT" yields a zip holding one data file, and any other value yields the
        /// compressed letter collection that OpeningLetterDosFile reads later. Null is returned
        /// only in "DAT" mode when the out table comes back null.
        /// </summary>
        public clsZipFile OpeningLetter(DateTime StartDate, DateTime EndDate, string JobExchange, string JobBookTypeCode, string DelExchange, string DelBookTypeCode, string FutJobExchange, string tcFutjobbooktypecode,
                                        string ClientFilter, string ClientNameStartFilter, string ClientNameEndFilter, string tcOptionSelected)
        {
            DataTable FutureFileTable = new DataTable();
            string lcDigitalSign = string.Empty;
            // The first column of the first row names a folder that receives a copy of the
            // generated data file. With no table or no rows, lcDigitalSign stays empty and no copy
            // is made.
            DataTable DefaultPath = new dalInstitutionalsummary(CurrentUser).getdefaultdownload();
            if (DefaultPath != null && DefaultPath.Rows.Count > 0)
            {
                lcDigitalSign = DefaultPath.Rows[0][0].ToString().Trim();
            }
            // lcDigitalSign is passed in as well, so the DAL sees the same folder that the copy
            // step below uses.
            DataSet ds = new dalAccountOpeningLetter(CurrentUser).Openingletter(StartDate, EndDate, JobExchange, JobBookTypeCode, DelExchange, DelBookTypeCode,
                                                                                FutJobExchange, tcFutjobbooktypecode, ClientFilter, ClientNameStartFilter, ClientNameEndFilter, tcOptionSelected, out FutureFileTable, lcDigitalSign);

            // Ordinal, case-sensitive test. "dat" or null falls through to the letter branch,
            // where the DataSet must hold at least six tables.
            if (tcOptionSelected == "DAT")// Digital Data file Generation
            {
                // Convert Dataset to a file

                if (FutureFileTable != null)
                {
                    // The GUID in the name keeps simultaneous runs from writing the same file. The
                    // "DatFolder//" prefix places the file in a subfolder of the download path;
                    // Path.GetFileName later strips it, leaving "NSEDIG" + GUID + "_SAM.txt" as
                    // the name of the copy.
                    string lcFileName = "DatFolder//NSEDIG" + Guid.NewGuid().ToString() + "_SAM.txt";
                    // The relative name is appended to the download path by plain concatenation,
                    // not Path.Combine, so no separator is inserted between the two.
                    string sFilePath = bllBase.getDownloadPath("", false) + lcFileName;

                    // DigitalDatFile writes FutureFileTable to sFilePath. The file has to exist
                    // before the copy and zip steps below read it.
                    new bllContracts(CurrentUser).DigitalDatFile(FutureFileTable, sFilePath, false);
                    // Copies only when a folder is configured and no file of that name is already
                    // there, so an existing copy is left as it is. lcDigitalSign is joined by
                    // concatenation and needs a trailing separator: a folder value of "Sign" would
                    // produce a sibling file named "SignNSEDIG…" rather than a file inside that
                    // folder.
                    if (!string.IsNullOrWhiteSpace(lcDigitalSign) && !File.Exists(lcDigitalSign + Path.GetFileName(lcFileName)))
                        File.Copy(sFilePath, lcDigitalSign + Path.GetFileName(lcFileName), true);

                    // The zip name uses the current time in yyyyMMddhhmmss form, where hh is the
                    // 12-hour hour, so 2:05:09 PM gives a time part of 020509. The archive holds
                    // only the file written above.
                    return Compressor.createZip("DatFolder//NSEDIG" + DateTime.Now.ToString("yyyyMMddhhmmss"), new string[1] { sFilePath });
                }
            }
            else
            {
                #region Generate Files

                // The DAL fixes the table order. Tables 0 to 5 feed GetOpeningLetter1 to
                // GetOpeningLetter6 in turn, and table 0 is read a second time by
                // GetOpeningLetter7. A DataSet with fewer than six tables makes the indexer throw.
                List<modOpeningLetter> FileTable1 = GetOpeningLetter1(ds.Tables[0]);

                List<modOpeningLetter> FileTable2 = GetOpeningLetter2(ds.Tables[1]);

                List<modOpeningLetter> FileTable3 = GetOpeningLetter3(ds.Tables[2]);

                List<modOpeningLetter> FileTable4 = GetOpeningLetter4(ds.Tables[3]);

                List<modOpeningLetter> FileTable5 = GetOpeningLetter5(ds.Tables[4]);

                List<modOpeningLetter> FileTable6 = GetOpeningLetter6(ds.Tables[5]);

                // Reads the same table 0 as the main letters, so lists one and seven have equal
                // counts and line up row for row.
                List<modOpeningLetter> FileTable7 = GetOpeningLetter7(ds.Tables[0]);
                List<ListContainer> containerlist = new List<ListContainer>();

                // Copies CDPCODE and CDPID onto each main letter from the FileTable5 rows of the
                // same client whose CDEFAULTACCOUNT is "S". Only the demat-side client code is
                // trimmed before the exact, case-sensitive comparison. When several rows match,
                // the last one wins because each match overwrites. When none match, both
                // properties keep what GetOpeningLetter1 left, and that method sets neither.
                foreach (modOpeningLetter letter in FileTable1)
                {
                    foreach (modOpeningLetter demat in FileTable5.Where(x => x.CLIENTCODE.Trim().Equals(letter.CLIENTCODE) && x.CDEFAULTACCOUNT.Equals("S")))
                    {
                        letter.CDPCODE = demat.CDPCODE;
                        letter.CDPID = demat.CDPID;
                    }
                }

                // Each list is serialized on its own and the results are packed in this order, so
                // the position in the container identifies the list. OpeningLetterDosFile reads
                // indexes 0 to 5 back as lists one to six, so reordering or inserting a list here
                // shifts what it reads.
                var result = Compressor.AddCollection(
                    Compressor.ExeByte<List<modOpeningLetter>>(FileTable1, "")
                    , Compressor.ExeByte<List<modOpeningLetter>>(FileTable2, "")
                    , Compressor.ExeByte<List<modOpeningLetter>>(FileTable3, "")
                    , Compressor.ExeByte<List<modOpeningLetter>>(FileTable4, "")
                    , Compressor.ExeByte<List<modOpeningLetter>>(FileTable5, "")
                    , Compressor.ExeByte<List<modOpeningLetter>>(FileTable6, "")
                    , Compressor.ExeByte<List<modOpeningLetter>>(FileTable7, ""));

                // The packed container is compressed into the clsZipFile returned to the caller;
                // what the boolean flags do is decided inside Compressor.
                return Compressor.Execute<List<ListContainer>>(result, true, false, "");
                #endregion Generate Files
            }
            // Reached only from the "DAT" branch when FutureFileTable is null, because the other
            // branch always returns.
            return null;
        }
        /// <summary>
        /// Builds one identity-document record per row of table 0. Unlike GetOpeningLetter1, the
        /// issue dates are converted and formatted with Constants.DateFormat instead of being kept
        /// as raw strings. A second pass then copies each document group only when both its number
        /// and its issue place are filled, and marks that group with the string "true".
        /// </summary>
        public List<modOpeningLetter> GetOpeningLetter7(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;

            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              // The blank test turns null and whitespace-only values into "", so
                              // every text field here holds either "" or a non-blank string.
                              // bllBase.String runs twice for each field.
                              CLIENTCODE = string.IsNullOrWhiteSpace(bllBase.String(d["CLIENTCODE"], true)) ? "" : bllBase.String(d["CLIENTCODE"], true),
                              CLIENTNAME = string.IsNullOrWhiteSpace(bllBase.String(d["CLIENTNAME"], true)) ? "" : bllBase.String(d["CLIENTNAME"], true),
                              PASSPORTNO = string.IsNullOrWhiteSpace(bllBase.String(d["PASSPORTNO"], true)) ? "" : bllBase.String(d["PASSPORTNO"], true),
                              PASSPORTISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["PASSPORTISSUEPLACE"], true)) ? "" : bllBase.String(d["PASSPORTISSUEPLACE"], true),
                              PASSPORTISSUEDATE = Convert.ToDateTime(BLLConverter.GetNullableDateTime(d, "PASSPORTISSUEDATE")).ToString(Constants.DateFormat),
                              DRIVINGLICNO = string.IsNullOrWhiteSpace(bllBase.String(d["DRIVINGLICNO"], true)) ? "" : bllBase.String(d["DRIVINGLICNO"], true),
                              DRIVLICISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["DRIVLICISSUEPLACE"], true)) ? "" : bllBase.String(d["DRIVLICISSUEPLACE"], true),
                              DRIVELICISSUEDATE = Convert.ToDateTime(BLLConverter.GetNullableDateTime(d, "DRIVELICISSUEDATE")).ToString(Constants.DateFormat),
                              REGCARDNO = string.IsNullOrWhiteSpace(bllBase.String(d["REGCARDNO"], true)) ? "" : bllBase.String(d["REGCARDNO"], true),
                              REGISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["REGISSUEPLACE"], true)) ? "" : bllBase.String(d["REGISSUEPLACE"], true),
                              REGISSUEDATE = Convert.ToDateTime(BLLConverter.GetNullableDateTime(d, "REGISSUEDATE")).ToString(Constants.DateFormat),
                              VOTERID = string.IsNullOrWhiteSpace(bllBase.String(d["VOTERID"], true)) ? "" : bllBase.String(d["VOTERID"], true),
                              VOTERIDISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["VOTERIDISSUEPLACE"], true)) ? "" : bllBase.String(d["VOTERIDISSUEPLACE"], true),
                              VOTERIDISSUEDATE = Convert.ToDateTime(BLLConverter.GetNullableDateTime(d, "VOTERIDISSUEDATE")).ToString(Constants.DateFormat),
                          }).ToList();

            // The result keeps one record per input row, in the same order, even for a client with
            // no qualifying document.
            List<modOpeningLetter> hashtable = new List<modOpeningLetter>();
            foreach (modOpeningLetter obj in FileTable1)
            {
                modOpeningLetter _newnun = new modOpeningLetter();
                _newnun.CLIENTCODE = obj.CLIENTCODE;
                // Code and name are copied for every record, whichever groups qualify below.
                _newnun.CLIENTNAME = obj.CLIENTNAME;




                // Example: a passport number with a blank issue place fails this test, so all
                // three passport fields stay unset and Passport is not set. An issue date on its
                // own never qualifies a group.
                if (!string.IsNullOrWhiteSpace(obj.PASSPORTNO) && !string.IsNullOrWhiteSpace(obj.PASSPORTISSUEPLACE))
                {
                    _newnun.PASSPORTNO = obj.PASSPORTNO;
                    _newnun.PASSPORTISSUEPLACE = obj.PASSPORTISSUEPLACE;
                    _newnun.PASSPORTISSUEDATE = obj.PASSPORTISSUEDATE;
                    _newnun.Passport = "true";
                }
                // Same rule for the driving licence group, which is marked through Driving.
                if (!string.IsNullOrWhiteSpace(obj.DRIVINGLICNO) && !string.IsNullOrWhiteSpace(obj.DRIVLICISSUEPLACE))
                {
                    _newnun.DRIVINGLICNO = obj.DRIVINGLICNO;
                    _newnun.DRIVLICISSUEPLACE = obj.DRIVLICISSUEPLACE;
                    _newnun.DRIVELICISSUEDATE = obj.DRIVELICISSUEDATE;
                    _newnun.Driving = "true";
                }

                // This group is marked through the Ration property.
                if (!string.IsNullOrWhiteSpace(obj.REGCARDNO) && !string.IsNullOrWhiteSpace(obj.REGISSUEPLACE))
                {
                    _newnun.REGCARDNO = obj.REGCARDNO;
                    _newnun.REGISSUEPLACE = obj.REGISSUEPLACE;
                    _newnun.REGISSUEDATE = obj.REGISSUEDATE;
                    _newnun.Ration = "true";
                }
                // Same rule for the voter group, which is marked through Voter.
                if (!string.IsNullOrWhiteSpace(obj.VOTERID) && !string.IsNullOrWhiteSpace(obj.VOTERIDISSUEPLACE))
                {
                    _newnun.VOTERID = obj.VOTERID;
                    _newnun.VOTERIDISSUEPLACE = obj.VOTERIDISSUEPLACE;
                    _newnun.VOTERIDISSUEDATE = obj.VOTERIDISSUEDATE;
                    _newnun.Voter = "true";
                }
                hashtable.Add(_newnun);
            }
            return hashtable;
        }

        /// <summary>
        /// Maps table 0 into the main letter records. Text columns become "" when blank. Issue
        /// dates stay as the raw strings from bllBase.String, while expiry, registration and birth
        /// dates, pin codes and interest percentages go through bllBase.DateTime and bllBase.Int32.
        /// FIRMNAME is not read from the row; it comes from CurrentUser.CompanyName.
        /// </summary>
        private List<modOpeningLetter> GetOpeningLetter1(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;
            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              // The address fields at the end switch as a block on CORRADDRESS1
                              // alone. When it is blank, ADDRESS1 to 3, CITY, PINCODE, COUNTRY and
                              // STATE all come from the columns of those names; otherwise all of
                              // them come from the CORR columns. Example: a blank CORRADDRESS1
                              // with a filled CORRCITY still takes CITY from the CITY column.
                              // These fields, like BRANCHPINCODE's own test, do not share the
                              // general "" rule.
                              CLIENTCODE = string.IsNullOrWhiteSpace(bllBase.String(d["CLIENTCODE"], true)) ? "" : bllBase.String(d["CLIENTCODE"], true),
                              CLIENTNAME = string.IsNullOrWhiteSpace(bllBase.String(d["CLIENTNAME"], true)) ? "" : bllBase.String(d["CLIENTNAME"], true),
                              TERMINALCODE = string.IsNullOrWhiteSpace(bllBase.String(d["TERMINALCODE"], true)) ? "" : bllBase.String(d["TERMINALCODE"], true),
                              BRANCHCODE = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHCODE"], true)) ? "" : bllBase.String(d["BRANCHCODE"], true),
                              BSENSDLCMBPID = string.IsNullOrWhiteSpace(bllBase.String(d["BSENSDLCMBPID"], true)) ? "" : bllBase.String(d["BSENSDLCMBPID"], true),
                              NSENSDLCMBPID = string.IsNullOrWhiteSpace(bllBase.String(d["NSENSDLCMBPID"], true)) ? "" : bllBase.String(d["NSENSDLCMBPID"], true),
                              BSECDSLDPID = string.IsNullOrWhiteSpace(bllBase.String(d["BSECDSLDPID"], true)) ? "" : bllBase.String(d["BSECDSLDPID"], true),
                              NSECDSLDPID = string.IsNullOrWhiteSpace(bllBase.String(d["NSECDSLDPID"], true)) ? "" : bllBase.String(d["NSECDSLDPID"], true),
                              PASSPORTNO = string.IsNullOrWhiteSpace(bllBase.String(d["PASSPORTNO"], true)) ? "" : bllBase.String(d["PASSPORTNO"], true),
                              PASSPORTISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["PASSPORTISSUEPLACE"], true)) ? "" : bllBase.String(d["PASSPORTISSUEPLACE"], true),
                              PASSPORTISSUEDATE = bllBase.String(d["PASSPORTISSUEDATE"], true),
                              PASSPORTEXPIRYDATE = bllBase.DateTime(d["PASSPORTEXPIRYDATE"]),
                              DRIVINGLICNO = string.IsNullOrWhiteSpace(bllBase.String(d["DRIVINGLICNO"], true)) ? "" : bllBase.String(d["DRIVINGLICNO"], true),
                              DRIVLICISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["DRIVLICISSUEPLACE"], true)) ? "" : bllBase.String(d["DRIVLICISSUEPLACE"], true),
                              DRIVELICISSUEDATE = bllBase.String(d["DRIVELICISSUEDATE"], true),
                              DRIVELICEXPIRYDATE = bllBase.DateTime(d["DRIVELICEXPIRYDATE"]),
                              REGCARDNO = string.IsNullOrWhiteSpace(bllBase.String(d["REGCARDNO"], true)) ? "" : bllBase.String(d["REGCARDNO"], true),
                              REGISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["REGISSUEPLACE"], true)) ? "" : bllBase.String(d["REGISSUEPLACE"], true),
                              REGISSUEDATE = bllBase.String(d["REGISSUEDATE"], true),
                              REGNO = string.IsNullOrWhiteSpace(bllBase.String(d["REGNO"], true)) ? "" : bllBase.String(d["REGNO"], true),
                              REGAUTHORITY = string.IsNullOrWhiteSpace(bllBase.String(d["REGAUTHORITY"], true)) ? "" : bllBase.String(d["REGAUTHORITY"], true),
                              REGDATE = bllBase.DateTime(d["REGDATE"]),
                              REGPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["REGPLACE"], true)) ? "" : bllBase.String(d["REGPLACE"], true),
                              VOTERID = string.IsNullOrWhiteSpace(bllBase.String(d["VOTERID"], true)) ? "" : bllBase.String(d["VOTERID"], true),
                              VOTERIDISSUEPLACE = string.IsNullOrWhiteSpace(bllBase.String(d["VOTERIDISSUEPLACE"], true)) ? "" : bllBase.String(d["VOTERIDISSUEPLACE"], true),
                              VOTERIDISSUEDATE = bllBase.String(d["VOTERIDISSUEDATE"], true),
                              DATEOFBIRTH = bllBase.DateTime(d["DATEOFBIRTH"]),
                              MARITALSTATUS = string.IsNullOrWhiteSpace(bllBase.String(d["MARITALSTATUS"], true)) ? "" : bllBase.String(d["MARITALSTATUS"], true),
                              REFERREDBY = string.IsNullOrWhiteSpace(bllBase.String(d["REFERREDBY"], true)) ? "" : bllBase.String(d["REFERREDBY"], true),
                              PANGIR = string.IsNullOrWhiteSpace(bllBase.String(d["PANGIR"], true)) ? "" : bllBase.String(d["PANGIR"], true),
                              EMAIL = string.IsNullOrWhiteSpace(bllBase.String(d["EMAIL"], true)) ? "" : bllBase.String(d["EMAIL"], true),
                              MOBILE = string.IsNullOrWhiteSpace(bllBase.String(d["MOBILE"], true)) ? "" : bllBase.String(d["MOBILE"], true),
                              TELEPHONE1 = string.IsNullOrWhiteSpace(bllBase.String(d["TELEPHONE1"], true)) ? "" : bllBase.String(d["TELEPHONE1"], true),
                              TELEPHONE2 = string.IsNullOrWhiteSpace(bllBase.String(d["TELEPHONE2"], true)) ? "" : bllBase.String(d["TELEPHONE2"], true),
                              TELEPHONE3 = string.IsNullOrWhiteSpace(bllBase.String(d["TELEPHONE3"], true)) ? "" : bllBase.String(d["TELEPHONE3"], true),
                              PREFIX = string.IsNullOrWhiteSpace(bllBase.String(d["PREFIX"], true)) ? "" : bllBase.String(d["PREFIX"], true),
                              STDNO = string.IsNullOrWhiteSpace(bllBase.String(d["STDNO"], true)) ? "" : bllBase.String(d["STDNO"], true),
                              CORRADDRESS1 = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? "" : bllBase.String(d["CORRADDRESS1"], true),
                              CORRADDRESS2 = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS2"], true)) ? "" : bllBase.String(d["CORRADDRESS2"], true),
                              CORRADDRESS3 = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS3"], true)) ? "" : bllBase.String(d["CORRADDRESS3"], true),
                              CORRCITY = string.IsNullOrWhiteSpace(bllBase.String(d["CORRCITY"], true)) ? "" : bllBase.String(d["CORRCITY"], true),
                              CORRPINCODE = bllBase.Int32(d["CORRPINCODE"]),
                              CORRCOUNTRY = string.IsNullOrWhiteSpace(bllBase.String(d["CORRCOUNTRY"], true)) ? "" : bllBase.String(d["CORRCOUNTRY"], true),
                              CORRSTATE = string.IsNullOrWhiteSpace(bllBase.String(d["CORRSTATE"], true)) ? "" : bllBase.String(d["CORRSTATE"], true),
                              FIRSTNAME = string.IsNullOrWhiteSpace(bllBase.String(d["FIRSTNAME"], true)) ? "" : bllBase.String(d["FIRSTNAME"], true),
                              SECONDNAME = string.IsNullOrWhiteSpace(bllBase.String(d["SECONDNAME"], true)) ? "" : bllBase.String(d["SECONDNAME"], true),
                              LASTNAME = string.IsNullOrWhiteSpace(bllBase.String(d["LASTNAME"], true)) ? "" : bllBase.String(d["LASTNAME"], true),
                              FIRMADDRESS1 = string.IsNullOrWhiteSpace(bllBase.String(d["FIRMADDRESS1"], true)) ? "" : bllBase.String(d["FIRMADDRESS1"], true),
                              FIRMADDRESS2 = string.IsNullOrWhiteSpace(bllBase.String(d["FIRMADDRESS2"], true)) ? "" : bllBase.String(d["FIRMADDRESS2"], true),
                              FIRMADDRESS3 = string.IsNullOrWhiteSpace(bllBase.String(d["FIRMADDRESS3"], true)) ? "" : bllBase.String(d["FIRMADDRESS3"], true),
                              GENDER = string.IsNullOrWhiteSpace(bllBase.String(d["GENDER"], true)) ? "" : bllBase.String(d["GENDER"], true),
                              UCCCLIENTCATEGORY = string.IsNullOrWhiteSpace(bllBase.String(d["UCCCLIENTCATEGORY"], true)) ? "" : bllBase.String(d["UCCCLIENTCATEGORY"], true),
                              BRANCHEMAILADDRESS = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHEMAILADDRESS"], true)) ? "" : bllBase.String(d["BRANCHEMAILADDRESS"], true),
                              BRANCHADDRESS1 = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHADDRESS1"], true)) ? "" : bllBase.String(d["BRANCHADDRESS1"], true),
                              BRANCHADDRESS2 = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHADDRESS2"], true)) ? "" : bllBase.String(d["BRANCHADDRESS2"], true),
                              BRANCHADDRESS3 = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHADDRESS3"], true)) ? "" : bllBase.String(d["BRANCHADDRESS3"], true),
                              BRANCHCITY = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHCITY"], true)) ? "" : bllBase.String(d["BRANCHCITY"], true),
                              BRANCHCONTACTPERSON = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHCONTACTPERSON"], true)) ? "" : bllBase.String(d["BRANCHCONTACTPERSON"], true),
                              BRANCHMOBILE = string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHMOBILE"], true)) ? "" : bllBase.String(d["BRANCHMOBILE"], true),
                              TELEPHONE11 = string.IsNullOrWhiteSpace(bllBase.String(d["TELEPHONE11"], true)) ? "" : bllBase.String(d["TELEPHONE11"], true),
                              DEALERNAME = string.IsNullOrWhiteSpace(bllBase.String(d["DEALERNAME"], true)) ? "" : bllBase.String(d["DEALERNAME"], true),
                              OCCUPATION = string.IsNullOrWhiteSpace(bllBase.String(d["OCCUPATION"], true)) ? "" : bllBase.String(d["OCCUPATION"], true),
                              NORMALINTERESTPERCENTAGE = bllBase.Int32(d["NORMALINTERESTPERCENTAGE"]),
                              INTERESTFREQUENCY = string.IsNullOrWhiteSpace(bllBase.String(d["INTERESTFREQUENCY"], true)) ? "" : bllBase.String(d["INTERESTFREQUENCY"], true),
                              SPANINTERESTPERCENTAGE = bllBase.Int32(d["SPANINTERESTPERCENTAGE"]),
                              FIRMNAME = CurrentUser.CompanyName,
                              CCDSLMARKETONACCTBSE = string.IsNullOrWhiteSpace(bllBase.String(d["CCDSLMARKETONACCTBSE"], true)) ? "" : bllBase.String(d["CCDSLMARKETONACCTBSE"], true),
                              CCDSLMARKETONACCTNSE = string.IsNullOrWhiteSpace(bllBase.String(d["CCDSLMARKETONACCTNSE"], true)) ? "" : bllBase.String(d["CCDSLMARKETONACCTNSE"], true),
                              ADDRESS1 = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.String(d["ADDRESS1"], true) : bllBase.String(d["CORRADDRESS1"], true),
                              ADDRESS2 = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.String(d["ADDRESS2"], true) : bllBase.String(d["CORRADDRESS2"], true),
                              ADDRESS3 = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.String(d["ADDRESS3"], true) : bllBase.String(d["CORRADDRESS3"], true),
                              CITY = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.String(d["CITY"], true) : bllBase.String(d["CORRCITY"], true),
                              PINCODE = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.Int32(d["PINCODE"]) : bllBase.Int32(d["CORRPINCODE"]),
                              BRANCHPINCODE = (!string.IsNullOrWhiteSpace(bllBase.String(d["BRANCHPINCODE"], true))) ? bllBase.String(d["BRANCHPINCODE"], true) : "",
                              COUNTRY = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.String(d["COUNTRY"], true) : bllBase.String(d["CORRCOUNTRY"], true),
                              STATE = string.IsNullOrWhiteSpace(bllBase.String(d["CORRADDRESS1"], true)) ? bllBase.String(d["STATE"], true) : bllBase.String(d["CORRSTATE"], true),
                          }).ToList();

            // Holds exactly one record per row of table 0, matching the list GetOpeningLetter7
            // builds from the same rows.
            return FileTable1;
        }
        /// <summary>
        /// Maps table 1 as raw strings with no blank normalization. OpeningLetterDosFile relates
        /// these rows to the main letters through CLIENTCODE.
        /// </summary>
        private List<modOpeningLetter> GetOpeningLetter2(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;

            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              CLIENTCODE = bllBase.String(d["CLIENTCODE"], true),
                              CBROKCODE = bllBase.String(d["CBROKCODE"], true),
                              NSTARTRS = bllBase.String(d["NSTARTRS"], true),
                              NENDRS = bllBase.String(d["NENDRS"], true),
                              NBROKRATE = bllBase.String(d["NBROKRATE"], true),

                              NBROKRS = bllBase.String(d["NBROKRS"], true),
                              NDSQOFFBROK = bllBase.String(d["NDSQOFFBROK"], true),
                              NDSQRS = bllBase.String(d["NDSQRS"], true),
                              NVSQUARE = bllBase.String(d["NVSQUARE"], true),
                              NVSQRS = bllBase.String(d["NVSQRS"], true)

                          }).ToList();
            return FileTable1;
        }
        /// <summary>
        /// Maps table 2 the same way. It differs from table 1 by carrying NDBROKRATE and NDBROKRS
        /// instead of the NDSQ and NVSQ columns.
        /// </summary>
        private List<modOpeningLetter> GetOpeningLetter3(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;

            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              CLIENTCODE = bllBase.String(d["CLIENTCODE"], true),
                              CBROKCODE = bllBase.String(d["CBROKCODE"], true),
                              NSTARTRS = bllBase.String(d["NSTARTRS"], true),
                              NENDRS = bllBase.String(d["NENDRS"], true),
                              NBROKRATE = bllBase.String(d["NBROKRATE"], true),

                              NBROKRS = bllBase.String(d["NBROKRS"], true),
                              NDBROKRATE = bllBase.String(d["NDBROKRATE"], true),
                              NDBROKRS = bllBase.String(d["NDBROKRS"], true)

                          }).ToList();
            return FileTable1;
        }
        /// <summary>
        /// Maps table 3. The NDSQOFFBROK column lands in NDSQOFFBROKRATE here, while
        /// GetOpeningLetter2 stores the same column in NDSQOFFBROK, so code reading list four must
        /// use the other property.
        /// </summary>
        private List<modOpeningLetter> GetOpeningLetter4(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;

            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              CLIENTCODE = bllBase.String(d["CLIENTCODE"], true),
                              CBROKCODE = bllBase.String(d["CBROKCODE"], true),
                              NSTARTRS = bllBase.String(d["NSTARTRS"], true),
                              NENDRS = bllBase.String(d["NENDRS"], true),
                              NBROKRATE = bllBase.String(d["NBROKRATE"], true),

                              NBROKRS = bllBase.String(d["NBROKRS"], true),
                              NDSQOFFBROKRATE = bllBase.String(d["NDSQOFFBROK"], true),
                              NDSQRS = bllBase.String(d["NDSQRS"], true),
                              NVSQUARE = bllBase.String(d["NVSQUARE"], true),
                              NVSQRS = bllBase.String(d["NVSQRS"], true)

                          }).ToList();
            return FileTable1;
        }
        /// <summary>
        /// Maps table 4. Besides being returned as list five, these rows supply CDPCODE and CDPID
        /// to the main letters in OpeningLetter, which uses only rows whose CDEFAULTACCOUNT is "S".
        /// </summary>
        private List<modOpeningLetter> GetOpeningLetter5(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;

            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              CLIENTCODE = bllBase.String(d["CLIENTCODE"], true),
                              CDPCODE = bllBase.String(d["CDPCODE"], true),
                              CDPNAME = bllBase.String(d["CDPNAME"], true),
                              CDPID = bllBase.String(d["CDPID"], true),
                              CBENEFICIARYACCT = bllBase.String(d["CBENEFICIARYACCT"], true),
                              CDEFAULTACCOUNT = bllBase.String(d["CDEFAULTACCOUNT"], true),

                              CHOLDACCOUNT = bllBase.String(d["CHOLDACCOUNT"], true),
                              CPOAGIVEN = bllBase.String(d["CPOAGIVEN"], true),
                              CEXCHANGECODE = bllBase.String(d["CEXCHANGECODE"], true),
                              CMARGINACCOUNT = bllBase.String(d["CMARGINACCOUNT"], true)

                          }).ToList();
            return FileTable1;
        }
        /// <summary>
        /// Maps table 5 with one record per row, so a client with several bank rows appears several
        /// times.
        /// </summary>
        private List<modOpeningLetter> GetOpeningLetter6(DataTable dt)
        {
            List<modOpeningLetter> FileTable1 = null;

            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              CLIENTCODE = bllBase.String(d["CLIENTCODE"], true),
                              CBANKNAME = bllBase.String(d["CBANKNAME"], true),
                              CBANKACCOUNTNUMBER = bllBase.String(d["CBANKACCOUNTNUMBER"], true),
                              CIFSCCODE = bllBase.String(d["CIFSCCODE"], true),
                              CMICRBANKCODE = bllBase.String(d["CMICRBANKCODE"], true),

                              CBANKPOA = bllBase.String(d["CBANKPOA"], true),
                              CCHEQUEPRINTNAME = bllBase.String(d["CCHEQUEPRINTNAME"], true),
                              CBANKACCOUNTTYPE = bllBase.String(d["CBANKACCOUNTTYPE"], true)

                          }).ToList();
            return FileTable1;
        }
        /// <summary>
        /// Loads a stored container produced by OpeningLetter. FileName is taken relative to the
        /// download path, and GetDownloadFilePath keeps it inside that path. The container must
        /// hold at least six entries, and only the first six are unpacked. PrintBody writes the PDF
        /// to tcOutputfile, and that path is then zipped for the caller.
        /// </summary>
        public clsZipFile OpeningLetterDosFile(string FileName, string tcOutputFileName, int tnNoOfCopies, string tcCompnayName, string tcAction, string RunDate, string RunTime)
        {
            // GetDownloadFilePath throws UnauthorizedAccessException before anything is read when
            // FileName resolves outside the download folder.
            byte[] _FileStream = Compressor.ConvertFileToByteArr(GetDownloadFilePath(bllBase.getDownloadPath("", false), FileName));
            List<ListContainer> modelclass = Compressor.DecompExecute<List<ListContainer>>(_FileStream, "");
            List<modOpeningLetter> arg1file1 = Compressor.DecompExecute<List<modOpeningLetter>>(modelclass[0].ListItem, "");
            List<modOpeningLetter> arg1file2 = Compressor.DecompExecute<List<modOpeningLetter>>(modelclass[1].ListItem, "");
            List<modOpeningLetter> arg1file3 = Compressor.DecompExecute<List<modOpeningLetter>>(modelclass[2].ListItem, "");
            List<modOpeningLetter> arg1file4 = Compressor.DecompExecute<List<modOpeningLetter>>(modelclass[3].ListItem, "");
            List<modOpeningLetter> arg1file5 = Compressor.DecompExecute<List<modOpeningLetter>>(modelclass[4].ListItem, "");
            List<modOpeningLetter> arg1file6 = Compressor.DecompExecute<List<modOpeningLetter>>(modelclass[5].ListItem, "");

            // Lists one and two become DataTables only so they can be related by CLIENTCODE below.
            DataTable dt1_File1 = XmlFileWriter.ListToDataTable<modOpeningLetter>(arg1file1);
            dt1_File1.TableName = "File_1";
            DataTable dt2_File2 = XmlFileWriter.ListToDataTable<modOpeningLetter>(arg1file2);
            dt2_File2.TableName = "File_2";

            DataColumn PrimaryColumn = dt1_File1.Columns["CLIENTCODE"];

            DataColumn ForeignColumn = dt2_File2.Columns["CLIENTCODE"];

            DataSet lcset = new DataSet();
            lcset.Tables.Add(dt1_File1);
            lcset.Tables.Add(dt2_File2);

            // The three-argument DataRelation constructor also creates constraints. Relations.Add
            // therefore throws when File_1 repeats a CLIENTCODE or when File_2 holds a code
            // missing from File_1, and the PDF step is never reached. PrintBody receives the
            // lists, not this DataSet.
            DataRelation rel1 = new DataRelation("FileList1and2", PrimaryColumn, ForeignColumn);
            lcset.Relations.Add(rel1);
            dosAccountOpeningLetter dosopeningletter = new dosAccountOpeningLetter();
            dosopeningletter.tcReportselect = tcAction;
            // With a blank tcOutputFileName the name comes from bllBase.getFileName(). In both
            // cases ".pdf" is appended, so "Letters" becomes "Letters.pdf".
            dosopeningletter.tcOutputfile = (!string.IsNullOrWhiteSpace(tcOutputFileName) ? tcOutputFileName : bllBase.getFileName()) +
                                             ".pdf";
            dosopeningletter.tnTotcopies = tnNoOfCopies;
            // tnEntireexchange is always 0 when the report comes from this method.
            dosopeningletter.tnEntireexchange = 0;
            dosopeningletter.gcFinancialyear = CurrentUser.FinancialYear;
            dosopeningletter.gcFirmname = tcCompnayName;
            // Receives all six lists, the run date and time and the company name. The report is
            // written to tcOutputfile, which has to exist before fnZipData reads it.
            dosopeningletter.PrintBody(arg1file1, arg1file2, arg1file3, arg1file4, arg1file5, arg1file6, RunDate, RunTime, tcCompnayName);

            return ServerZip.fnZipData(dosopeningletter.tcOutputfile);
        }

        /// <summary>
        /// Resolves tcFileName under tcBasePath and refuses any result outside that folder. The
        /// trailing "_" makes GetDirectoryName return the base folder itself: for "C:\dl\", the
        /// path "C:\dl\_" yields "C:\dl", and the separator is then put back. A null base counts as
        /// empty, so the root becomes the current directory.
        /// </summary>
        private static string GetDownloadFilePath(string tcBasePath, string tcFileName)
        {
            string lcBase = tcBasePath ?? string.Empty;
            string lcRoot = Path.GetDirectoryName(Path.GetFullPath(lcBase + "_"));
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
                lcRoot += Path.DirectorySeparatorChar;
            string lcFullPath = Path.GetFullPath(lcBase + tcFileName);
            // The restored trailing separator stops a sibling such as "C:\dl2\x" from matching the
            // "C:\dl\" prefix. GetFullPath has already collapsed "..", so "..\x" resolves to
            // "C:\x" and is refused. The comparison ignores case.
            if (!lcFullPath.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase))
                throw new UnauthorizedAccessException("Invalid file name.");
            return lcFullPath;
        }

        /// <summary>
        /// Fetches the clients for the date range, maps each row as raw strings and compresses the
        /// list directly, without the ListContainer wrapper that OpeningLetter uses.
        /// </summary>
        public clsZipFile GetClientListTable(DateTime StartDate, DateTime EndDate)
        {
            DataTable dt = new dalAccountOpeningLetter(CurrentUser).GetClientListTable(StartDate, EndDate);
            List<modOpeningLetter> FileTable1 = null;
            FileTable1 = (from d in dt.Rows.Cast<DataRow>()
                          select new modOpeningLetter()
                          {
                              CLIENTCODE = bllBase.String(d["CLIENTCODE"], true),
                              CLIENTNAME = bllBase.String(d["CLIENTNAME"], true),
                              BRANCHCODE = bllBase.String(d["BRANCHCODE"], true),
                              TERMCODE = bllBase.String(d["TERMCODE"], true),
                              FAMILY = bllBase.String(d["FAMILY"], true),
                              SUBCODE = bllBase.String(d["SUBCODE"], true),
                              SUBFAMILY = bllBase.String(d["SUBFAMILY"], true),
                              DEALERCODE = bllBase.String(d["DEALERCODE"], true),
                              TEAMLEADERCODE = bllBase.String(d["TEAMLEADERCODE"], true),
                              INTRODUCERCODE = bllBase.String(d["INTRODUCERCODE"], true),
                              RELATIONSHIPCODE = bllBase.String(d["RELATIONSHIPCODE"], true),
                          }).ToList();
            return Compressor.Execute<List<modOpeningLetter>>(FileTable1, true, false, "");
        }

        /// <summary>
        /// Reads nine template PDFs from the commodity document folder plus an optional logo, and
        /// packs them in a fixed order: the first eight PDFs at indexes 0 to 7, the logo at 8 and
        /// GuaranteedOrder at 9. Only the position identifies each file, so the order must not
        /// change.
        /// </summary>
        public clsZipFile getDocument()
        {
            string filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"Agree_me_pdf.pdf";

            // These reads go through Compressor.ConvertFileToByteArr, not the method of the same
            // name in this class. Each path is the commodity document folder plus a fixed file
            // name.
            byte[] fileInBytes = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"ExceptionFile.pdf";
            byte[] fileInBytes2 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"OpeningLetterAgreement.pdf";
            byte[] fileInBytes3 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"OpeningLetterUndertaking.pdf";
            byte[] fileInBytes4 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"OpeningLetterPOI.pdf";
            byte[] fileInBytes5 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"OpeningLetterPOA.pdf";
            byte[] fileInBytes6 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"KYCDetails.pdf";
            byte[] fileInBytes7 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"ComplaintsDetails.pdf";
            byte[] fileInBytes9 = Compressor.ConvertFileToByteArr(filePath);
            filePath = bllBase.getDocumentPath(CurrentUser.Commodity) + @"GuaranteedOrder.pdf";
            byte[] fileInBytes10 = Compressor.ConvertFileToByteArr(filePath);

            MemoryStream stream = new MemoryStream();
            string lcfileName = string.Empty;
            // bllContracts supplies the logo stream for the firm and financial year. The file name
            // returned with it does not go into the result.
            stream = new bllContracts(CurrentUser).GetContractLogo(CurrentUser.FirmNumber, CurrentUser.FinancialYear, out lcfileName);

            byte[] image = null;
            // Without a logo, image stays null and index 8 of the collection holds null. With a
            // logo, the image is resized through ImageEditor with 76 and 56 and stored as bytes.
            if (stream != null)
            {
                Image myimage = Image.FromStream(stream);
                Image thumb = ImageEditor.getResizeImage(myimage, 76, 56);
                image = ImageEditor.imageToByteArray(thumb);
            }


            List<ListContainer> response = new List<ListContainer>();
            response = Compressor.AddCollection(
                fileInBytes,
                fileInBytes2,
                fileInBytes3,
                fileInBytes4,
                fileInBytes5,
                fileInBytes6,
                fileInBytes7,
                fileInBytes9,
                image,
                fileInBytes10);

            return Compressor.Execute<List<ListContainer>>(response, true, false, "");
        }

        /// <summary>
        /// Reads nine fixed PDFs from the folder found by replacing "Template" with "OpeningReport"
        /// in the document path; Replace is case-sensitive and replaces every occurrence. The order
        /// differs from getDocument: GuaranteedOrder sits at index 6, before the KYC and complaints
        /// files, and there is no logo. A missing file throws from ConvertFileToByteArr, and no
        /// list is returned.
        /// </summary>
        public List<byte[]> getLetters()
        {
            string filePath = bllBase.getDocumentPath(CurrentUser.Commodity).Replace("Template", "OpeningReport");

            List<byte[]> response = new List<byte[]>();
            List<byte[]> filesfile = new List<byte[]>();
            byte[] fileInBytes = ConvertFileToByteArr(filePath + @"Agree_me_pdf.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"ExceptionFile.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"OpeningLetterAgreement.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"OpeningLetterUndertaking.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"OpeningLetterPOI.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"OpeningLetterPOA.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"GuaranteedOrder.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"KYCDetails.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"ComplaintsDetails.pdf");
            filesfile.Add(fileInBytes);

            return filesfile;
        }

        /// <summary>
        /// Only "A", "N" and "C", matched exactly, add a file, and each adds one. Any other value,
        /// including lowercase or null, returns an empty list.
        /// </summary>
        public List<byte[]> getVelvoroLetters(string lcSelectN)
        {
            string filePath = bllBase.getDocumentPath(CurrentUser.Commodity).Replace("Template", "OpeningReport");

            List<byte[]> response = new List<byte[]>();
            List<byte[]> filesfile = new List<byte[]>();
            byte[] fileInBytes = null;
            if (lcSelectN == "A")
            {

                fileInBytes = ConvertFileToByteArr(filePath + @"VelvoroSprintFileA.pdf");
                filesfile.Add(fileInBytes);
            }
            else if (lcSelectN == "N")
            {
                fileInBytes = ConvertFileToByteArr(filePath + @"VelvoroSprintFileN.pdf");
                filesfile.Add(fileInBytes);
            }
            else if (lcSelectN == "C")
            {
                fileInBytes = ConvertFileToByteArr(filePath + @"VelvoroSprintFileConfidentiality.pdf");
                filesfile.Add(fileInBytes);
            }




            return filesfile;
        }
        /// <summary>
        /// Returns three fixed PDFs from the same report folder, always in this order.
        /// </summary>
        public List<byte[]> getSuperSaverLetters()
        {
            string filePath = bllBase.getDocumentPath(CurrentUser.Commodity).Replace("Template", "OpeningReport");

            List<byte[]> response = new List<byte[]>();
            List<byte[]> filesfile = new List<byte[]>();
            byte[] fileInBytes = ConvertFileToByteArr(filePath + @"BSEStarTermsAndConditions.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"BSEStarMF_SuperSaverAccountOpeningForm.pdf");
            filesfile.Add(fileInBytes);
            fileInBytes = ConvertFileToByteArr(filePath + @"BSEStarMF_SuperSaverKYCForm.pdf");
            filesfile.Add(fileInBytes);


            return filesfile;
        }
        /// <summary>
        /// Always returns exactly one file. Only an exact, case-sensitive match on the code in the
        /// condition selects the first file name; null, lowercase or any other value selects the
        /// second.
        /// </summary>
        public List<byte[]> getPledgeLetters(string lcWhichLetter)
        {
            string filePath = bllBase.getDocumentPath(CurrentUser.Commodity).Replace("Template", "OpeningReport");

            List<byte[]> response = new List<byte[]>();
            byte[] fileInBytes = ConvertFileToByteArr(
            filePath +
            (lcWhichLetter == "BSE" ?
            @"MF IDEAL BULK BSESTAR pledge &access upgradation letter.pdf" : @"IDEAL BULK NSE STARMF pledge & access upgradation.pdf"));
            response.Add(fileInBytes);


            return response;
        }
        /// <summary>
        /// Reads a whole file into a byte array. The buffer is sized to the file length, each Read
        /// appends to a MemoryStream, and the array returned comes from that stream's GetBuffer. An
        /// empty file yields an empty array. Errors from opening or reading, such as a missing
        /// file, go on to the caller as the same exception object.
        /// </summary>
        public byte[] ConvertFileToByteArr(string path)
        {
            try
            {
                Stream fs = new FileStream(path, FileMode.Open, FileAccess.Read);
                byte[] imageBytes = new byte[fs.Length];

                using (var stream = new MemoryStream())
                {
                    int count;

                    // Read may return fewer bytes than requested, so the loop repeats until it
                    // returns 0 at the end of the file.
                    while ((count = fs.Read(imageBytes, 0, imageBytes.Length)) > 0)
                    {
                        stream.Write(imageBytes, 0, count);
                    }
                    imageBytes = stream.GetBuffer();
                }
                fs.Dispose();

                return imageBytes;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public void getDocumentPDF()
        {

        }
        /// <summary>
        /// Sends a document email and returns "Email sent successfully" or "failure in sending
        /// email". lcMailBody doubles as a mode marker, "AgreementEmailSend" or "KYCPLEDGEEMAIL",
        /// and may be followed by "&lt;#&gt;"-separated values. A non-null EmailDet routes a
        /// non-blank recipient through bllContractEmail and a blank one through a direct SmtpClient
        /// send. A null EmailDet sends only to a non-blank recipient, through SmtpClient with To,
        /// CC and BCC lists.
        /// </summary>
        public string SendAccountEmail(string FileName, string tcClientcode, string mToEmailId, string tcmessage, string tcClientName, List<string> EmailDet = null, string EmailBC = "", string EmailCC = "", string lcMailBody = "")
        {

            double nMarginPayAmt = 0;
            string nMaxPayin = string.Empty;
            string lcExpirydate = string.Empty;
            int nFundRedeemCount = 0;

            EmailParameter EmailParam = new EmailParameter();
            // In KYC mode tcmessage carries a date string. It is saved here, before the configured
            // message can replace tcmessage, and it heads the HTML body.
            if (lcMailBody == "KYCPLEDGEEMAIL")
                lcExpirydate = tcmessage;

            // Unpacks only when there are four or more parts. Example:
            // "AgreementEmailSend<#>2500<#>X<#>3" leaves lcMailBody as "AgreementEmailSend",
            // nMarginPayAmt 2500, nMaxPayin "X" and nFundRedeemCount 3. With fewer parts
            // lcMailBody stays whole. These conversions run before the try block, so a non-numeric
            // part throws FormatException straight to the caller, with no logging.
            string[] bodyContents = lcMailBody.Split(new string[] { "<#>" }, StringSplitOptions.None);
            if (bodyContents != null && bodyContents.Length >= 4)
            {
                lcMailBody = bodyContents[0];
                nMarginPayAmt = Convert.ToDouble(bodyContents[1]);
                nMaxPayin = bodyContents[2];
                nFundRedeemCount = Convert.ToInt32(bodyContents[3]);
            }

            // Starts as the success text; only the failure handling below changes it to anything
            // else.
            string lcResult = "Email sent successfully";
            DataTable lcCompanyName = new DataTable();
            EmailLog Log = new EmailLog();
            string lcFromEmail = string.Empty;
            string lcSubject = string.Empty;
            string lcBody = string.Empty;
            string[] lcEmailFiles = new string[1];
            string[] mccEmail = new string[1];
            string[] mBccEmail = new string[1];
            bool lbInternet = false;
            // Substring needs a FinancialYear of at least four characters; a shorter value throws
            // before any mail is attempted.
            string lcBranchPticklist = CurrentUser.FinancialYear.Substring(0, 4);

            // A non-blank "AccountOpening" config value replaces tcmessage in every mode. In KYC
            // mode the date is already saved in lcExpirydate by this point.
            if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "AccountOpening")))
                tcmessage = bllBase.WebConfigVal(CurrentUser, "AccountOpening");

            lcBody = tcmessage;

            lcEmailFiles[0] = FileName;


            try
            {
                // A non-null EmailDet selects this branch. Its contents are only passed on to
                // MarginEmailDetails.
                if (EmailDet != null)
                {

                    bllBase.WriteLog(Constants.ExceptionLog, "sending email : ", Constants.app_Name, true, true);

                    // The subject depends only on the mode marker. Any other lcMailBody, including
                    // plain text, gets the account-opening-form subject.
                    if (lcMailBody == "AgreementEmailSend")
                        lcSubject = "Please sign your copies of the attached agreement and return the same to us at your earliest";
                    else if (lcMailBody == "KYCPLEDGEEMAIL")
                        lcSubject = "e-Kyc and Upgradation of Trading account to Pledge & Accessibility.";
                    else
                        lcSubject = "Please sign your copies of the attached account opening form and return the same to us at your earliest";

                    // The config value wins again here. Only without it does agreement mode build
                    // its body from the unpacked values; for example, nFundRedeemCount 3 reads
                    // "Bank account details of 3 banks". Other modes get a one-line text.
                    if (!string.IsNullOrWhiteSpace(bllBase.WebConfigVal(CurrentUser, "AccountOpening")))
                        tcmessage = bllBase.WebConfigVal(CurrentUser, "AccountOpening");
                    else if (lcMailBody == "AgreementEmailSend")
                    {
                        tcmessage = "<br><br>Dear " + tcClientName + "  <br> " +
                              "<br> " +
                              "Thank you for your interest in " + nMarginPayAmt + " Mutual Fund Investment Service. <br>" +
                              "Here are the details of the agreement/s and other documents for your perusal:<br> " +
                               "<br>  " +
                                "1. Agreement form to be filled and signed by all associated parties for any further cash needs of " + nMaxPayin + "\n<br>" +
                                "2. Bank account details of " + nFundRedeemCount + " banks for MF redemption credit<br>" +
                                 "<br>  " +
                                  "Both the attachments are requested to be fully filled and returned to us in the given time frame so as to avoid inconvenience.<br>" +

                                  "<br> " +
                                  "If you have any questions, need any clarification, please feel free to reply to this email.<br>" +
                                  "<br>  " +
                                  "We look forward to serving you.<br>  " +
                                  "<br>  " +
                                  "Best regards,<br>  " +
                                   "<br>  " +
                                  "Team " + CurrentUser.CompanyName + "";
                    }
                    else
                    {
                        tcmessage = "Please find attached your account opening documents.";
                    }

                    lcBody = tcmessage;

                    // A non-blank recipient goes through bllContractEmail, with the sender address
                    // looked up for the client. Agreement mode passes null for the attachment;
                    // every other mode attaches FileName.
                    if (!string.IsNullOrWhiteSpace(mToEmailId))
                    {
                        try
                        {
                            // The sender address is looked up from the client code, so mail for
                            // different clients can come from different addresses.
                            lcFromEmail = new dalSegmentClosure(CurrentUser).getFromEmailId(tcClientcode);
                            bllBase.WriteLog(Constants.ExceptionLog, "lcFromEmail : " + lcFromEmail, Constants.app_Name, true, true);
                            bllBase.WriteLog(Constants.ExceptionLog, "ToEmail : " + mToEmailId, Constants.app_Name, true, true);
                            bllBase.WriteLog(Constants.ExceptionLog, "BCC-Email : " + EmailBC, Constants.app_Name, true, true);
                            bllBase.WriteLog(Constants.ExceptionLog, "CC-Email : " + EmailCC, Constants.app_Name, true, true);

                            if (lcMailBody == "AgreementEmailSend")
                                new bllContractEmail(CurrentUser).SendSingleEmail("", lcFromEmail, mToEmailId, lcSubject, lcBody, true, null, null, EmailBC, EmailCC, "", "", 0, "", "AccountOpening");
                            else
                                new bllContractEmail(CurrentUser).SendSingleEmail("", lcFromEmail, mToEmailId, lcSubject, lcBody, true, null, FileName, EmailBC, EmailCC, "", "", 0, "", "AccountOpening");
                            // MarginEmailDetails records delivery with status 0 only outside
                            // agreement and KYC modes. The failure path below records -1 under the
                            // same conditions.
                            if (lcMailBody != "AgreementEmailSend")
                                if (lcMailBody != "KYCPLEDGEEMAIL")
                                    if (EmailDet != null)
                                        new dalMarginStatus(CurrentUser).MarginEmailDetails(tcClientcode, FileName, mToEmailId, 0, EmailDet, "AccountOpening", 0);
                        }
                        catch (Exception exemail)
                        {
                            // Only an exception whose message contains this text is raised again.
                            // Any other send error is logged as -1, and the method returns the
                            // failure text.
                            if (exemail.Message.Contains("failure in sending email"))
                                throw new Exception("failure in sending email");

                            if (lcMailBody != "AgreementEmailSend")
                                if (lcMailBody != "KYCPLEDGEEMAIL")
                                    if (EmailDet != null)
                                        new dalMarginStatus(CurrentUser).MarginEmailDetails(tcClientcode, FileName, mToEmailId, -1, EmailDet, "AccountOpening", 0);
                            // The caught failure becomes the return value, and the outer catch
                            // does not run for it.
                            lcResult = "failure in sending email";
                        }

                    }
                    else
                    {
                        // A blank recipient here leads to a direct SMTP send configured from
                        // web.config.
                        bllBase.WriteLog(Constants.ExceptionLog, "Mail from Local", Constants.app_Name, true, true);
                        lcFromEmail = new dalSegmentClosure(CurrentUser).getFromEmailId(tcClientcode);
                        SmtpClient client = new SmtpClient();
                        // OpenWebConfiguration is given HttpContext.Current's application path, so
                        // this path works only inside an HTTP request; outside one, the access
                        // throws.
                        Configuration configurationFile = WebConfigurationManager.OpenWebConfiguration(HttpContext.Current.Request.ApplicationPath);
                        // The SMTP settings are found by position, not by name. The first section
                        // group under system.net and its first section must be the SMTP section,
                        // or the cast throws InvalidCastException.
                        SmtpSection section = (SmtpSection)configurationFile.GetSectionGroup("system.net").SectionGroups[0].Sections[0];
                        MailMessage message = new MailMessage();
                        message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                        message.From = new MailAddress(lcFromEmail.Trim());
                        // Split the string of "toaddress" to a list of email address
                        string[] toaddress = mToEmailId.Split(new string[] { ";" }, StringSplitOptions.None);
                        // Entries that are blank after trimming are skipped, and each entry is
                        // logged whether or not it was added.
                        for (int j = 0; j < toaddress.Length; j++)
                        {
                            if (toaddress[j].ToString().Trim() != string.Empty)
                                message.To.Add(new MailAddress(toaddress[j].ToString()));

                            bllBase.WriteLog(Constants.ExceptionLog, "to address" + toaddress[j].ToString(), Constants.app_Name, true, true);
                        }

                        // On this path the priority is High and the body is sent as plain text,
                        // whatever the mode.
                        message.Priority = MailPriority.High;
                        message.Subject = lcSubject;
                        message.Body = lcBody;
                        message.IsBodyHtml = false;

                        client.DeliveryMethod = SmtpDeliveryMethod.Network;
                        client.Host = section.Network.Host;
                        client.Port = section.Network.Port;
                        bool sslport = false;
                        // SSL is switched on only for port 465. Any other configured port, such as
                        // 587, sends without EnableSsl.
                        if (section.Network.Port == 465)
                        {
                            sslport = true;
                        }
                        client.EnableSsl = sslport;

                        // FileName is always attached on this path, unlike the path below, which
                        // checks it first.
                        Attachment attach = new Attachment(FileName);
                        message.Attachments.Add(attach);
                        client.Send(message);
                        lbInternet = true;
                        if (lbInternet)
                            lcResult = "Email sent successfully";
                        string Lcemailsend = string.Empty;
                    }
                }
                else
                {
                    // With EmailDet null, mail goes out only for a non-blank recipient. Otherwise
                    // the block is skipped and lcResult keeps its initial value.
                    try
                    {
                        if (!string.IsNullOrWhiteSpace(mToEmailId))
                        {
                            bllBase.WriteLog(Constants.ExceptionLog, "Mail From Server Else", Constants.app_Name, true, true);

                            lcSubject = "New Account Document Setup";
                            lcFromEmail = new dalSegmentClosure(CurrentUser).getFromEmailId(tcClientcode);
                            // Nothing sets host or port on this SmtpClient, so the parameterless
                            // constructor takes them from the application's mail settings.
                            SmtpClient client = new SmtpClient();
                            MailMessage message = new MailMessage();
                            message.DeliveryNotificationOptions = DeliveryNotificationOptions.OnFailure;
                            message.From = new MailAddress(lcFromEmail.Trim());
                            // Split the string of "toaddress" to a list of email address

                            string[] lcEmailIds = mToEmailId.Split(new string[] { ";" }, StringSplitOptions.None);
                            for (int j = 0; j < lcEmailIds.Length; j++)
                            {
                                if (lcEmailIds[j].ToString().Trim() != string.Empty)
                                    message.To.Add(new MailAddress(lcEmailIds[j].ToString()));
                            }
                            if (!string.IsNullOrWhiteSpace(EmailBC))
                            {
                                lcEmailIds = EmailBC.Split(new string[] { ";" }, StringSplitOptions.None);
                                for (int j = 0; j < lcEmailIds.Length; j++)
                                {
                                    if (lcEmailIds[j].ToString().Trim() != string.Empty)
                                        message.Bcc.Add(new MailAddress(lcEmailIds[j].ToString()));
                                }
                            }
                            if (!string.IsNullOrWhiteSpace(EmailCC))
                            {
                                lcEmailIds = EmailCC.Split(new string[] { ";" }, StringSplitOptions.None);
                                for (int j = 0; j < lcEmailIds.Length; j++)
                                {
                                    if (lcEmailIds[j].ToString().Trim() != string.Empty)
                                        message.CC.Add(new MailAddress(lcEmailIds[j].ToString()));
                                }
                            }
                            bllBase.WriteLog(Constants.ExceptionLog, "lcFromEmail : " + lcFromEmail, Constants.app_Name, true, true);
                            bllBase.WriteLog(Constants.ExceptionLog, "ToEmail : " + mToEmailId, Constants.app_Name, true, true);
                            bllBase.WriteLog(Constants.ExceptionLog, "BCC-Email : " + EmailBC, Constants.app_Name, true, true);
                            bllBase.WriteLog(Constants.ExceptionLog, "CC-Email : " + EmailCC, Constants.app_Name, true, true);
                            // KYC mode sends the HTML built below and prepares an EmailParameter
                            // for the email log. Other modes send plain text.
                            if (lcMailBody == "KYCPLEDGEEMAIL")
                            {
                                message.Priority = MailPriority.High;
                                lcSubject = "e-Kyc Completion Request for your account with " + CurrentUser.CompanyName;
                                message.Subject = lcSubject;


                                // The markup concatenates lcExpirydate, tcClientName,
                                // tcClientcode, CurrentUser.CompanyName and
                                // CurrentUser.CompanyWebsite.
                                var emailContentBuilder = new StringBuilder();

                                emailContentBuilder.Append(@"<div class='main'>");

                                emailContentBuilder.Append(@"<div class='content'>");
                                emailContentBuilder.Append(@"<div class='EmailContent'>
                                                                                <div id='content'>
     " + @"<tr></tr>
                   <div id='newsletter'>
                      <!-- Header: begin --> " + @"<tr></tr>" + @"<tr>
                  
                            
                            <td height='11'></td>
                          </tr>
                          <tr>
                           
                            <td height='11'></td>
                          </tr>
                        </tbody></table>
                            
                            <p style='margin:4px 0;'>" + lcExpirydate + @"</p>
                            <p style='margin:4px 0;'>To,</p>
                               <p style='margin:4px 0;'><b>" + tcClientName + ",</b></p>" +

                           "<p style='margin:4px 0;'><b>Ref: Your account with " + CurrentUser.CompanyName + "(Client Code - " + tcClientcode + ").</b></p>" +

                      @"<!--<p style='margin:8px 0;'>We thank you for the confidence you have reposed in " + CurrentUser.CompanyName + @", 
                      and hope our services have been both convenient and error-free. Please allow us to take this opportunity to present our most recent service innovation, 
                      your integrated investment account with " + CurrentUser.CompanyName + @".</p>
                           <p style='margin:8px 0;'>Your investment account will connect your trading account with " + CurrentUser.CompanyName + @" with your multiple 
                      bank accounts, DMAT account and your mutual fund account with a bank as your self clearing member.</p>" +
 @"<p style='margin:8px 0;'>In Detail the various accounts in your investment account will work as follows.</p>" +
@"<table style='margin:8px 0;'>
  <tr>
      <td></td>
      <td>
          <table>  
              <tr>
                  <td><b>1. Trading Account:</b></td>
              </tr>
  
           </table> 
        </td>
  </tr>
  <tr>
      <td>
          <table>
              <tr>
                  <td width='10%'> a.</td>
                  <td>The bank account that you had designated as your demat settlement account will be linked to the exchange as your clearing bank account.</td>
              </tr>
          </table> 
      </td>
  </tr>
  <tr>
      <td>
          <table>
              <tr>
                  <td width='10%'> b.</td>
                  <td>The trading account opened with " + CurrentUser.CompanyName + @" will be your trading account with the exchanges.</td>
              </tr>
          </table> 
      </td>
  </tr>
  <tr>
      <td>
          <table>
              <tr>
                  <td width='10%'> c.</td>
                  <td>Login facility (intranet as well as website) will enable you to view the same.</td>
              </tr>
          </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                <td></td>
              </tr>
               <tr>
                  <td><b>2. Bank Account:</b></td>
              </tr>
  
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> a.</td>
                  <td>None of your bank accounts with " + CurrentUser.CompanyName + @" will be made operational in a manner that would disturb your day to day course of business.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> b.</td>
                  <td>The trading account with " + CurrentUser.CompanyName + @" will be connected to your bank account to facilitate all your financial settlements should you desire the same.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> c.</td>
                  <td>The security deposit that you have with " + CurrentUser.CompanyName + @" on your account will be invested in your bank so as so as to earn interest over the normal rate through the fixed deposit route. These will be auto renewed subject to the availability of sufficient balances. You in fact will be entitled to interest on your broking deposits.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> d.</td>
                  <td>The liabilities on your trading account will be transferred in real time to your bank account with " + CurrentUser.CompanyName + @" should you so desire.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table> <tr><td></td></tr>
              <tr>
                  <td width='10%'><b>3.   DMAT Account:</b></td>
              </tr> 
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> a.</td>
                  <td>	Your DMAT account that you have with " + CurrentUser.CompanyName + @" will work in the normal manner.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> b.</td>
                  <td>You will also have the facility of autopledge (although this will not be mandatory). Should you so desire, you will have the facility to instruct us to autopledge all the securities in your trading account.</td>
              </tr>   
           </table> 
      </td>
  </tr>
</table>

<p style='margin:8px 0;'>All these above facilities will enable you to manage your limited assets with a greater degree 
of flexibility.</p>" +





 @"<tr>
                    <td>
                        <span style='font-weight:bold;margin: 4px 0'>Introduction :</span>
                    </td>
                </tr> 

 <table style='margin:4px 0;'>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> </td>
                  <td>This is Your service innovation - the Integrated Investment Account with " + CurrentUser.CompanyName + @". In its simplest form, it integrates all your investment services with " + CurrentUser.CompanyName + @", and the Exchange; into one 
                        account operating from " + CurrentUser.CompanyName + @"; connecting Trading, your Deposit Account, the Demat account and your Mutual Fund (MF) account.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> </td>
                  <td>A brief functional description of how the account will work is also enclosed along with this note. In Detail the various accounts in your investment account will work as follows.</td>
              </tr>   
           </table> 
      </td>
  </tr>
</table>" +

@"<table style='margin:8px 0;'>
  <tr>
      <td></td>
      <td>
          <table>  
              <tr>
                  <td><b>1. Trading Account:</b></td>
              </tr>
  
           </table> 
        </td>
  </tr>
  <tr>
      <td>
          <table>
              <tr>
                  <td width='10%'> a.</td>
                  <td>The bank account that you had designated as your demat settlement account will be linked to the exchange as your clearing bank account.</td>
              </tr>
          </table> 
      </td>
  </tr>
  <tr>
      <td>
          <table>
              <tr>
                  <td width='10%'> b.</td>
                  <td>The trading account opened with " + CurrentUser.CompanyName + @" will be your trading account with the exchanges.</td>
              </tr>
          </table> 
      </td>
  </tr>
  <tr>
      <td>
          <table>
              <tr>
                  <td width='10%'> c.</td>
                  <td>Login facility (intranet as well as website) will enable you to view the same.</td>
              </tr>
          </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                <td></td>
              </tr>
               <tr>
                  <td><b>2. Bank Account:</b></td>
              </tr>
  
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> a.</td>
                  <td>None of your bank accounts with " + CurrentUser.CompanyName + @" will be made operational in a manner that would disturb your day to day course of business.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> b.</td>
                  <td>The trading account with " + CurrentUser.CompanyName + @" will be connected to your bank account to facilitate all your financial settlements should you desire the same.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> c.</td>
                  <td>The security deposit that you have with " + CurrentUser.CompanyName + @" on your account will be invested in your bank so as so as to earn interest over the normal rate through the fixed deposit route. These will be auto renewed subject to the availability of sufficient balances. You in fact will be entitled to interest on your broking deposits.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> d.</td>
                  <td>The liabilities on your trading account will be transferred in real time to your bank account with " + CurrentUser.CompanyName + @" should you so desire.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table> <tr><td></td></tr>
              <tr>
                  <td width='10%'><b>3.   DMAT Account:</b></td>
              </tr> 
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> a.</td>
                  <td>	Your DMAT account that you have with " + CurrentUser.CompanyName + @" will work in the normal manner.</td>
              </tr>   
           </table> 
      </td>
  </tr>
  <tr>
      <td>
           <table>
              <tr>
                  <td width='10%'> b.</td>
                  <td>You will also have the facility of autopledge (although this will not be mandatory). Should you so desire, you will have the facility to instruct us to autopledge all the securities in your trading account.</td>
              </tr>   
           </table> 
      </td>
  </tr>
</table>

<p style='margin:8px 0;'>All these above facilities will enable you to manage your limited assets with a greater degree 
of flexibility.</p>" +





@"  <span style='font-weight:bold;margin: 4px 0'><b>e.KYC and Pledge & Accessibility for Physical shares in your demat Account</b></span> 
                        <div style='line-height: 1.2; Font-size:15px; color: Black; font-family:calibri'>
                              <p>You may note that similar to the settlement account, your demat account is also auto 
                                    pledged to enable you shortsell against your demat account. This will work
                                     in a manner where, at the end of the day, your effective demat holdings 
                                     will be summed, and that much quantity will be pledged with the exchange EOD on 
                                     a particular ISIN.</p>
                              </p>
                           <p><br>The procedures for e-Kyc and Pledge & Accessibility for physical shares 
                                    in your demat Account are attached below:</p>
                           </p>
                           <table border='1' cellspacing='0'>
                                 <tbody>
                                    <tr>
                                       <th width='15%'>Segment</th>
                                       <th width='30%'>Advantage</th>
                                       <th width='25%'>Procedures For e-Kyc</th>
                                       <th width='30%'><div align='left'>Procedures For Pledge & Accessibility</div></th>
                                    </tr>
                                    <tr style='color: Black; font-family:calibri;font-size:0.88em'>
                                       <td >Equity Cash</td>
                                       <td>Increases collateral value, effective margins and trading limit</td>
                                       <td>
                                          <ul>
                                             <li>You are required to sign upon the PIS/e-Kyc forms available with us and send to us for processing. In the alternative, you can also appoint us as POA and operate your DMAT A/c directly.</li>
                                             <li><span style='font-weight:bold;'>ATTENTION: </span> Please note that we have two type of demat account.</li>
                                             <li> a)  CDSL demat account will be marked to Epledge enabled</li>
                                             <li> b) NSDL demat account will be marked POA enabled</li>
                                          </ul>
                                       </td>
                                       <td>
                                          <ul>
                                             <li>a)  CDSL demat account will be marked to Epledge enabled</li>
                                             <li>b) NSDL demat account will be marked POA enabled <span style='float: right; font-weight:bold;'>......more</span></li> 
                                          </ul>
                                       </td>
                                    </tr>
                                 </tbody></table>
                           </p>
                           <table width='580' border='1' cellspacing='0' cellpadding='0'>
                                 <tbody>
                                    <tr style='font-weight:bold;'>
                                       <td>Segment</td>
                                       <td>Advantage</td>
                                       <td>Procedures For e-Kyc</td>
                                       <td>Procedures For Pledge & Ease of Access</td>
                                    </tr>
                                    <tr style='font-weight:bold;'>
                                       <td>Equity Cash</td>
                                       <td>Increases collateral value, effective margins and trading limit</td>
                                       <td>
                                          <ul><li>You are required to sign upon the PIS/e-Kyc forms available with us and send to us for processing. In the alternative, you can also appoint us as POA and operate your DMAT A/c directly.</li>
                                          <li>Please note that we have two type of demat account.</li>
                                          <li> a)  CDSL demat account will be marked to Epledge enabled</li>
                                          <li> b) NSDL demat account will be marked POA enabled</li>
                                          </ul>
                                            
                                       </td>
                                       <td>
                                          <ul>
                                          <li>a)  CDSL demat account will be marked to Epledge enabled</li>
                                          <li>b) NSDL demat account will be marked POA enabled</li>
                                          </ul>                                        
                                       </td>
                                    </tr>
                                 </tbody>
                           </table>

                           <p style='margin:8px 0;'>In order to enable all the above facilities, certain forms are required to be filled 
                                 and signed and revert back. They are - </p>
                           </p>

                           <ul>
                              <li style='line-height: 25px'>Accessibility/Pledge Instruction letter signed by all the persons.</li>
                              <li style='line-height: 25px'>PIS forms/eKYC forms</li>
                              <li style='line-height: 25px'>Margin pledge request form: Request for for creation, modification, closure 
                                    of Margin pledge. (Only if you have designated your DMAT account as a funding source)</li>                         
                           </ul>
                           <br>
                           <span style='font-weight:bold;margin: 4px 0'>Contact us:</span>
                           <p style='font-weight:bold;margin: 8px 0'>If you have any questions with respect to this change, please feel free to reply to this email or send us an email at support@" + CurrentUser.CompanyName + @".com</p>
                              

          " + @"<tr></tr>
                      <tr>
                       
                        <td height='11'></td>
                      </tr>
                    </tbody></table>

        " + @"<tr></tr>
          <!-- Mail Body - End -->

      </div> 

    </td>
  </tr>
</tbody></table>
   <!-- create account - end -->
<table width='100%' border='0' cellspacing='0' cellpadding='1'>
          <tbody><tr>
            <td height='10'>&nbsp;</td>
          </tr>
        </tbody></table>
  </div>
  
  
  <!-- live markets - begin -->
              
            </div>
            


  </div>" +
  @"<div class='footer'>
<table width='1000' border='0' align='left' cellpadding='0' cellspacing='0' bgcolor='#FFFFFF' >
<tr>
</tr>
<tr></tr>
                        <tbody><tr>
            <th width='300' class='dark' align='center' style='color: Black'><font size='2'><b>For any assistance please write to</b></th>
            <th width='80' class='dark' align='center' style='color: Black; font-size:15px;font-weight:normal;'><font size='2'><b>or</b></th>
            <th width='300' class='dark' align='center' style='color: Black'><font size='2'><b>Download the BSE STARMF digital India Mobile App</b></th>            
          </tr>
          <tr>
            <td class='light' align='center'><font size='2'><b><a href='mailto:mfsupport@bsestar.com' target='_blank' style='color: Black; font-size:15px; font-family:calibri;'>mfsupport@bsestar.com</a></b></font></td>
            <td class='light' align='center'></td>
            <td align='center'><a href='https://play.google.com/store/apps/details?id=com.bseindia.bsestarmf' target='_blank'><img alt='Get it on Google Play' src='" + CurrentUser.CompanyWebsite + @"/images/google-play.png' alt='Google Play Store'></a></td>
            
          </tr>
          <tr>
            <td class='light' align='center'><font size='2' color='#858585'  face='Arial, Helvetica, sans-serif'> <span style='color: Black; font-family:calibri;font-size:15px;'></span></font></td>
            <td class='light' align='center'></td>
            <td align='center'></td>
            
            
          </tr><tr><td align='center'><a href='" + CurrentUser.CompanyWebsite + @"/mfmedia/BSE_STAR_MF_FAQS.pdf' target='_blank'><img src='" + CurrentUser.CompanyWebsite + @"/images/faq.jpg' alt='FAQ'></a></td>
<td align='center'></td>

<td align='center'><a href='https://apps.apple.com/in/app/bsestarmf-digitalindia/id1469601243' target='_blank'><img alt='Get it on iTunes' src='" + CurrentUser.CompanyWebsite + @"/images/apple-store.png' alt='Get it on iTunes'></a></td>
</tr>
                        <tr>
            <td colspan='2' class='dark' align='center' style='color: Black;'> <span style='color: Black; font-family:calibri; font-size:16px;'><b>Copyright &copy; 2022, BSE Limited. Disclaimer | Privacy Policy | Terms & Conditions</b></font></td>            
          </tr>
                       <tr height='20'></tr>        
                        </tbody></table>

                        
<table width='1000' border='0' align='left' cellpadding='0' cellspacing='0' bgcolor='#FFFFFF' >
<tr>
</tr>
<tr></tr>
                     <!-- Rows - End -->
                     <!-- Bottom Navigation - Begin -->
                     <!-- Bottom Navigation - End -->
                  <!--</tbody></table>-->
               <!-- Footer - End -->
          <!--</table> Master Table  End -->
      <!--</body>-->
  <!--</html></table>-->  
  
  
</div>
  <!-- Footer - End -->

  <!-- Footer - End -->
  </div></div></div>");

                                // Assuming emailContentBuilder is a StringBuilder containing HTML content
                                string emailContent = emailContentBuilder.ToString();
                                // The HTML replaces the body, and IsBodyHtml must be true for mail
                                // clients to render it as HTML.
                                message.Body = emailContent;
                                message.IsBodyHtml = true;

                                // Only KYC mode fills these fields. Other modes log the bare
                                // EmailParameter created at the top, with only SendStatus set.
                                EmailParam = new EmailParameter();
                                EmailParam.ToAddress = mToEmailId;
                                EmailParam.CcAddress = EmailCC;
                                EmailParam.BccAddress = EmailBC;
                                EmailParam.Subject = lcSubject;
                                EmailParam.Message = "";
                                EmailParam.AttachmentPath = "";
                                EmailParam.Category = "AccountOpening";
                                EmailParam.ClientCode = tcClientcode;
                                EmailParam.SendStatus = "S";
                                EmailParam.ReportCode = "EKYCPLEDGE";
                                // tcmessage must match Constants.DateFormat exactly under en-US
                                // rules. Otherwise ParseExact throws FormatException, which the
                                // catch below logs as status "F" before rethrowing.
                                EmailParam.TransactionDate = DateTime.ParseExact(tcmessage, Constants.DateFormat, new System.Globalization.CultureInfo("en-US"));
                            }
                            else
                            {
                                // In the other modes, a non-blank tcmessage becomes the subject
                                // and a non-blank lcMailBody becomes the body. Otherwise the fixed
                                // subject stays, and the body is lcBody, which holds tcmessage
                                // from earlier.
                                message.Priority = MailPriority.High;
                                if (!string.IsNullOrWhiteSpace(tcmessage))
                                    lcSubject = tcmessage;

                                message.Subject = lcSubject;

                                if (!string.IsNullOrWhiteSpace(lcMailBody))
                                    lcBody = lcMailBody;

                                message.Body = lcBody;
                                message.IsBodyHtml = false;


                            }

                            client.DeliveryMethod = SmtpDeliveryMethod.Network;



                            // The attachment is added only for a non-blank FileName, so this path
                            // can send a message with no attachment.
                            if (!string.IsNullOrWhiteSpace(FileName))
                            {
                                Attachment attach = new Attachment(FileName);
                                message.Attachments.Add(attach);
                            }

                            // Send is synchronous. An SMTP error jumps to the catch below before
                            // the log call, so a failed send writes no "S" entry.
                            client.Send(message);
                            lbInternet = true;
                            if (lbInternet)
                                lcResult = "Email sent successfully";

                            // Every mode that reaches this line is logged with "S".
                            EmailParam.SendStatus = "S";
                            string lcMarginStatus = new bllSMS(CurrentUser).InsertEmailLogDtls(EmailParam);


                        }
                    }
                    catch (Exception exSendMail)
                    {
                        // The rethrow below hands the exception to the outer catch, which writes
                        // it to the log again and, in KYC mode, records status "F" a second time.
                        bllBase.WriteLog(Constants.ExceptionLog, exSendMail.Message + "" + exSendMail.StackTrace, Constants.app_Name, true, true);

                        if (lcMailBody == "KYCPLEDGEEMAIL")
                        {
                            EmailParam.SendStatus = "F";
                            string lcMarginStatus = new bllSMS(CurrentUser).InsertEmailLogDtls(EmailParam);
                        }

                        throw exSendMail;
                    }
                }
            }
            catch (Exception ex)
            {
                // Catches failures from both branches, including the direct SMTP path under
                // EmailDet and rethrows from the inner catch.
                bllBase.WriteLog(Constants.ExceptionLog, ex.Message + "" + ex.StackTrace, Constants.app_Name, true, true);

                if (lcMailBody == "KYCPLEDGEEMAIL")
                {
                    EmailParam.SendStatus = "F";
                    string lcMarginStatus = new bllSMS(CurrentUser).InsertEmailLogDtls(EmailParam);
                }
                // Only errors recognised by ErrorHelper reach the caller. All others are
                // written to the log, and the failure text is returned.
                lcResult = "failure in sending email";
                // The new exception carries only the original message.
                if (DAL.ErrorHelper.HasError(ex.Message))
                    throw new Exception(ex.Message);
            }
            // Returns the success text when sending finished or was skipped, and the failure text
            // when an error was caught and not rethrown.
            return lcResult;
        }

    }
}
