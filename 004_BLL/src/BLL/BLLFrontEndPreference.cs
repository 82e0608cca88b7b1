/*
 * Serves front-end trading-preference screens: it loads instrument templates and their default
 * flags, and it applies one uploaded master setting to client rows. BLLFrontEndPreference does the
 * work and holds the current user, which every DAL object it creates receives. Outgoing data is
 * serialized and compressed. getPreferenceData and InsertPreferenceDetails both read an uploaded
 * file from the download folder, after ResolveDownloadFile checks its name, and both decompress
 * and deserialize it. getPreferenceData returns the merged client list to the caller, which can
 * edit it and upload it again for InsertPreferenceDetails. InsertPreferenceDetails writes the list
 * as a tilde-delimited text file that the DAL loads.
 */
#region referance
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;

#endregion referance

namespace BLL
{
    public class BLLFrontEndPreference : BllDisposable
    {
        /// <summary>
        /// The user given to the constructor; every DAL call in this class is made on this user's
        /// behalf.
        /// </summary>
        modUser oCurrUser = null;
        public BLLFrontEndPreference(modUser currUser)
        {
            oCurrUser = currUser;
        }

        /// <summary>
        /// Returns two collections packed into one zip payload: instrument templates first, then
        /// template lookup flags, so the receiver must unpack them in that order.
        /// </summary>
        public clsZipFile getInstrumentData()
        {
            DataTable oDT = new DataTable();
            List<ModFEInstrument> oInstrument = new List<ModFEInstrument>();
            oDT = new DALFrontEndPreference(oCurrUser).getInstrumentTempCode();
            // When the DAL returns null or no rows, the instrument list stays empty rather than
            // null, so the payload always has two entries.
            if (oDT != null && oDT.Rows.Count > 0)
                oInstrument = TOInstrument(oDT);
            oDT = getFrontendprflookup();
            List<ModFtLookup> lstLookUp = TOLookUp(oDT);

            List<ListContainer>  lstContainer = new List<ListContainer>();

            lstContainer = Compressor.AddCollection(new byte[][] { Compressor.ExeByte(oInstrument, ""), Compressor.ExeByte(lstLookUp, "") });
            return Compressor.Execute(lstContainer, true);
        }

        /// <summary>
        /// Maps each lookup row to a ModFtLookup through BLLConverter, reading the column aliases
        /// that getFrontendprflookup produces.
        /// </summary>
        private List<ModFtLookup> TOLookUp(DataTable dTable)
        {
            List<ModFtLookup> olookUp = null;
            olookUp = dTable.Rows.Cast<DataRow>().Select(dr => new ModFtLookup
            {
                NMARGINALLOWED = BLLConverter.GetInt32(dr, "NMARGINALLOWED"),
                NINCLUDECREDITFORSALE = BLLConverter.GetInt32(dr, "NINCLUDECREDITFORSALE"),
                NDELIVERYMARGINPERCENTAGE = BLLConverter.GetInt32(dr, "NDELIVERYMARGINPERCENTAGE"),
                NOWNORDERSALLOWED = BLLConverter.GetInt32(dr, "NOWNORDERSALLOWED"),
                NALLOWDELORDERSHORTSELLING = BLLConverter.GetInt32(dr, "NALLOWDELORDERSHORTSELLING"),
                NALLOWAUTOSQUAREOFF = BLLConverter.GetInt32(dr, "NALLOWAUTOSQUAREOFF"),
                NALLOWONLYSQROFFORDERS = BLLConverter.GetInt32(dr, "NALLOWONLYSQROFFORDERS"),
                NMARGINPERCENT = BLLConverter.GetInt32(dr, "NMARGINPERCENT"),
                NT2TPERCENT = BLLConverter.GetInt32(dr, "NT2TPERCENT"),
                NSTOPBUYING = BLLConverter.GetInt32(dr, "NSTOPBUYING"),
                NSTOPSELLING = BLLConverter.GetInt32(dr, "NSTOPSELLING"),
                NALLOWEDPOAQTY = BLLConverter.GetInt32(dr, "NALLOWEDPOAQTY"),
                NCOLLSTOCKFORDELIVERYSELL = BLLConverter.GetInt32(dr, "NCOLLSTOCKFORDELIVERYSELL"),
                NDELIVERYALLOWED = BLLConverter.GetInt32(dr, "NDELIVERYALLOWED"),
                instrTemplateCode = BLLConverter.GetString(dr, "instrTemplateCode"),
                cTemplateCode = BLLConverter.GetString(dr, "cTemplateCode"),
              

            }).ToList();
            return olookUp;
        }

        /// <summary>
        /// Reads an uploaded master setting and applies it to the clients selected by oFEFilter. It
        /// returns the result as serialized chunks.
        /// </summary>
        public List<clsZipFile> getPreferenceData(string fileName,FEFilterParam oFEFilter,bool applyForAllClient)
        {

            string strClientCode = "SAMPLE BROKING DESK";
            string transCode = "TOLOGOUT";
            int optionCode = 2115;
            // Records this action in option history before any file work, so the entry is written
            // even if reading the file later throws.
            new dalLDClassLibrary(oCurrUser).OptionHistory(transCode, strClientCode, optionCode, ConstantsToFE.EMPTYSTRING, "", "", 0, true, 1);

            string path = bllBase.getDownloadPath("", false);
            byte[] b = Compressor.ConvertFileToByteArr(ResolveDownloadFile(path, fileName));
            byte[] decodedArray = Compressor.getUncompressByteArray(b, "");

            // The uploaded file holds a single ModFEPreferenceDetails, which serves as the
            // template for every client row built below.
            ModFEPreferenceDetails oMasterSetting = Server.Deserialize(decodedArray) as ModFEPreferenceDetails;
                        
            

            List<ModFEPreferenceDetails> lstDet = new List<ModFEPreferenceDetails>();
            DataTable olstDet = new DALFrontEndPreference(oCurrUser).getPreferenceData(oFEFilter);
            if (olstDet != null && olstDet.Rows.Count > 0)           
            {
                
                // With RecAddClient set, only rows that TOModal flagged as new clients are kept.
                // Otherwise every client matching the filter is kept.
                if (oFEFilter.RecAddClient)
                    lstDet = TOModal(olstDet).Where(x=> x.IsNewClient == true).ToList();
                else
                    lstDet = TOModal(olstDet);

            }                    

            List<ModFEPreferenceDetails> lstDetApply = new List<ModFEPreferenceDetails>();
            // With applyForAllClient, every client gets the master flags. Existing clients are
            // marked ROWSTATE_UPDATE, and new clients keep the ROWSTATE_INSERT that TOModal gave
            // them.
            if(applyForAllClient)
            {
                // Only client identity, IsNewClient and rowState come from the database row; every
                // flag, percentage and template code is copied from oMasterSetting.
                lstDetApply = lstDet.Select(r => new ModFEPreferenceDetails
                {
                    clientCode = r.clientCode,
                    clientName = r.clientName,
                    clientType = r.clientType,
                    allowAutoSquareOff = oMasterSetting.allowAutoSquareOff,
                    allowOnlySquareOff = oMasterSetting.allowOnlySquareOff,
                    allowOrderShortSelling = oMasterSetting.allowOrderShortSelling,
                    deliveryAllowed = oMasterSetting.deliveryAllowed,
                    deliveryMarginPercent = oMasterSetting.deliveryMarginPercent,
                    instrTemplateCode = oMasterSetting.instrTemplateCode,
                    marginAllowed = oMasterSetting.marginAllowed,
                    marginPercent = oMasterSetting.marginPercent,
                    ownOrdersAllowed = oMasterSetting.ownOrdersAllowed,
                    stopBying = oMasterSetting.stopBying,
                    stopSelling = oMasterSetting.stopSelling,
                    t2Percent = oMasterSetting.t2Percent,
                    IsNewClient = r.IsNewClient,
                    rowState= r.IsNewClient ? r.rowState : ConstantsToFE.ROWSTATE_UPDATE,
                    nAllowpoaQty= oMasterSetting.nAllowpoaQty,
                    nAllowSqrofMarPos = oMasterSetting.nAllowSqrofMarPos,
                    nStockforDelSell = oMasterSetting.nStockforDelSell,
                    nCrforsale = oMasterSetting.nCrforsale

                }).ToList();
            }
            else
            {
                // Without applyForAllClient, only new clients receive the master settings.
                // Existing clients are then added back unchanged with their empty rowState, so new
                // clients come first in the result.
                lstDetApply = lstDet.Where(r => r.IsNewClient == true).Select(r => new ModFEPreferenceDetails
                {
                    clientCode = r.clientCode,
                    clientName = r.clientName,
                    clientType = r.clientType,
                    allowAutoSquareOff = oMasterSetting.allowAutoSquareOff,
                    allowOnlySquareOff = oMasterSetting.allowOnlySquareOff,
                    allowOrderShortSelling = oMasterSetting.allowOrderShortSelling,
                    deliveryAllowed = oMasterSetting.deliveryAllowed,
                    deliveryMarginPercent = oMasterSetting.deliveryMarginPercent,
                    instrTemplateCode = oMasterSetting.instrTemplateCode,
                    marginAllowed = oMasterSetting.marginAllowed,
                    marginPercent = oMasterSetting.marginPercent,
                    ownOrdersAllowed = oMasterSetting.ownOrdersAllowed,
                    stopBying = oMasterSetting.stopBying,
                    stopSelling = oMasterSetting.stopSelling,
                    t2Percent = oMasterSetting.t2Percent,
                    IsNewClient = r.IsNewClient,
                    rowState = r.rowState,
                    nAllowpoaQty = oMasterSetting.nAllowpoaQty,
                    nAllowSqrofMarPos = oMasterSetting.nAllowSqrofMarPos,
                    nStockforDelSell = oMasterSetting.nStockforDelSell,
                    nCrforsale = oMasterSetting.nCrforsale

                }).ToList();
                lstDetApply.AddRange(lstDet.Where(r => r.IsNewClient == false).ToList());
            }



            List<List<ModFEPreferenceDetails>> chunk = new List<List<ModFEPreferenceDetails>>();
            // Splits the list with a chunk size of 30000, so very large client lists are
            // serialized in parts and not as one block.
            chunk = Compressor.SplitIntoChunks<ModFEPreferenceDetails>(lstDetApply, 30000);

            return Compressor.SerializeLargeData<List<ModFEPreferenceDetails>>(ref chunk);
        }

        /// <summary>
        /// Saves an uploaded list of client preferences. It writes one delimited line per client
        /// into the download folder and passes that file to the DAL insert, which returns its
        /// result string.
        /// </summary>
        public string InsertPreferenceDetails(string fileName)
        {

            string strClientCode = "SAMPLE BROKING DESK";
            string transCode = "TOSAVE";
            int optionCode = 2115;
            // Same option-history call as getPreferenceData, but with the save transaction code.
            new dalLDClassLibrary(oCurrUser).OptionHistory(transCode, strClientCode, optionCode, ConstantsToFE.EMPTYSTRING, "", "", 0, true, 1);

            string path = bllBase.getDownloadPath("", false);

            byte[] b1 = Compressor.ConvertFileToByteArr(ResolveDownloadFile(path, fileName));
            byte[] decodedArray1 = Compressor.getUncompressByteArray(b1, ""); ;
            // The compressed and decompressed buffers are cleared as soon as each is used, so
            // large uploads are not kept alive until the method returns.
            b1 = null;

            // The upload here must be a whole list. If it deserializes to anything else,
            // oPrefDetails is null and the Select below throws.
            List<ModFEPreferenceDetails> oPrefDetails = Server.Deserialize(decodedArray1) as List<ModFEPreferenceDetails>;
            decodedArray1 = null;

            string destfileName = bllBase.getFileName() + ".txt";
            

            // Each line is FirmNumber, clientCode, a literal 0, then the preference fields in a
            // fixed order, joined by '~'. A client C1 whose fields are all 1 becomes a line
            // beginning with the firm number, then "~C1~0~1~", and so on. The DAL loader depends
            // on this field order, so change both together.
            string[] arrEncodedString = oPrefDetails.Select(x => Convert.ToString(oCurrUser.FirmNumber + "~" + x.clientCode + "~" + 0 + "~"  + x.ownOrdersAllowed + "~" + x.instrTemplateCode + "~" + x.allowOrderShortSelling + "~" + x.allowAutoSquareOff + "~" + x.allowOnlySquareOff + "~" + x.marginPercent + "~" + x.t2Percent + "~" + x.marginAllowed + "~" + x.deliveryAllowed + "~" + x.stopBying + "~" + x.stopSelling + "~" + x.deliveryMarginPercent + "~" + x.clientType+ "~" + x.nAllowpoaQty + "~" + x.nAllowSqrofMarPos + "~" + x.nStockforDelSell + "~" + x.nCrforsale)).ToArray();
            // The text file is written into the same download folder the upload was read from,
            // under a name from bllBase.getFileName, and that folder and name are handed to the
            // DAL.
            File.WriteAllLines(path + destfileName, arrEncodedString);

            GetDirPath objSupervisoryComp = bllCommon.filedirectory(oCurrUser);
            string ret = new DALFrontEndPreference(oCurrUser).InsertPreferenceDetails(path, destfileName, objSupervisoryComp);

            return ret;
        }

        /// <summary>
        /// Joins fileName to basePath and accepts the result only if it stays inside basePath's
        /// directory. The comparison ignores case.
        /// </summary>
        private static string ResolveDownloadFile(string basePath, string fileName)
        {
            // Appending "_" makes GetDirectoryName return basePath's own folder whether or not
            // basePath ends in a separator. For example, "D:\dl\" becomes "D:\dl\_", which gives
            // "D:\dl" and then the root "D:\dl\".
            string rootDir = Path.GetDirectoryName(Path.GetFullPath(basePath + "_"))
                .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // For the root "D:\dl\", the name "a.dat" resolves to "D:\dl\a.dat" and is accepted.
            // The name "..\x.dat" resolves to "D:\x.dat", fails the prefix check and throws
            // ArgumentException, and so does an empty name.
            string fullPath = Path.GetFullPath(basePath + fileName);
            if (string.IsNullOrEmpty(fileName) || !fullPath.StartsWith(rootDir, StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid file name.", "fileName");
            return fullPath;
        }

        /// <summary>
        /// Converts preference rows to models. Rows with isNewClient true get ROWSTATE_INSERT and
        /// all others get an empty rowState, which getPreferenceData later uses to choose insert or
        /// update.
        /// </summary>
        private List<ModFEPreferenceDetails> TOModal(DataTable dTable)
        {
            List<ModFEPreferenceDetails> olistModal = null;
            try
            {
                olistModal = dTable.Rows.Cast<DataRow>().Select(dr => new ModFEPreferenceDetails
                {
                    clientCode = bllBase.String(dr["clientCode"], true),
                    clientName = bllBase.String(dr["clientName"], true),
                    clientType = bllBase.String(dr["clientType"], true),
                    ownOrdersAllowed = bllBase.Double(dr["NOWNORDERSALLOWED"]),
                    instrTemplateCode = bllBase.String(dr["instrTemplateCode"], true),
                    allowOrderShortSelling = bllBase.Double(dr["NALLOWDELORDERSHORTSELLING"]),
                    allowAutoSquareOff = bllBase.Double(dr["NALLOWAUTOSQUAREOFF"]),
                    allowOnlySquareOff = bllBase.Double(dr["NALLOWONLYSQROFFORDERS"]),
                    marginAllowed = bllBase.Double(dr["NMARGINALLOWED"]),
                    deliveryAllowed = bllBase.Double(dr["NDELIVERYALLOWED"]),
                    stopBying = bllBase.Double(dr["NSTOPBUYING"]),
                    stopSelling = bllBase.Double(dr["NSTOPSELLING"]),
                    marginPercent = bllBase.Double(dr["NMARGINPERCENT"]),
                    deliveryMarginPercent = bllBase.Double(dr["NDELIVERYMARGINPERCENTAGE"]),
                    t2Percent = bllBase.Double(dr["NT2TPERCENT"]),
                    IsNewClient = Convert.ToBoolean(dr["isNewClient"]),
                    nAllowpoaQty = bllBase.Int32(dr["NALLOWEDPOAQTY"]),
                    nAllowSqrofMarPos = bllBase.Int32(dr["nAllowSqrofMarPos"]),
                    nStockforDelSell = bllBase.Int32(dr["NCOLLSTOCKFORDELIVERYSELL"]),
                    nCrforsale = bllBase.Int32(dr["NINCLUDECREDITFORSALE"]),                 
                    rowState=Convert.ToBoolean(dr["isNewClient"]) ? ConstantsToFE.ROWSTATE_INSERT : ConstantsToFE.EMPTYSTRING
                }).ToList();
            }
            catch (Exception e)
            {

                throw e;
            }
            return olistModal;
        }

        /// <summary>
        /// Builds code and name pairs from the INSTRTEMPLATECODE and INSTRTEMPLATENAME columns of
        /// the DAL's instrument result.
        /// </summary>
        private List<ModFEInstrument> TOInstrument(DataTable dTable)
        {
            List<ModFEInstrument> olistInstrument = null;
            try
            {
                olistInstrument = dTable.Rows.Cast<DataRow>().Select(dr => new ModFEInstrument
                {
                    InstrumentCode = bllBase.String(dr["INSTRTEMPLATECODE"], true),
                    InstrumentName = bllBase.String(dr["INSTRTEMPLATENAME"], true)
                }).ToList();
            }
            catch (Exception e)
            {

                throw e;
            }
            return olistInstrument;
        }

        /// <summary>
        /// Reads the default flags of every instrument template. NVL turns null columns into 0, so
        /// TOLookUp always gets numbers.
        /// </summary>
        public DataTable getFrontendprflookup()
        {
          
            // The source column NCLOSERFOR is returned under the alias NMARGINALLOWED, so
            // consumers see it as the margin-allowed flag.
            string clause = @"select Nvl(NCLOSERFOR,0) NMARGINALLOWED,Nvl(NINCLUDECREDITFORSALE,0) NINCLUDECREDITFORSALE,
                        Nvl(NDELIVERYMARGINPERCENTAGE,0) NDELIVERYMARGINPERCENTAGE,Nvl(NOWNORDERSALLOWED,0) NOWNORDERSALLOWED,
                         Nvl(NALLOWDELORDERSHORTSELLING,0) NALLOWDELORDERSHORTSELLING,Nvl(NALLOWAUTOSQUAREOFF,0) NALLOWAUTOSQUAREOFF,
                        Nvl(NALLOWONLYSQROFFORDERS,0) NALLOWONLYSQROFFORDERS,Nvl(NMARGINPERCENT,0) NMARGINPERCENT,
                        Nvl(NT2TPERCENT,0) NT2TPERCENT,Nvl(NSTOPBUYING,0) NSTOPBUYING,Nvl(NSTOPSELLING,0) NSTOPSELLING,
                        Nvl(NALLOWEDPOAQTY,0) NALLOWEDPOAQTY,Nvl(NCOLLSTOCKFORDELIVERYSELL,0) NCOLLSTOCKFORDELIVERYSELL,
                        Nvl(NDELIVERYALLOWED,0) NDELIVERYALLOWED,
                        CINSTRTEMPLATECODE instrTemplateCode, CTEMPCODE cTemplateCode
                        from LDINSTRTEMPLATE";
                        
            DataTable dt = new dalLDClassLibrary(oCurrUser).LD_DataTable(clause, true);

            return dt;
        }


       /// <summary>
       /// Passes one template setting and the user's action straight to the DAL and returns its
       /// result string unchanged.
       /// </summary>
       public String SaveData(ModFEPreferenceDetails mTempSetting, string UserAction)
        {
            return new DALFrontEndPreference(oCurrUser).SaveData(mTempSetting, UserAction);
        }
        /// <summary>
        /// Returns saved template settings compressed into one payload. Only the first table of the
        /// DAL's DataSet is read, so that call must return at least one table.
        /// </summary>
        public clsZipFile GetFrontendTempData()
        {
            DataSet oDSDivAcc = new DataSet();
            List<ModFEPreferenceDetails> lstTempData = new List<ModFEPreferenceDetails>();
            oDSDivAcc = new DALFrontEndPreference(oCurrUser).GetFrontendTempData();
            lstTempData = TOFrontendtempdata(oDSDivAcc.Tables[0]);
            return Compressor.Execute(lstTempData, true);
        }

        /// <summary>
        /// Maps template rows, keeping template code and name instead of client fields. Unlike
        /// TOModal, it sets no client identity, IsNewClient or rowState.
        /// </summary>
        private List<ModFEPreferenceDetails> TOFrontendtempdata(DataTable dTable)
        {
            List<ModFEPreferenceDetails> olistModal = null;
            olistModal = dTable.Rows.Cast<DataRow>().Select(dr => new ModFEPreferenceDetails
            {
                ownOrdersAllowed = bllBase.Double(dr["NOWNORDERSALLOWED"]),
                allowOrderShortSelling = bllBase.Double(dr["NALLOWDELORDERSHORTSELLING"]),
                allowAutoSquareOff = bllBase.Double(dr["NALLOWAUTOSQUAREOFF"]),
                allowOnlySquareOff = bllBase.Double(dr["NALLOWONLYSQROFFORDERS"]),
                marginAllowed = bllBase.Double(dr["NMARGINALLOWED"]),
                deliveryAllowed = bllBase.Double(dr["NDELIVERYALLOWED"]),
                stopBying = bllBase.Double(dr["NSTOPBUYING"]),
                stopSelling = bllBase.Double(dr["NSTOPSELLING"]),
                marginPercent = bllBase.Double(dr["NMARGINPERCENT"]),
                deliveryMarginPercent = bllBase.Double(dr["NDELIVERYMARGINPERCENTAGE"]),
                t2Percent = bllBase.Double(dr["NT2TPERCENT"]),
                nCrforsale= bllBase.Int32(dr["NINCLUDECREDITFORSALE"]),
                nStockforDelSell= bllBase.Int32(dr["NCOLLSTOCKFORDELIVERYSELL"]),
                nAllowpoaQty= bllBase.Int32(dr["NALLOWEDPOAQTY"]),
                cTemplateCode = bllBase.String(dr["cTemplateCode"], true),
                cTemplateName = bllBase.String(dr["cTemplateName"], true),
                instrTemplateCode = bllBase.String(dr["instrTemplateCode"], true)

            }).ToList();
            return olistModal;
        }
    }
}
