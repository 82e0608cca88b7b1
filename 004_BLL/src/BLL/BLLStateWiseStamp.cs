/*
 * Serves state-wise stamp charge data and related lookups to callers. Each read method asks a DAL
 * object for a DataTable, maps the rows into Model SC lists through a Fill helper, and packs the
 * result with Compressor into a clsZipFile. Write methods hand Model lists to the DAL and return
 * its status string. The only state the class holds is currUserObj, which the constructor sets.
 * Every DAL and BLL helper is created fresh per call from that user. getStateWiseStamp alone
 * combines several sources, bundling five separately serialized lists into one container.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DAL;
using Model;

namespace BLL
{
    public class BLLStateWiseStamp : BllDisposable
    {
        /// <summary>
        /// Stores the user passed in, and every DAL and BLL helper created later receives it.
        /// </summary>
        public BLLStateWiseStamp(Model.modUser currUser)
        {
            currUserObj = currUser;
        }

        public Model.modUser currUserObj { get; set; }

        /// <summary>
        /// Returns one compressed container holding five serialized lists in a fixed order: stamp
        /// rows for ExchCode, client records, then country, state and city lookups. When Clientcode
        /// is blank, or the client query returns no tables, the last four lists stay empty but are
        /// still packed. Readers can therefore always pick a list by its position.
        /// </summary>
        public Model.clsZipFile getStateWiseStamp(string ExchCode, string Clientcode)
        {
            List<Model.ClientInformationSC> lRetclient = new List<Model.ClientInformationSC>();
            List<Model.getCityStateLookupSC> CountryLst = new List<Model.getCityStateLookupSC>();
            List<Model.getCityStateLookupSC> StateLst = new List<Model.getCityStateLookupSC>();
            List<Model.getCityStateLookupSC> CityLst = new List<Model.getCityStateLookupSC>();
            if (!string.IsNullOrWhiteSpace(Clientcode))
            {
                int recordcount = 0;
                DataSet dsClientInformation = new DAL.dalClientInformation(currUserObj).ClientInformation(0, Clientcode, out recordcount);

                if (dsClientInformation != null && dsClientInformation.Tables.Count > 0)
                {

                    // The flag from checkUnmaskedrole is passed to FillClientMasterSC, so how
                    // client fields are filled depends on the current user's role.
                    bool lUnmask = new BLL.bllClientInformation(currUserObj).checkUnmaskedrole();
                    lRetclient = new BLL.bllClientInformation(currUserObj).FillClientMasterSC(dsClientInformation.Tables[0], lUnmask);
                    // Lookups are loaded only together with client data. The same DataTable
                    // variable is reused for the country, state and city tables in turn.
                    DataTable dtCountryLookupDetail = new DAL.dalClientInformation(currUserObj).CountryLookupDetail();
                    CountryLst = new BLL.bllClientInformation(currUserObj).FillLookupMasterDetailsSC(dtCountryLookupDetail);

                    dtCountryLookupDetail = new DAL.dalClientInformation(currUserObj).StateLookupDetail();
                    StateLst = new BLL.bllClientInformation(currUserObj).FillLookupMasterDetailsSC(dtCountryLookupDetail);
                    dtCountryLookupDetail = new DAL.dalClientInformation(currUserObj).CityLookupDetail(32);
                    CityLst = new BLL.bllClientInformation(currUserObj).FillLookupMasterDetailsSC(dtCountryLookupDetail);
                }
            }

            DataTable Dt = new DataTable();
            Dt = new DAL.DALStateWiseStamp(currUserObj).getStateWiseStamp(ExchCode);
            // Each list is serialized on its own by ExeByte and gathered by AddCollection. The
            // array order here fixes the position of each list in the result, so reordering it
            // changes what readers find at each index.
            List<ListContainer> lstRet = Compressor.AddCollection(new []{Compressor.ExeByte<List<Model.StateWiseStampSC>>(FillState(Dt)),
                                                                                  Compressor.ExeByte<List<Model.ClientInformationSC>>(lRetclient),
                                                                                  Compressor.ExeByte<List<Model.getCityStateLookupSC>>(CountryLst),
                                                                                  Compressor.ExeByte<List<Model.getCityStateLookupSC>>(StateLst),
                                                                                  Compressor.ExeByte<List<Model.getCityStateLookupSC>>(CityLst)
                                                                                });
            // The whole container list is compressed once more into the returned clsZipFile.
            return Compressor.Execute<List<Model.ListContainer>>(lstRet);
        }

        /// <summary>
        /// Maps each row into a StateWiseStampSC, and a null table yields an empty list rather than
        /// null. Charge and amount columns go through bllBase.Double and ingstapplicable through
        /// bllBase.Int32, and each is then stored as text with ToString. For example, 2.5 becomes
        /// "2.5" under the current culture's number format. Cstate is read with StringWithoutTrim
        /// while the other text columns use String.
        /// </summary>
        public List<Model.StateWiseStampSC> FillState(DataTable dt)
        {
            List<Model.StateWiseStampSC> lState = new List<Model.StateWiseStampSC>();
            if (dt != null)
            {
                lState = dt.Rows.Cast<DataRow>().Select(c => new Model.StateWiseStampSC()
                {
                    Cstate = bllBase.StringWithoutTrim(c[StateWiseStampSC.Fields.Cstate]),
                    cStateName = bllBase.String(c[StateWiseStampSC.Fields.cStateName]),
                    cStampon = bllBase.String(c[StateWiseStampSC.Fields.cStampon]),
                    nJobstampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nJobstampcharges]).ToString(),
                    nDeliverystampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nDeliverystampcharges]).ToString(),
                    nJobstampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nJobstampocharges]).ToString(),
                    nDeliverystampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nDeliverystampocharges]).ToString(),
                    nMinimumamount = bllBase.Double(c[StateWiseStampSC.Fields.nMinimumamount]).ToString(),
                    nMaximumamount = bllBase.Double(c[StateWiseStampSC.Fields.nMaximumamount]).ToString(),
                    nAgriJobstampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nAgriJobstampcharges]).ToString(),
                    nBondJobstampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondJobstampcharges]).ToString(),
                    nBondDeliverystampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondDeliverystampcharges]).ToString(),
                    nBondJobstampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondJobstampocharges]).ToString(),
                    nBondDeliverystampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondDeliverystampocharges]).ToString(),
                    NDAYMAXIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NDAYMAXIMUMAMOUNT]).ToString(),
                    NDAYMINIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NDAYMINIMUMAMOUNT]).ToString(),
                    ingstapplicable = bllBase.Int32(c[StateWiseStampSC.Fields.ingstapplicable]).ToString(),
                    NDELMAXIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NDELMAXIMUMAMOUNT]).ToString(),
                    NDELMINIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NDELMINIMUMAMOUNT]).ToString(),
                    NJOBMAXIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NJOBMAXIMUMAMOUNT]).ToString(),
                    NJOBMINIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NJOBMINIMUMAMOUNT]).ToString(),
                    NOPTIONCHARGES = bllBase.Double(c[StateWiseStampSC.Fields.NOPTIONCHARGES]).ToString(),
                    NEXASSCHARGES = bllBase.Double(c[StateWiseStampSC.Fields.NEXASSCHARGES]).ToString(),
                    NOFFERFORSALE = bllBase.Double(c[StateWiseStampSC.Fields.NOFFERFORSALE]).ToString(),
                    NTAKEOVER = bllBase.Double(c[StateWiseStampSC.Fields.NTAKEOVER]).ToString()
                }).ToList();
            }
            return lState;
        }

        /// <summary>
        /// Optionally writes a client GST row and an address row, then saves the stamp list. The
        /// client step runs only when lClientDet is non-blank and contains "||". Either way the
        /// return value is always the status string from DALStateWiseStamp.SetStateWiseStamp.
        /// </summary>
        public string SetStateWiseStamp(List<Model.StateWiseStampSC> lstState, string ExchCode, string lClientDet)
        {
            if (!string.IsNullOrWhiteSpace(lClientDet) && lClientDet.Contains("||"))
            {
                // The fields are positional after splitting on a single '|'. Indices 0 to 9 are
                // read below, so fewer than ten parts throws IndexOutOfRangeException. A doubled
                // pipe produces an empty field: "a||b" splits into "a", "" and "b".
                string[] strArr = lClientDet.Split('|');
                for (int i = 0; i < strArr.Length; i++)
                {
                    // Doubles every single quote so each value stays inside the quoted literal it
                    // is placed in; for example, it's becomes it''s.
                    strArr[i] = strArr[i].Replace("'", "''");
                }
                // Values follow strArr in this order: fields 0 to 5, then 7 before 6, then fixed
                // blanks and nulls, the user's FirmNumber, the database timestamp and field 9.
                string Exestr = "Insert into ClientGstDetail select '" + strArr[0] + "','" + strArr[1] + "','" + strArr[2] + "','" + strArr[3] + "','" + strArr[4] + "'," +
                               "'" + strArr[5] + "','" + strArr[7] + "','" + strArr[6] + "','',null,null,'',null,null,'','','',null,null,'','',null," +
                               "'" + currUserObj.FirmNumber + "',CURRENT_TIMESTAMP,'" + strArr[9] + "')" +
                               " End ";

                System.Data.DataTable dt = new DAL.dalLDClassLibrary(currUserObj).LD_DataTable(Exestr, true);
                // The address row takes only field 8 as its first value and field 9 next to the
                // timestamp. All other columns are fixed blanks, nulls, 0 or 1.
                Exestr = "Insert into ClientAddressDetail select '" + strArr[8] + "','','','','','','',''," +
                "'','','', null, null, null, null, null, null, 0, '','','','','','',1," +
                "'" + currUserObj.FirmNumber + "',CURRENT_TIMESTAMP,'" + strArr[9] + "', null)" +
                " End ";

                dt = new DAL.dalLDClassLibrary(currUserObj).LD_DataTable(Exestr, true);
            }

            return new DAL.DALStateWiseStamp(currUserObj).SetStateWiseStamp(lstState, ExchCode);
        }

        /// <summary>
        /// Compresses the list built by getStateLookupList. Callers that need the plain list call
        /// that method directly.
        /// </summary>
        public Model.clsZipFile getStatelookup()
        {
            return Compressor.Execute<List<Model.StateSC>>(getStateLookupList());
        }

        public List<Model.StateSC> getStateLookupList()
        {
            DataTable Dt = new DataTable();
            Dt = new DAL.DALStateWiseStamp(currUserObj).getStatelookup();
            return FillStateLookup(Dt);
        }
        /// <summary>
        /// Maps each row to a StateSC holding state, country and stamp-state text. A null table
        /// gives an empty list.
        /// </summary>
        private List<Model.StateSC> FillStateLookup(DataTable myDt)
        {
            List<Model.StateSC> lState = new List<Model.StateSC>();
            try
            {
                if (myDt != null)
                {

                    lState = myDt.Rows.Cast<DataRow>().Select(c => new Model.StateSC()
                    {
                        cstate = bllBase.String(c[StateSC.Fields.cstate]),
                        ccountry = bllBase.String(c[StateSC.Fields.ccountry]),
                        cstampstate = bllBase.String(c[StateSC.Fields.cstampstate])

                    }).ToList();
                }
            }
            finally { }
            return lState;
        }

        /// <summary>
        /// Loads commodity stamp rows filtered by exchange, state and search code. It maps them
        /// with Fillcommodity and returns them compressed.
        /// </summary>
        public Model.clsZipFile getcommodityDet(string tcExch, string tcState, string tcSearchCode)
        {
            List<Model.StateWiseStampSC> lStateWiseStamp = new List<Model.StateWiseStampSC>();
            DataTable comDet = new DataTable();
            comDet = new DAL.DALStateWiseStamp(currUserObj).getcommodityDet(tcExch, tcState, tcSearchCode);
            lStateWiseStamp = Fillcommodity(comDet);
            return Compressor.Execute<List<Model.StateWiseStampSC>>(lStateWiseStamp);
        }

        /// <summary>
        /// Fills a smaller subset of StateWiseStampSC than FillState does. It adds Ccashsearchcode
        /// and leaves state name, GST flag, the delivery and job limits and several charge columns
        /// at their defaults. Cstate is read through the StateSC.Fields.cstate key, so the
        /// commodity query must return a column under that name. Null input returns an empty list.
        /// </summary>
        private List<Model.StateWiseStampSC> Fillcommodity(DataTable myDt)
        {
            List<Model.StateWiseStampSC> lcommodity = new List<Model.StateWiseStampSC>();
            try
            {
                if (myDt != null)
                {
                    lcommodity = myDt.Rows.Cast<DataRow>().Select(c => new Model.StateWiseStampSC()
                    {
                        Cstate = bllBase.StringWithoutTrim(c[StateSC.Fields.cstate]),
                        Ccashsearchcode = bllBase.String(c[StateWiseStampSC.Fields.Ccashsearchcode]),
                        cStampon = bllBase.String(c[StateWiseStampSC.Fields.cStampon]),
                        nJobstampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nJobstampcharges]).ToString(),
                        nDeliverystampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nDeliverystampcharges]).ToString(),
                        nJobstampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nJobstampocharges]).ToString(),
                        nDeliverystampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nDeliverystampocharges]).ToString(),
                        nMinimumamount = bllBase.Double(c[StateWiseStampSC.Fields.nMinimumamount]).ToString(),
                        nMaximumamount = bllBase.Double(c[StateWiseStampSC.Fields.nMaximumamount]).ToString(),
                        nAgriJobstampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nAgriJobstampcharges]).ToString(),
                        nBondJobstampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondJobstampcharges]).ToString(),
                        nBondDeliverystampcharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondDeliverystampcharges]).ToString(),
                        nBondJobstampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondJobstampocharges]).ToString(),
                        nBondDeliverystampocharges = bllBase.Double(c[StateWiseStampSC.Fields.nBondDeliverystampocharges]).ToString(),
                        NDAYMAXIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NDAYMAXIMUMAMOUNT]).ToString(),
                        NDAYMINIMUMAMOUNT = bllBase.Double(c[StateWiseStampSC.Fields.NDAYMINIMUMAMOUNT]).ToString(),
                        NOPTIONCHARGES = bllBase.Double(c[StateWiseStampSC.Fields.NOPTIONCHARGES]).ToString()
                    }).ToList();
                }
            }
            finally { }
            return lcommodity;
        }

        /// <summary>
        /// Passes the list straight to the DAL and returns its status string unchanged. Nothing is
        /// checked at this layer.
        /// </summary>
        public string InsertUpdateComDet(List<Model.StateWiseStampSC> lstDetails)
        {
            string Reterr = string.Empty;
            Reterr = new DAL.DALStateWiseStamp(currUserObj).InsertUpdateComDet(lstDetails);
            return Reterr;
        }



        /// <summary>
        /// The date strings go to the DAL exactly as received. Any parsing happens below this
        /// layer.
        /// </summary>
        public Model.clsZipFile getDisplayJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            DataTable Dt = new DataTable();
            Dt = new DAL.DALStateWiseStamp(currUserObj).getDisplayJvInvoicenumber(tcState, tcFromDate, tcToDate);
            return Compressor.Execute<List<Model.DisplayJvInvoicenumberSC>>(FillDisplayJvInvoicenumber(Dt));
        }

        /// <summary>
        /// Maps JV rows, keeping JVDATE as a DateTime, NINVOICENO as a double and NINCOMEFLAG as an
        /// int rather than converting them to text as FillState does. A null table gives an empty
        /// list.
        /// </summary>
        public List<Model.DisplayJvInvoicenumberSC> FillDisplayJvInvoicenumber(DataTable dt)
        {
            List<Model.DisplayJvInvoicenumberSC> lstDisp = new List<DisplayJvInvoicenumberSC>();
            if (dt != null)
            {
                lstDisp = dt.Rows.Cast<DataRow>().Select(c => new Model.DisplayJvInvoicenumberSC()
                {
                    JVNUMBER = bllBase.String(c[DisplayJvInvoicenumberSC.Fields.JVNUMBER]),
                    JVDATE = bllBase.DateTime(c[DisplayJvInvoicenumberSC.Fields.JVDATE]),
                    JVOOWNCODE = bllBase.String(c[DisplayJvInvoicenumberSC.Fields.JVOOWNCODE]),
                    FIBSACCT = bllBase.String(c[DisplayJvInvoicenumberSC.Fields.FIBSACCT]),
                    NINVOICENO = bllBase.Double(c[DisplayJvInvoicenumberSC.Fields.NINVOICENO]),
                    NINCOMEFLAG = bllBase.Int32(c[DisplayJvInvoicenumberSC.Fields.NINCOMEFLAG])
                }).ToList();
            }

            return lstDisp;
        }


        /// <summary>
        /// Runs invoice-number generation in the DAL and returns its message. When the result
        /// equals the exact success text, error checking is skipped. Any other value goes to
        /// ErrorHelper.HasError, and if that reports an error, the display text is thrown as an
        /// Exception. Otherwise the raw message is returned, so callers also receive messages that
        /// are neither errors nor that exact success text.
        /// </summary>
        public string getGenerateJvInvoicenumber(string tcState, string tcFromDate, string tcToDate)
        {
            string retErr = new DAL.DALStateWiseStamp(currUserObj).getGenerateJvInvoicenumber(tcState, tcFromDate, tcToDate);
            string display = string.Empty;
            if (retErr != "Info~Record Updated Successfully" && DAL.ErrorHelper.HasError(retErr, out display))
            {
                throw new Exception(display);
            }          
            return retErr;
        }
    }
}
