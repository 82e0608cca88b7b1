/*
 * Serves pledge and unpledge request data for the current user and saves edits that clients
 * upload. Read methods query the database, either directly or through dalUnpledgeRequest, map rows
 * onto model lists, serialize them with Compressor and return a clsZipFile. Save methods do the
 * reverse: they read an uploaded compressed file from the download folder, deserialize a two-slot
 * container (rows, then parameters), write the rows to an XML file and hand that file's path to
 * the DAL. Each DAL-backed call creates its own dalUnpledgeRequest in a shared field, which
 * Inner_Dispose releases.
 */
using DAL;
using Model;
using Serialization;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace BLL
{
    /// <summary>
    /// Instances are bound to one user, and the DAL field is shared across methods. Concurrent
    /// calls on the same instance would overwrite each other's DAL object, so use one instance per
    /// caller.
    /// </summary>
    public class bllUnpledgeRequest : BllDisposable
    {
        /// <summary>
        /// Holds the DAL object for the duration of a single public call. It is created fresh at
        /// the start of each call and released by Inner_Dispose.
        /// </summary>
        private DAL.dalUnpledgeRequest objDALUnpledger = null;
        public bllUnpledgeRequest(modUser vCurrUserObj)
        {
            CurrUserObj = vCurrUserObj;
        }

        /// <summary>
        /// Its FirmNumber is prefixed to every table name in GetPledgeDetails. The same object is
        /// handed to every DAL instance created here.
        /// </summary>
        private Model.modUser CurrUserObj { get; set; }

        /// <summary>
        /// Disposes the current DAL object and nulls the field, so a second call in the same
        /// finally block or a later call is a no-op.
        /// </summary>
        private void Inner_Dispose()
        {
            if (this.objDALUnpledger != null) this.objDALUnpledger.Dispose();

            this.objDALUnpledger = null;
        }

        /// <summary>
        /// Maps an uploaded file name to its full path. It removes the last extension and then
        /// rejects unusable names. For example, "pledge.zip" becomes "pledge". A name with no dot
        /// makes LastIndexOf return -1, so Remove throws ArgumentOutOfRangeException before any
        /// check runs.
        /// </summary>
        private static string GetUploadedFilePath(string fileName)
        {
            string name = fileName.Remove(fileName.LastIndexOf('.'));
            // The first test rejects names made only of dots (for example "..zip" becomes ".").
            // The second test rejects any name that contains a directory part: "sub/pledge.zip"
            // gives "sub/pledge", whose file name "pledge" differs, so an ArgumentException is
            // thrown.
            if (name.Trim('.').Length == 0 || name != System.IO.Path.GetFileName(name))
                throw new ArgumentException("Invalid file name", nameof(fileName));
            return bllBase.getDownloadPath(name);
        }

        /// <summary>
        /// Returns pledge codes for the given option. "PL" and "PR" join pledge detail, master and
        /// beneficiary tables, and "PR" keeps only rows whose private id is '*'. Any other value,
        /// including null, lists the distinct codes of type 'CPC'.
        /// </summary>
        public Model.clsZipFile GetPledgeDetails(string tcoption)
        {
            List<Model.ListContainer> ListContainer = new System.Collections.Generic.List<Model.ListContainer>();

            List<Model.PledgeDetails> lst = new System.Collections.Generic.List<Model.PledgeDetails>();

            string sqlstring = string.Empty;

            if (tcoption == "PL" || tcoption == "PR")
            {
                sqlstring = "    select  \b";
                sqlstring += "    BENDP.cbendpcode CPLEDGECODE \b";
                sqlstring += "    ,PLG.CPLEDGEPRIVATEID CPLEDGEPRIVATEID\b";
                sqlstring += "    ,BENDP.cbendpname CPLEDGEENAME \b";
                sqlstring += "    ,BENDP.nexchangemargin NEXCHANGEMARGIN \b";
                sqlstring += "    from \b";
                sqlstring += "    " + CurrUserObj.FirmNumber + "t_pledgedetail PLDTL \b";
                sqlstring += "    left join \b";
                sqlstring += "    " + CurrUserObj.FirmNumber + "t_pledgemaster PLG \b";
                sqlstring += "    on PLDTL.cpledgeid = PLG.cpledgeid \b";
                sqlstring += "    left join   \b";
                sqlstring += "    " + CurrUserObj.FirmNumber + "t_bendp BENDP  \b";
                sqlstring += "    on   BENDP.CPLEDGEPRIVATEID = PLG.CPLEDGEPRIVATEID \b";
                sqlstring += "    where  BENDP.cbendpcode != '*'";

                // This condition is appended after the where clause built above, so "PR" returns a
                // subset of what "PL" returns.
                if (tcoption == "PR") sqlstring += "    AND BENDP.CPLEDGEPRIVATEID = '*'";
            }
            else
            {
                // Only CPLEDGECODE is selected here. The other PledgeDetails fields are left to
                // whatever BLLConverter returns for columns the table does not have.
                sqlstring = "select distinct CBENDPCODE CPLEDGECODE from " + CurrUserObj.FirmNumber + "T_BENDP where CTYPE='CPC'";
            }

            DataTable dt = new dalLDClassLibrary(CurrUserObj).LD_DataTable(sqlstring, true);

            // Column aliases are renamed on the model: CPLEDGECODE goes to CDPCODE and
            // CPLEDGEPRIVATEID goes to CDPID.
            lst = dt.Rows.Cast<DataRow>().Select(dr => new PledgeDetails()
            {
                CDPCODE = BLLConverter.GetString(dr, "CPLEDGECODE"),
                CDPID = BLLConverter.GetString(dr, "CPLEDGEPRIVATEID"),
                CPLEDGEENAME = BLLConverter.GetString(dr, "CPLEDGEENAME"),
                NEXCHANGEMARGIN = BLLConverter.GetInt32(dr, "NEXCHANGEMARGIN"),
            }).ToList();

            // Serializes the whole list into a single container slot, which Execute packs into the
            // returned zip object.
            ListContainer = Compressor.AddCollection(Compressor.ExeByte(lst));
            return Compressor.Execute(ListContainer);
          }

        /// <summary>
        /// Loads the pledge summary through the DAL and returns it as a zip object. Large results
        /// are split before serialization. A null or empty table raises "No details found", and the
        /// finally block still releases the DAL object and the intermediate collections.
        /// </summary>
        public Model.clsZipFile getpledgeSummaryDetails(Model.modPledgeRequestparam param)
        {
            List<Model.ListContainer> ListContainer = new System.Collections.Generic.List<Model.ListContainer>();

            List<Model.PledgeReqDetails> lst = new System.Collections.Generic.List<Model.PledgeReqDetails>();

            System.Data.DataTable dt = null;

            this.objDALUnpledger = new DAL.dalUnpledgeRequest(CurrUserObj);

            try
            {

                // Row counter captured by the projection below. ToList enumerates rows once in
                // table order, so Indexvalue runs 0, 1, 2 and so on; the third row gets 2.
                int i = 0;

                dt = this.objDALUnpledger.getpledgeSummaryDetails(param);
                if (dt == null || dt.Rows.Count == 0) throw new Exception("No details found");

                lst = dt.Rows.Cast<DataRow>().Select(dr => new PledgeReqDetails()
                {
                    CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                    CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                    CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                    CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                    CBENDPID = BLLConverter.GetString(dr, "CBENDPID"),
                    CBENDPCODE = BLLConverter.GetString(dr, "CBENDPCODE"),
                    CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                    CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                    CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                    CDEALER = BLLConverter.GetString(dr, "CDEALER"),
                    CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                    CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                    CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                    CBRANCHNAME = BLLConverter.GetString(dr, "CBRANCHNAME"),
                    CROCODE = BLLConverter.GetString(dr, "CROCODE"),
                    CRONAME = BLLConverter.GetString(dr, "CRONAME"),
                    CZOCODE = BLLConverter.GetString(dr, "CZOCODE"),
                    CZONAME = BLLConverter.GetString(dr, "CZONAME"),
                    NTOTALQUANTITY = BLLConverter.GetDouble(dr, "NTOTALQUANTITY"),
                    NQUANTITYPASSED = BLLConverter.GetDouble(dr, "NQUANTITYPASSED"),
                    NQUANTITYUNPLEDGE = BLLConverter.GetDouble(dr, "NQUANTITYUNPLEDGE"),
                    NBALANCEQTY = BLLConverter.GetDouble(dr, "NBALANCEQTY"),
                    CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                    Indexvalue = i++,
                }).ToList();

                // Splits the list using 50000 as the chunk size, then serializes the chunks. The
                // ref call can replace collectionList.
                var collectionList = Compressor.SplitIntoChunks(lst, 50000);
                var clZipCollection = Compressor.SerializeLargeData(ref collectionList);

                ListContainer = Compressor.AddCollection(Compressor.ExeByte(clZipCollection));
                return Compressor.Execute(ListContainer);
            }
            catch (Exception ex)
            {
                // Rethrows after the finally block has run, so cleanup happens on both the success
                // and failure paths.
                throw (ex);
            }
            finally
            {
                this.Inner_Dispose();
                DisposeDataTable(ref dt);
                this.DisposeGenericList(ref ListContainer);
                this.DisposeGenericList(ref lst);
            }
          }

        /// <summary>
        /// Saves broker request rows uploaded by a client. The uploaded file must deserialize to a
        /// container holding the row list in slot 0 and the request parameters in slot 1. The rows
        /// are written to an XML file whose path goes to the DAL, and the DAL's result string is
        /// returned unless ErrorHelper reports an error in it.
        /// </summary>
        public string SavepledgeSummaryDetails(string fileName)
        {

            var bytearr = Compressor.ConvertFileToByteArr(GetUploadedFilePath(fileName));
            var byteArray = Compressor.getUncompressByteArray(bytearr);

            // Drops the reference to the compressed buffer once the uncompressed copy exists.
            bytearr = null;

            List<Model.ListContainer> ListContainer = new System.Collections.Generic.List<Model.ListContainer>();
            // If the payload is not a ListContainerObj, the "as" cast yields null and the indexing
            // on the next line throws. This happens before the DAL object is created, so nothing
            // needs releasing.
            ListContainerObj ListObj = Serialization.Server.Deserialize(byteArray) as ListContainerObj;
            List<Model.PledgeReqDetails> lst = ListObj[0] as List<Model.PledgeReqDetails>;
            Model.modPledgeRequestparam param = ListObj[1] as Model.modPledgeRequestparam;
            this.objDALUnpledger = new DAL.dalUnpledgeRequest(CurrUserObj);
            try
            {
                string retunvalue = string.Empty;

                // The XML file name is built from getFileName with a "Brkreq_" prefix. The
                // existence check below must use the same folder and name that ListToXml wrote to.
                var filenam = bllBase.getFileName();
                string content = $"Brkreq_{filenam}";


                XmlFileWriter.ListToXml(lst, content);

                var filepath = bllBase.getDownloadPath("", false);

                // If the XML file is missing, the error code from BLLErrorType is returned in
                // place of a DAL result. That code passes through the same HasError check as a DAL
                // result.
                if (System.IO.File.Exists(filepath + content + ".xml"))
                    retunvalue = this.objDALUnpledger.SavepledgeSummaryDetails(filepath + content + ".xml", param);
                else
                    retunvalue = BLLErrorType.ErrorFileNotExists;

                string reason = string.Empty;
                // HasError extracts the message from the result string, and it is raised as an
                // exception, so callers only receive successful results.
                if (DAL.ErrorHelper.HasError(retunvalue, out reason)) throw new Exception(reason);

                return retunvalue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Inner_Dispose();
                this.DisposeGenericList(ref ListContainer);
                // ListObj is non-null here, because a null container would have thrown before the
                // try block was entered.
                ListObj.Clear();
                ListObj = null;
                this.DisposeGenericList(ref lst);
            }
        }

        /// <summary>
        /// Follows the same upload, XML and DAL sequence as SavepledgeSummaryDetails, with the same
        /// "Brkreq_" file prefix, but calls the DAL's SavePledgeResponce. Its finally block
        /// releases only the DAL object.
        /// </summary>
        public string SavePledgeResponce(string fileName)
        {
            var bytearr = Compressor.ConvertFileToByteArr(GetUploadedFilePath(fileName));
            var byteArray = Compressor.getUncompressByteArray(bytearr);

            List<Model.ListContainer> ListContainer = new System.Collections.Generic.List<Model.ListContainer>();
            ListContainerObj ListObj = Serialization.Server.Deserialize(byteArray) as ListContainerObj;
            List<Model.PledgeReqDetails> lst = ListObj[0] as List<Model.PledgeReqDetails>;
            Model.modPledgeRequestparam param = ListObj[1] as Model.modPledgeRequestparam;
            this.objDALUnpledger = new DAL.dalUnpledgeRequest(CurrUserObj);
            try
            {
                string retunvalue = string.Empty;

                string content = $"Brkreq_{bllBase.getFileName()}";
               

                XmlFileWriter.ListToXml(lst, content);

                var filepath = bllBase.getDownloadPath("", false);

                if (System.IO.File.Exists(filepath + content + ".xml"))
                    retunvalue = this.objDALUnpledger.SavePledgeResponce(filepath + content + ".xml", param);
                else
                    retunvalue = BLLErrorType.ErrorFileNotExists;

                string reason = string.Empty;
                if (DAL.ErrorHelper.HasError(retunvalue, out reason)) throw new Exception(reason);

                return retunvalue;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                this.Inner_Dispose();
            }
        }

        /// <summary>
        /// Returns unpledge request data as a zip object with two serialized slots: request rows
        /// and unpledge history. Both slots are always present; for form types other than
        /// "BrkrRequest" the second slot holds an empty list.
        /// </summary>
        public Model.clsZipFile getUnpledgeReqDetails(Model.modPledgeRequestparam param)
        {
            List<Model.ListContainer> ListContainer = new System.Collections.Generic.List<Model.ListContainer>();

            List<Model.PledgeReqDetails> lst = new System.Collections.Generic.List<Model.PledgeReqDetails>();

            List<Model.UnPledgeReqDetails> Unpledgelst = new System.Collections.Generic.List<Model.UnPledgeReqDetails>();


            this.objDALUnpledger = new DAL.dalUnpledgeRequest(CurrUserObj);
            try
            {
                int i = 0;
                DataSet DS = this.objDALUnpledger.getUnpledgeReqDetails(param);
                if (DS == null || DS.Tables.Count == 0) throw new Exception("No details found");
                // The "BrkrRequest" branch needs the DAL to return a second table, which supplies
                // the unpledge history rows.
                if (param.FormType == "BrkrRequest")
                {
                    lst = DS.Tables[0].Rows.Cast<DataRow>().Select(dr => new PledgeReqDetails()
                    {
                        CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                        CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                        CCLIENTCODE = BLLConverter.GetString(dr, "CCLIENTCODE"),
                        CCLIENTNAME = BLLConverter.GetString(dr, "CCLIENTNAME"),
                        CBRANCHCODE = BLLConverter.GetString(dr, "CBRANCHCODE"),
                        CFAMILY = BLLConverter.GetString(dr, "CFAMILY"),
                        CSUBFAMILY = BLLConverter.GetString(dr, "CSUBFAMILY"),
                        CDEALER = BLLConverter.GetString(dr, "CDEALER"),
                        CTEAMLEADER = BLLConverter.GetString(dr, "CTEAMLEADER"),
                        CINTRODUCERCODE = BLLConverter.GetString(dr, "CINTRODUCERCODE"),
                        CRELATIONSHIPCODE = BLLConverter.GetString(dr, "CRELATIONSHIPCODE"),
                        NDOCKETNUMBER = BLLConverter.GetDouble(dr, "NDOCKETNUMBER"),
                        NTOTALQUANTITY = BLLConverter.GetDouble(dr, "NTOTALQUANTITY"),
                        NQUANTITYPASSED = BLLConverter.GetDouble(dr, "NQUANTITYPASSED"),
                        NQUANTITYUNPLEDGE = BLLConverter.GetDouble(dr, "NQUANTITYUNPLEDGE"),
                        NBALANCEQTY = BLLConverter.GetDouble(dr, "NBALANCEQTY"),
                        CISINCODE = BLLConverter.GetString(dr, "CISINCODE"),
                        NMARKETRATE = BLLConverter.GetDouble(dr, "NMARKETRATE"),
                        Indexvalue = i++,
                    }).ToList();
                    Unpledgelst = DS.Tables[1].Rows.Cast<DataRow>().Select(dr => new UnPledgeReqDetails()
                    {
                        CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                        CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                        NQUANTITYUNPLEDGE = BLLConverter.GetDouble(dr, "NQUANTITYUNPLEDGE"),
                        NDOCKETNUMBER = BLLConverter.GetDouble(dr, "NDOCKETNUMBER"),
                        DEXECUTIONDATE = BLLConverter.GetDateTime(dr, "DEXECUTIONDATE"),
                        NUNPLEDGESERIALNO = BLLConverter.GetDouble(dr, "NUNPLEDGESERIALNO"),
                    }).ToList();
                }
                
                else lst = DS.Tables[0].Rows.Cast<DataRow>().Select(dr => new PledgeReqDetails()
                {
                    CSCRIPCODE = BLLConverter.GetString(dr, "CSCRIPCODE"),
                    CSCRIPNAME = BLLConverter.GetString(dr, "CSCRIPNAME"),
                    NTOTALQUANTITY = BLLConverter.GetDouble(dr, "NTOTALQUANTITY"),
                    NQUANTITYPASSED = BLLConverter.GetDouble(dr, "NQUANTITYPASSED"),
                    NQUANTITYUNPLEDGE = BLLConverter.GetDouble(dr, "NQUANTITYUNPLEDGE"),
                    NDOCKETNUMBER = BLLConverter.GetDouble(dr, "NDOCKETNUMBER"),
                    Indexvalue = i++,
                }).ToList();


                // The order of the arguments fixes the slot positions the caller reads: request
                // rows first, unpledge history second.
                ListContainer = Compressor.AddCollection(Compressor.ExeByte(lst), Compressor.ExeByte(Unpledgelst));

                return Compressor.Execute(ListContainer);
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Inner_Dispose();
            }
        }

        /// <summary>
        /// Writes uploaded unpledge request updates to an XML file with the "Updbrkreq_" prefix and
        /// passes its path and parameters to the DAL's UpdateUnpledgerequest. Errors reported in
        /// the result string are raised as exceptions. This method has no try/finally, so
        /// Inner_Dispose is not called here.
        /// </summary>
        public string UpdateUnpledgerequest(string fileName)
        {
            var bytearr = Compressor.ConvertFileToByteArr(GetUploadedFilePath(fileName));
            var byteArray = Compressor.getUncompressByteArray(bytearr);

            List<Model.ListContainer> ListContainer = new System.Collections.Generic.List<Model.ListContainer>();
            ListContainerObj ListObj = Serialization.Server.Deserialize(byteArray) as ListContainerObj;
            List<Model.PledgeReqDetails> lst = ListObj[0] as List<Model.PledgeReqDetails>;
            Model.modPledgeRequestparam param = ListObj[1] as Model.modPledgeRequestparam;
            this.objDALUnpledger = new DAL.dalUnpledgeRequest(CurrUserObj);

            string retunvalue = string.Empty;

            var filenam = bllBase.getFileName();
            string content = $"Updbrkreq_{filenam}";


            XmlFileWriter.ListToXml(lst, content);

            var filepath = bllBase.getDownloadPath("", false);

            // Uses the same existence check as the save methods. A missing file returns the
            // BLLErrorType code, which HasError then evaluates.
            if (System.IO.File.Exists(filepath + content + ".xml"))
                retunvalue = this.objDALUnpledger.UpdateUnpledgerequest(filepath + content + ".xml", param);
            else
                retunvalue = BLLErrorType.ErrorFileNotExists;

            string reason = string.Empty;
            if (DAL.ErrorHelper.HasError(retunvalue, out reason)) throw new Exception(reason);

            return retunvalue;
        }
    }
}
