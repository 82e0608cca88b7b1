/*
 * Supplies the business-layer reads and the save for client re-KYC change requests. Each public
 * getter asks a new DalREkyc for a DataTable or DataSet, maps the rows to model objects through
 * BLLConverter, serializes each list with Compressor.ExeByte, and packs the lists into one
 * clsZipFile through AddCollection and Execute. Every DAL object is built with the modUser given
 * to the constructor, so that user is the one piece of state shared by all calls on an instance.
 * When a query returns no rows, the empty list created up front is serialized instead, so the
 * caller still gets one entry per list. PDF documents come back as raw file bytes read from the
 * download folder, and video documents are written to that folder and returned as a URL under the
 * site's Download path.
 */
using System;
using System.Data;
using Model;
using DAL;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Web;

namespace BLL
{
    public class EkycService : BllDisposable
    {
        /// <summary>
        /// User context passed to every DalREkyc this class creates. It is set once in the
        /// constructor and not changed afterwards.
        /// </summary>
        private readonly modUser CurrUserObj;

        public EkycService(modUser currUserObj)
        { CurrUserObj = currUserObj; }

        /// <summary>
        /// All filter arguments go unchanged to DalREkyc.getEkycMainDetails, which decides how
        /// tcEntireDate relates to dtStart and dtEnd. The result always holds exactly one
        /// serialized list, which is empty when the table is null or has no rows.
        /// </summary>
        public clsZipFile getEkycMainDetails(bool tcEntireDate, DateTime dtStart, DateTime dtEnd, string FirmNumber, string tcReqType, string tcClientCode, string crequeststatus, string cesignedstatus)
        {
            List<ListContainer> _Result = new List<ListContainer>();
            DataTable dtResult = new DataTable();
            List<REkycSC> listMainEkyc = new List<REkycSC>();
            // Replaces the empty DataTable created above. That placeholder is never read.
            dtResult = new DalREkyc(CurrUserObj).getEkycMainDetails(tcEntireDate, dtStart, dtEnd, FirmNumber, tcReqType, tcClientCode, crequeststatus, cesignedstatus);
            if (dtResult != null && dtResult.Rows.Count > 0)
                listMainEkyc = Load_EKYC_List(dtResult);

            // Only one collection is packed here, so a reader of the zip takes the first entry as
            // the request list.
            _Result = Compressor.AddCollection(
                     Compressor.ExeByte<List<REkycSC>>(listMainEkyc, "")
                    );

            return Compressor.Execute(_Result);
        }
        /// <summary>
        /// Returns null for zero rows, but the caller only calls it when rows exist, so the null is
        /// never serialized. Each item is flagged IsReadOnly, and the client photo is read as a
        /// byte array from the row.
        /// </summary>
        private List<REkycSC> Load_EKYC_List(DataTable dt)
        {
            List<REkycSC> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new REkycSC
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, "cclientcode"),
                    FIBSACCT = BLLConverter.GetString(dr, "fibsacct"),
                    CPANNUMBER = BLLConverter.GetString(dr, "cpannumber"),
                    CMOBILENUMBER = BLLConverter.GetString(dr, "cmobilenumber"),
                    CEMAILADDRESS = BLLConverter.GetString(dr, "cemailaddress"),
                    CREQUESTTYPE = BLLConverter.GetString(dr, "crequesttype"),
                    NEKYCDOUCMENTNO = BLLConverter.GetInt32(dr, "nekycdoucmentno"),
                    COL1 = BLLConverter.GetString(dr, "col1"),
                    dDATEOFBIRTH = BLLConverter.GetDateTime(dr, "ddateofbirth"),
                    ClientPhoto = BLLConverter.GetByte(dr, "clientphoto"),
                    CFIRMNUMBER = BLLConverter.GetString(dr, "cfirmnumber"),
                    CESIGNDONEBY = BLLConverter.GetString(dr, "cesigndoneby"),
                    IsReadOnly = true

                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Same pattern as getEkycMainDetails. The DAL filters by client code, e-KYC document
        /// number and document type, and the result carries a single list of DocUploadedSC.
        /// </summary>
        public clsZipFile getEkycDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            List<ListContainer> _Result = new List<ListContainer>();
            List<DocUploadedSC> listDocEkyc = new List<DocUploadedSC>();
            DataTable dtResult = new DataTable();
            dtResult = new DalREkyc(CurrUserObj).getEkycDocDetails(Clientcode, EkycDocNo, DocType);
            if (dtResult != null && dtResult.Rows.Count > 0)
            {
                listDocEkyc = Load_EKYC_Doc_List(dtResult);
            }

            _Result = Compressor.AddCollection(
                     Compressor.ExeByte<List<DocUploadedSC>>(listDocEkyc, "")
                    );

            return Compressor.Execute(_Result);
        }
        private List<DocUploadedSC> Load_EKYC_Doc_List(DataTable dt)
        {
            List<DocUploadedSC> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                // Calls the DataRow overload of the same name further down. The compiler picks it
                // by argument type, so each row goes through that single-row mapper, which may
                // also write a video file to disk.
                retList = dt.Rows.Cast<DataRow>().Select(dr => Load_EKYC_Doc_List(dr)).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Returns a clsZipFile with default fields when GetFilepath gives an empty string.
        /// Otherwise the zip name is the file name alone, without folders, and the payload is the
        /// whole file read into memory. File.ReadAllBytes throws if the returned path does not
        /// point to a readable file.
        /// </summary>
        public clsZipFile getEkycpdfDocDetails(string Clientcode, int EkycDocNo, string DocType)
        {
            clsZipFile _erpfiles = new clsZipFile();
            string filepath = GetFilepath(Clientcode, EkycDocNo, DocType);
            if (filepath != "")
            {
                _erpfiles = new clsZipFile
                {
                    ZipName = Path.GetFileName(filepath),
                    ZipStream = File.ReadAllBytes(filepath)
                };

            }
            return _erpfiles;

        }

        /// <summary>
        /// Makes sure the download folder exists, then passes it to the DAL together with the
        /// request keys. Whatever path string the DAL returns is handed back unchanged, and the
        /// caller treats an empty string as having no document.
        /// </summary>
        private string GetFilepath(string Clientcode, int EkycDocNo, string DocType)
        {
            // The same getDownloadPath call, with the same arguments, is used in GetVideoUrl.
            // Files for PDFs and videos therefore end up in one folder.
            string retPath = bllBase.getDownloadPath("", false);

            if (!Directory.Exists(retPath))
            {
                DirectoryInfo dInfo = Directory.CreateDirectory(retPath);
            }

            return new DalREkyc(CurrUserObj).getEkycpdfDocDetails(Clientcode, EkycDocNo, DocType, retPath);
        }

        /// <summary>
        /// Returns one serialized list of FormDetails built from the DAL's mobile and email query
        /// for the given request.
        /// </summary>
        public clsZipFile getMobileEmailDetails(REkycSC _EkycSC)
        {
            List<ListContainer> _Result = new List<ListContainer>();
            List<FormDetails> listMobileEmail = new List<FormDetails>();
            DataTable dtResult = new DataTable();
            dtResult = new DalREkyc(CurrUserObj).getMobileEmailDetails(_EkycSC);
            if (dtResult != null && dtResult.Rows.Count > 0)
                listMobileEmail = Load_MobileEmail_List(dtResult);

            _Result = Compressor.AddCollection(
                     Compressor.ExeByte<List<FormDetails>>(listMobileEmail, "")
                    );

            return Compressor.Execute(_Result);
        }
        /// <summary>
        /// The columns are crossed over on purpose. The cmobilenumber column fills the old-mobile
        /// field, and the cemailaddress column fills the new-email field. The remaining two fields
        /// come from their own old and new columns.
        /// </summary>
        private List<FormDetails> Load_MobileEmail_List(DataTable dt)
        {
            List<FormDetails> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new FormDetails
                {
                    COLDMOBNO = BLLConverter.GetString(dr, "cmobilenumber"),
                    CNEWMOBNO = BLLConverter.GetString(dr, "cnewmobno"),
                    COLDEMAIL = BLLConverter.GetString(dr, "coldemail"),
                    CNEWEMAIL = BLLConverter.GetString(dr, "cemailaddress"),
                    IsReadOnly = true

                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Expects the DAL to return a DataSet with at least two tables: old values in table 0 and
        /// new values in table 1. Fewer tables make the indexer throw. A null DataSet yields two
        /// empty lists. The optiontype argument is not read here.
        /// </summary>
        public clsZipFile getEkycAddressDetails(REkycSC _EkycSC, string optiontype)
        {
            List<ListContainer> _Result = new List<ListContainer>();
            List<FormDetails> listAddress = new List<FormDetails>();
            List<EkycAddressFatcaDetails> listAddressFatca = new List<EkycAddressFatcaDetails>();
            DataSet dsTemp = new DataSet();
            DataTable dtResult = new DataTable();
            dsTemp = new DalREkyc(CurrUserObj).getEkycAddressDetails(_EkycSC);
            if (dsTemp != null)
            {
                if (dsTemp.Tables[0].Rows.Count > 0)
                {
                    listAddress = Load_AddressDetails_List(dsTemp.Tables[0]);
                }
                if (dsTemp.Tables[1].Rows.Count > 0)
                {
                    listAddressFatca = Load_AddressFatcaDetails_List(dsTemp.Tables[1]);
                }
            }
            // Packed in a fixed order: old details first, then new details. A reader must take the
            // entries in that order.
            _Result = Compressor.AddCollection(

                     Compressor.ExeByte<List<FormDetails>>(listAddress, ""),
                     Compressor.ExeByte<List<EkycAddressFatcaDetails>>(listAddressFatca, "")
                     );
            return Compressor.Execute(_Result);
        }
        /// <summary>
        /// Maps the client's current, pre-change profile from table 0. This covers correspondence
        /// and permanent addresses with their proof data, occupation, family names, nationality,
        /// marital status, net worth, tax ID, birth details and annual income. Numeric fields such
        /// as the PIN codes, net worth and income go through GetInt32.
        /// </summary>
        private List<FormDetails> Load_AddressDetails_List(DataTable dt)
        {
            List<FormDetails> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new FormDetails
                {
                    CCLIENTCODE = BLLConverter.GetString(dr, "cclientcode"),
                    FIBSACCT = BLLConverter.GetString(dr, "fibsacct"),
                    COLDMOBNO = BLLConverter.GetString(dr, "cmobilenumber"),
                    COLDEMAIL = BLLConverter.GetString(dr, "coldemail"),
                    OldCCORRADDLINE1 = BLLConverter.GetString(dr, "oldCORSIADDLINE1"),
                    OldCCORRADDLINE2 = BLLConverter.GetString(dr, "oldCORSIADDLINE2"),
                    OldCCORRADDLINE3 = BLLConverter.GetString(dr, "oldCORSIADDLINE3"),
                    OldCORRCOUNTRY = BLLConverter.GetString(dr, "oldCORSICOUNTRY"),
                    OldCORRCITY = BLLConverter.GetString(dr, "oldCORSICITY"),
                    OldCORRSTATE = BLLConverter.GetString(dr, "oldCORSISTATE"),
                    OldCORRPIN = BLLConverter.GetInt32(dr, "oldCORSIPIN"),
                    OldCORRADDPROOFCODE = BLLConverter.GetString(dr, "oldCORSIADDPROOFCODE"),
                    OldCORRADDPROOFID = BLLConverter.GetString(dr, "oldCORSIADDPROOFID"),
                    OldCORRADDPROOFISSUEDT = BLLConverter.GetDateTime(dr, "olECADDPROOFEXPDT"),
                    OldCORRADDPROOFEXPDT = BLLConverter.GetDateTime(dr, "olECADDPROOFEXPDT"),
                    OldPERADDLINE1 = BLLConverter.GetString(dr, "oldPERMADDLINE1"),
                    OldPERADDLINE2 = BLLConverter.GetString(dr, "oldPERMADDLINE2"),
                    OldPERADDLINE3 = BLLConverter.GetString(dr, "oldPERMADDLINE3"),
                    OldPERCOUNTRY = BLLConverter.GetString(dr, "oldPERMCOUNTRY"),
                    OldPERCITY = BLLConverter.GetString(dr, "oldPERMCITY"),
                    OldPERSTATE = BLLConverter.GetString(dr, "oldPERMSTATE"),
                    OldPERPIN = BLLConverter.GetInt32(dr, "oldPERMPIN"),
                    OldPERADDPROOFCODE = BLLConverter.GetString(dr, "oldPERMADDPROOFCODE"),
                    OldPERADDPROOFID = BLLConverter.GetString(dr, "oldPERMADDPROOFID"),
                    OldPERADDPROOFISSUEDT = BLLConverter.GetDateTime(dr, "oldPERMADDPROOFISSUEDT"),
                    OldPERADDPROOFEXPDT = BLLConverter.GetDateTime(dr, "oldPERMADDPROOFEXPDT"),
                    OLDOCCUPATION = BLLConverter.GetString(dr, "oldoccupation"),
                    OLDOTHEROCCUPATION = BLLConverter.GetString(dr, "oldotheroccupation"),
                    OLDRESIDENTIALSTATUS = BLLConverter.GetString(dr, "oldResidentialstatus"),
                    OLDFATHERSPOUSE = BLLConverter.GetString(dr, "oldfatherorspouse"),
                    OLDFATHERSPOUSEPREFIX = BLLConverter.GetString(dr, "oldfatherorspouseprefix"),
                    OLDFATHERSPOUSENAME = BLLConverter.GetString(dr, "oldfatherspousename"),
                    OLDMOTHERPREFIX = BLLConverter.GetString(dr, "oldmotherprefix"),
                    OLDMOEHTERNAME = BLLConverter.GetString(dr, "oldmothername"),
                    OLDNATIONALITY = BLLConverter.GetString(dr, "oldNationality"),
                    OLDOTHERNATIONALITY = BLLConverter.GetString(dr, "oldothernationality"),
                    OLDOTHERGENDER = BLLConverter.GetString(dr, "oldothergender"),
                    OLDMARITALSTATUS = BLLConverter.GetString(dr, "oldMaritalstatus"),
                    OLDNETWORTH = BLLConverter.GetInt32(dr, "oldNetworth"),
                    OLDNETWORTHDATE = BLLConverter.GetDateTime(dr, "oldNetworthdate"),
                    OLDTAXIDNO = BLLConverter.GetString(dr, "oldtaxidno"),
                    OLDBITRTHCOUNTRY = BLLConverter.GetString(dr, "oldbirthcountry"),
                    OLDBIETHSTATE = BLLConverter.GetString(dr, "oldbirthstate"),
                    OLDBIETHPLACE = BLLConverter.GetString(dr, "oldbirthplace"),
                    OLDANNUALINCOME = BLLConverter.GetInt32(dr, "oldAnnualIncome"),
                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Maps the requested new values from table 1 into EkycAddressFatcaDetails. Each field
        /// pairs with an old field in Load_AddressDetails_List, so a client can show the two side
        /// by side.
        /// </summary>
        private List<EkycAddressFatcaDetails> Load_AddressFatcaDetails_List(DataTable dt)
        {
            List<EkycAddressFatcaDetails> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new EkycAddressFatcaDetails
                {
                    NEWCCLIENTCODE = BLLConverter.GetString(dr, "newccientcode"),
                    CNEWMOBNO = BLLConverter.GetString(dr, "cnewmobno"),
                    CNEWEMAIL = BLLConverter.GetString(dr, "cnewemail"),
                    NewCCORRADDLINE1 = BLLConverter.GetString(dr, "newCORSIADDLINE1"),
                    NewCCORRADDLINE2 = BLLConverter.GetString(dr, "newCORSIADDLINE2"),
                    NewCCORRADDLINE3 = BLLConverter.GetString(dr, "newCORSIADDLINE3"),
                    NewCORRCOUNTRY = BLLConverter.GetString(dr, "newCORSICOUNTRY"),
                    NewCORRCITY = BLLConverter.GetString(dr, "newCORSICITY"),
                    NewCORRSTATE = BLLConverter.GetString(dr, "newCORSISTATE"),
                    NewCORRPIN = BLLConverter.GetInt32(dr, "newCORSIPIN"),
                    NewCORRADDPROOFCODE = BLLConverter.GetString(dr, "newCORSIADDPROOFCODE"),
                    NewCORRADDPROOFID = BLLConverter.GetString(dr, "newCORSIADDPROOFID"),
                    NewCORRADDPROOFISSUEDT = BLLConverter.GetDateTime(dr, "olECADDPROOFEXPDT"),
                    NewCORRADDPROOFEXPDT = BLLConverter.GetDateTime(dr, "olECADDPROOFEXPDT"),
                    NewPERADDLINE1 = BLLConverter.GetString(dr, "newPERMADDLINE1"),
                    NewPERADDLINE2 = BLLConverter.GetString(dr, "newPERMSIADDLINE2"),
                    NewPERADDLINE3 = BLLConverter.GetString(dr, "newPERMSIADDLINE3"),
                    NewPERCOUNTRY = BLLConverter.GetString(dr, "newPERMCOUNTRY"),
                    NewPERCITY = BLLConverter.GetString(dr, "newPERMCITY"),
                    NewPERSTATE = BLLConverter.GetString(dr, "newPERMSTATE"),
                    NewPERPIN = BLLConverter.GetInt32(dr, "newPERMPIN"),
                    NewPERADDPROOFCODE = BLLConverter.GetString(dr, "newPERMADDPROOFCODE"),
                    NewPERADDPROOFID = BLLConverter.GetString(dr, "newPERMADDPROOFID"),
                    NewPERADDPROOFISSUEDT = BLLConverter.GetDateTime(dr, "newPERMADDPROOFISSUEDT"),
                    NewPERADDPROOFEXPDT = BLLConverter.GetDateTime(dr, "newPERMADDPROOFEXPDT"),
                    NEWOCCUPATION = BLLConverter.GetString(dr, "newoccupation"),
                    NEWOTHEROCCUPATION = BLLConverter.GetString(dr, "newotheroccupation"),
                    NEWRESIDENTIALSTATUS = BLLConverter.GetString(dr, "newResidentialstatus"),
                    NEWANNUALINCOME = BLLConverter.GetInt32(dr, "newAnnualIncome"),
                    NEWFATHERSPOUSE = BLLConverter.GetString(dr, "newfatherorspouse"),
                    NEWFATHERSPOUSEPREFIX = BLLConverter.GetString(dr, "newfatherorspouseprefix"),
                    NEWFATHERSPOUSENAME = BLLConverter.GetString(dr, "newfatherspousename"),
                    NEWMOTHERPREFIX = BLLConverter.GetString(dr, "newmotherprefix"),
                    NEWMOEHTERNAME = BLLConverter.GetString(dr, "newmothername"),
                    NEWNATIONALITY = BLLConverter.GetString(dr, "newNationality"),
                    NEWOTHERNATIONALITY = BLLConverter.GetString(dr, "newothernationality"),
                    NEWOTHERGENDER = BLLConverter.GetString(dr, "newothergender"),
                    NEWMARITALSTATUS = BLLConverter.GetString(dr, "newMaritalstatus"),
                    NEWNETWORTH = BLLConverter.GetInt32(dr, "newNetworth"),
                    NEWNETWORTHDATE = BLLConverter.GetDateTime(dr, "newNetworthdate"),
                    NEWTAXIDNO = BLLConverter.GetString(dr, "newtaxidno"),
                    NEWBITRTHCOUNTRY = BLLConverter.GetString(dr, "newbirthcountry"),
                    NEWBIETHSTATE = BLLConverter.GetString(dr, "newbirthstate"),
                    NEWBIETHPLACE = BLLConverter.GetString(dr, "newbirthplace"),
                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Makes two DAL calls, each on its own DalREkyc. The bank DataSet holds old accounts in
        /// table 0 and new accounts in table 1, and the demat DataSet holds new demat accounts in
        /// table 0. A null DataSet leaves its lists empty.
        /// </summary>
        public clsZipFile getEkycBankandDematDetails(REkycSC _EkycSC)
        {
            List<ListContainer> _Result = new List<ListContainer>();
            List<REKYCBankDetails> listNewBank = new List<REKYCBankDetails>();
            List<REKYCBankDetails> listOldBank = new List<REKYCBankDetails>();
            List<REkycDematDetails> listNewDemat = new List<REkycDematDetails>();
            DataSet dsBankTemp = new DataSet();
            DataSet dsDematTemp = new DataSet();
            DataTable dtResult = new DataTable();
            dsBankTemp = new DalREkyc(CurrUserObj).getEkycBankDetails(_EkycSC);
            if (dsBankTemp != null)
            {

                if (dsBankTemp.Tables[0].Rows.Count > 0)
                {
                    listOldBank = Load_EkycOldBank_List(dsBankTemp.Tables[0]);
                }
                if (dsBankTemp.Tables[1].Rows.Count > 0)
                {
                    listNewBank = Load_EkycNewBank_List(dsBankTemp.Tables[1]);
                }
            }

            // The demat query runs even when the bank query returned null, so each call is
            // independent of the other.
            dsDematTemp = new DalREkyc(CurrUserObj).getEkycDematDetails(_EkycSC);
            if (dsDematTemp != null)
            {

                if (dsDematTemp.Tables[0].Rows.Count > 0)
                {
                    listNewDemat = Load_EkycNewDemat_List(dsDematTemp.Tables[0]);
                }

            }


            // Packed in the order old bank, new bank, new demat. Both bank lists use
            // REKYCBankDetails, so a reader can tell them apart only by their position.
            _Result = Compressor.AddCollection(
                     Compressor.ExeByte<List<REKYCBankDetails>>(listOldBank, ""),
                     Compressor.ExeByte<List<REKYCBankDetails>>(listNewBank, ""),
                     Compressor.ExeByte<List<REkycDematDetails>>(listNewDemat, "")
                    );

            return Compressor.Execute(_Result);
        }
        /// <summary>
        /// Fills only the CNEW fields, CINDICATION and CDEFAULTBANK. The old-bank fields stay at
        /// their defaults.
        /// </summary>
        private List<REKYCBankDetails> Load_EkycNewBank_List(DataTable dt)
        {
            List<REKYCBankDetails> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new REKYCBankDetails
                {
                    CNEWBANKCODE = BLLConverter.GetString(dr, "cnewbankcode"),
                    CNEWBANKNAME = BLLConverter.GetString(dr, "cnewbankname"),
                    CNEWBANKACC = BLLConverter.GetString(dr, "cnewbankacc"),
                    CNEWBANKACCTYPE = BLLConverter.GetString(dr, "cnewbankacctype"),
                    CNEWBRANCHCODE = BLLConverter.GetString(dr, "cnewbranchcode"),
                    CNEWBRANCHMICRCODE = BLLConverter.GetString(dr, "cnewbranchmicrcode"),
                    CNEWIFSCCODE = BLLConverter.GetString(dr, "cnewifsccode"),
                    CNEWCHEQUENAME = BLLConverter.GetString(dr, "cnewchequename"),
                    CNEWNAMEASPERRESPONCE = BLLConverter.GetString(dr, "cnewnameasperresponce"),
                    CINDICATION = BLLConverter.GetString(dr, "cindication"),
                    CDEFAULTBANK = BLLConverter.GetString(dr, "cdefaultbank"),
                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Fills only the COLD fields and CINDICATION, using the same REKYCBankDetails type as the
        /// new list. Unlike the new list, it does not set CDEFAULTBANK.
        /// </summary>
        private List<REKYCBankDetails> Load_EkycOldBank_List(DataTable dt)
        {
            List<REKYCBankDetails> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new REKYCBankDetails
                {
                    COLDBANKCODE = BLLConverter.GetString(dr, "coldbankcode"),
                    COLDBANKNAME = BLLConverter.GetString(dr, "coldbankname"),
                    COLDBANKACC = BLLConverter.GetString(dr, "coldbankacc"),
                    COLDBANKACCTYPE = BLLConverter.GetString(dr, "coldbankacctype"),
                    COldBRANCHCODE = BLLConverter.GetString(dr, "coldbranchcode"),
                    COLDBRANCHMICRCODE = BLLConverter.GetString(dr, "coldbranchmicrcode"),
                    COLDIFSCCODE = BLLConverter.GetString(dr, "coldifsccode"),
                    COLDCHEQUENAME = BLLConverter.GetString(dr, "coldchequename"),
                    COLDNAMEASPERRESPONCE = BLLConverter.GetString(dr, "coldnameasperresponce"),
                    CINDICATION = BLLConverter.GetString(dr, "cindication"),
                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Maps the demat rows, including the CDefaultDp flag. Only new demat details are loaded;
        /// there is no old demat list.
        /// </summary>
        private List<REkycDematDetails> Load_EkycNewDemat_List(DataTable dt)
        {
            List<REkycDematDetails> retList = null;

            if (dt.Rows.Count == 0)
                return null;
            else
            {
                retList = dt.Rows.Cast<DataRow>().Select(dr => new REkycDematDetails
                {
                    CNewDpCode = BLLConverter.GetString(dr, "cNewDpCode"),
                    CNewDpId = BLLConverter.GetString(dr, "cnewdpid"),
                    CNewNameAsPerDp = BLLConverter.GetString(dr, "cnewnameasperdp"),
                    CDefaultDp = BLLConverter.GetString(dr, "cdefaultdp"),
                }).ToList();
            }
            return retList;
        }
        /// <summary>
        /// Passes the approve or reject status, the request model and the rejection reason
        /// unchanged to the DAL, and returns the DAL's string as is. This class does no validation
        /// before the save.
        /// </summary>
        public string SaveREkycDetails(string icapproverejectStatus, REkycSC _EkycSC, string icreqrejectionreason)
        {
            string result = string.Empty;
            result = new DalREkyc(CurrUserObj).SaveREkycDetails(icapproverejectStatus, _EkycSC, icreqrejectionreason);
            return result;
        }


        /// <summary>
        /// Single-row mapper used by the DataTable overload. The document bytes are copied into
        /// DOCIMG even when a video URL is also produced for the same row.
        /// </summary>
        private DocUploadedSC Load_EKYC_Doc_List(DataRow dr)
        {

            // cVideoUrl is filled only when the file name contains ".mp4". This is an ordinal,
            // case-sensitive match, so a name ending in ".MP4" gets an empty URL. Each matching
            // row writes a new file during mapping.
            DocUploadedSC _ret = new DocUploadedSC
            {
                CCLIENTCODE = BLLConverter.GetString(dr, "cclientcode"),
                NEKYCDOUCMENTNO = BLLConverter.GetInt32(dr, "nekycdoucmentno"),
                DOCIMG = BLLConverter.GetByte(dr, "docimg"),
                CFILENAME = BLLConverter.GetString(dr, "cFilename"),
                cVideoUrl = BLLConverter.GetString(dr, "cFilename").Contains(".mp4") ? GetVideoUrl(dr) : ""
            };
            return _ret;

        }

        /// <summary>
        /// Writes the row's DOCIMG bytes to a freshly named .mp4 file in the download folder and
        /// returns a URL to it. Returns an empty string when there are no bytes or the file is not
        /// present after the write.
        /// </summary>
        private string GetVideoUrl(DataRow dr)
        {
            string CompletePath = string.Empty;
            // A database NULL is DBNull, not null, so it passes this test. The as-cast below then
            // turns it into a null array, which the length check catches.
            if (dr != null && dr["DOCIMG"] != null)
            {
                byte[] ArrayPath = dr["DOCIMG"] as byte[];
                // The name is the trimmed client code, "_", a random number from 1 to 999999, the
                // UTC time of day with ':' and '.' removed, a GUID and ".mp4". For example, client
                // "AB1 " at 10:15:30.1234567 with random 42 gives "AB1_421015301234567" followed
                // by the GUID and ".mp4".
                string VideoPath = Convert.ToString(dr["CCLIENTCODE"]).Trim() + "_" +
                                  (new Random().Next(1, 1000000)).ToString() + DateTime.UtcNow.TimeOfDay.ToString().Replace(":", "").Replace(".", "")
                                  + Guid.NewGuid().ToString() + ".mp4";
                if (ArrayPath != null && ArrayPath .Length > 0)
                { 
                    // If a file with this name already exists, it is deleted and nothing is
                    // written, so the check below fails and the URL stays empty. Otherwise the
                    // bytes are written.
                    if (File.Exists(bllBase.getDownloadPath("", false) + VideoPath))
                        File.Delete(bllBase.getDownloadPath("", false) + VideoPath);
                    else
                        File.WriteAllBytes(bllBase.getDownloadPath("", false) + VideoPath, ArrayPath);
                    if (File.Exists(bllBase.getDownloadPath("", false) + VideoPath))
                    {
                        // The base URL is the current request's absolute URI cut just before the
                        // first "WebServices". A request path like /app/WebServices/x gives a base
                        // ending at /app/. This needs a live HttpContext, and the URI must contain
                        // that segment, because IndexOf returns -1 otherwise and Substring throws.
                        CompletePath = HttpContext.Current.Request.Url.AbsoluteUri.Substring(0, HttpContext.Current.Request.Url.AbsoluteUri.IndexOf("WebServices"));
                        // Only the file name is appended under "Download/". The link works only if
                        // that path serves the folder the file was written to.
                        CompletePath = CompletePath + "Download/" + Path.GetFileName(VideoPath);
                    }
                }
            }
            // Stays empty unless the file was written and found, and the caller stores this value
            // in cVideoUrl as is.
            return CompletePath;

        }
    }
}
