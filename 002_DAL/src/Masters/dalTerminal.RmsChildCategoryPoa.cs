/*
 * Writes RMS child-level category rows through a database link inside one transaction, and runs a
 * POA stock update from a text file in the download folder. setrmschildcat picks one SQL
 * statement, logs an option-history entry, binds parameters by name, executes and commits, and
 * returns a status text instead of throwing. setpoa checks that the built file path stays under
 * the download folder using IsWithinFolder, then passes it to a generic update function along with
 * the shared LDCommon state. setpoa reads errors back from LDCommon.gcErrormessage and passes
 * LDCommon to DBConnection.Kill when it finishes.
 */
using System;
using Oracle.ManagedDataAccess.Client;
using System.Data;
using System.IO;
namespace DAL.Masters
{
    public partial class dalTerminal : DalDispose
    {
        /// <summary>
        /// The branch is chosen by rmschild.tcoptname first ("deactivate"), then by the first
        /// character of tcUseraction: "A" inserts, "E" updates limits, "H" sets BENABLED=1. A
        /// failure inside the try returns the exception message rather than throwing.
        /// </summary>
        public string setrmschildcat(Model.rmschildcat rmschild, string tcUseraction)
       {
            string lcErrorr = string.Empty;
            OracleTransaction loTrans = null;
            // The transaction starts outside the try, so a failure here reaches the caller instead
            // of becoming the returned message.
            loTrans = LDCommon.gcConn.BeginTransaction();
            OracleCommand loInsert = LDCommon.gcConn.CreateCommand();
            loInsert.CommandType = System.Data.CommandType.Text;
            // Binding by name lets :pchequeno appear twice in the deactivate SQL with one
            // parameter, and lets parameters be added in any order.
            loInsert.BindByName = true;
            loInsert.Transaction = loTrans;
            string lcSql = string.Empty;
            try
            {
                if (rmschild.tcoptname == "deactivate")
                {
                    new DAL.dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "DeactivateRMSChildsegment", 2850, "ENTRY", "", "", 0, true, 1);

                    lcSql = "UPDATE DCLRMSCHILDLEVEL@DCMSPREPROD SET BACTIVE =0,DUPDATE=SYSDATE,";
                    lcSql += "DEACTIDATE=SYSDATE,";
                    // The inner query takes the name of the user whose code is :pfirm (the current
                    // FirmNumber). The outer query picks a code with that name and firm number
                    // :pchequeno. ROWNUM<2 limits each to one row.
                    lcSql += "CUSER =(SELECT CUSERCODE FROM CLASSUSERS WHERE CFIRMNUMBER =:pchequeno ";
                    lcSql += "AND CUSERNAME=(SELECT CUSERNAME FROM CLASSUSERS WHERE CUSERCODE=:pfirm AND ROWNUM<2) AND ROWNUM<2)";
                    lcSql += " WHERE CUSERNAME=:pchequeno AND CCHILDLEVELCATEGORY=:preceipt";
                    // Only rows with BMODIFIED=0 and BENABLED=1 are deactivated. If no row
                    // matches, the commit still happens and success is reported.
                    lcSql += " AND NPRODUCTCODE=:poldcheque AND BMODIFIED=0 AND BENABLED=1";
                    loInsert.Parameters.Add("pchequeno", rmschild.tcchequeno);
                    loInsert.Parameters.Add("pfirm", _CurrentUser.FirmNumber);
                    loInsert.Parameters.Add("preceipt", rmschild.tcreceiptno);
                    loInsert.Parameters.Add("poldcheque", rmschild.tcoldchequeno);
                }
               
                else if ((tcUseraction.Substring(0, 1) == "A") | (tcUseraction.Substring(0, 1) == "E"))
                {
                    new DAL.dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "InactivateRMSChildsegment" + tcUseraction, 2755, "ENTRY", "", "", 0, true, 1);
                    // tcUseraction is only read when tcoptname is not "deactivate". An empty or
                    // null value makes Substring throw, which the catch turns into the returned
                    // message.
                    if (tcUseraction.Substring(0, 1) == "A")
                    {

                        lcSql = "INSERT INTO DCLRMSCHILDLEVEL@DCMSPREPROD(CALLLEVELCATEGORY,NPRODUCTCODE,CCHILDLEVELCATEGORY,CUCCCATEGORY,NEXPOSURELIMIT,NTURNOVERLIMIT,NGROSSEXPOSUREDERLIMIT,NCOMBINEDLIMIT,CSEGMENT) ";
                        lcSql += "VALUES (:pallcat,:pproduct,:pchildcat,:puccat,:pexposure,:pturnover,:pgross,:pcombined,:psegment)";
                        loInsert.Parameters.Add("pallcat", rmschild.CALLLEVELCATEGORY);
                        // Numeric fields are bound as their ToString text.
                        loInsert.Parameters.Add("pproduct", rmschild.NPRODUCTCODE.ToString());
                        loInsert.Parameters.Add("pchildcat", rmschild.CCHILDLEVELCATEGORY);
                        loInsert.Parameters.Add("puccat", rmschild.CUCCCATEGORY);
                        loInsert.Parameters.Add("pexposure", rmschild.NEXPOSURELIMIT.ToString());
                        loInsert.Parameters.Add("pturnover", rmschild.NTURNOVERLIMIT.ToString());
                        loInsert.Parameters.Add("pgross", rmschild.NGROSSEXPOSUREDERLIMIT.ToString());
                        loInsert.Parameters.Add("pcombined", rmschild.NCOMBINEDLIMIT.ToString());
                        loInsert.Parameters.Add("psegment", rmschild.CSEGMENT);
                    }
                    else if (tcUseraction.Substring(0, 1) == "E")
                    {

                        lcSql = "UPDATE DCLRMSCHILDLEVEL@DCMSPREPROD SET ";
                        lcSql += "CUCCCATEGORY=:puccat,CCHILDLEVELCATEGORY=:pchildcat,NEXPOSURELIMIT=:pexposure,NTURNOVERLIMIT=:pturnover,";
                        lcSql += "NGROSSEXPOSUREDERLIMIT=:pgross,NCOMBINEDLIMIT=:pcombined,CSEGMENT=:psegment";
                        // Rows match on CALLLEVELCATEGORY and NPRODUCTCODE only, so every segment
                        // for that pair gets the new values.
                        lcSql += " WHERE CALLLEVELCATEGORY=:pallcat AND NPRODUCTCODE=:pproduct";
                        loInsert.Parameters.Add("puccat", rmschild.CUCCCATEGORY);
                        loInsert.Parameters.Add("pchildcat", rmschild.CCHILDLEVELCATEGORY);
                        loInsert.Parameters.Add("pexposure", rmschild.NEXPOSURELIMIT.ToString());
                        loInsert.Parameters.Add("pturnover", rmschild.NTURNOVERLIMIT.ToString());
                        loInsert.Parameters.Add("pgross", rmschild.NGROSSEXPOSUREDERLIMIT.ToString());
                        loInsert.Parameters.Add("pcombined", rmschild.NCOMBINEDLIMIT.ToString());
                        loInsert.Parameters.Add("psegment", rmschild.CSEGMENT);
                        loInsert.Parameters.Add("pallcat", rmschild.CALLLEVELCATEGORY);
                        loInsert.Parameters.Add("pproduct", rmschild.NPRODUCTCODE.ToString());
                    }
                }
                else if (tcUseraction.Substring(0, 1) == "H")
                {
                    new DAL.dalLDClassLibrary(_CurrentUser).OptionHistory("RMS", "MakerAuthorication", 2755, "ENTRY", "", "", 0, true, 1);
                    // Unlike the edit, the enable step also matches on CSEGMENT.
                    lcSql = "UPDATE DCLRMSCHILDLEVEL@DCMSPREPROD SET BENABLED=1 WHERE CALLLEVELCATEGORY=:pallcat";
                    lcSql += " AND NPRODUCTCODE=:pproduct AND CSEGMENT=:psegment";
                    loInsert.Parameters.Add("pallcat", rmschild.CALLLEVELCATEGORY);
                    loInsert.Parameters.Add("pproduct", rmschild.NPRODUCTCODE.ToString());
                    loInsert.Parameters.Add("psegment", rmschild.CSEGMENT);
                }
                // If no branch assigned SQL, the text stays empty, execution fails, and the error
                // message is returned.
                loInsert.CommandText = lcSql;
               

                loInsert.ExecuteNonQuery();
                loTrans.Commit();
                loInsert.Dispose();
                loInsert = null;
                loTrans.Dispose();
                // Clearing loTrans after the commit keeps the finally block from rolling back work
                // that is already committed.
                loTrans = null;
                lcErrorr = "Successfully Updated";
            }
            catch (Exception ex)
            {
                lcErrorr = ex.Message;
            }
            finally
            {
                // loTrans is still set only when a step before the commit failed.
                if (loTrans != null)
                {
                    loTrans.Rollback();
                }
            }
            return lcErrorr;
        }

        /// <summary>
        /// Returns the message from updatepoanonpoastock. Failures become exceptions only when
        /// LDCommon.gcErrormessage holds an error.
        /// </summary>
        public string setpoa(string tcFilename, string tcPoaflag, DateTime tdtransactiondate)
        {
            string message = string.Empty;
            string lcerror = string.Empty;
            try
            {
                genericfunctions.genfunction loGenFunction = new genericfunctions.genfunction();

                string lcDownloadPath = bllBase.getDownloadPath();
                // The name is appended directly, so "poa01" with a download path of "D:\dl\" gives
                // "D:\dl\poa01.txt".
                string lcFilePath = lcDownloadPath + tcFilename + ".txt";
                if (!IsWithinFolder(lcDownloadPath, lcFilePath))
                {
                    throw new ArgumentException("Invalid file name.", "tcFilename");
                }

                message = loGenFunction.updatepoanonpoastock(LDCommon, lcFilePath, tcPoaflag, tdtransactiondate);
                lcerror = LDCommon.gcErrormessage;

                // The update reports problems through LDCommon.gcErrormessage, not its return
                // value, so the message is checked here.
                if (ErrorHelper.HasError(lcerror))
                {
                    throw new Exception(lcerror);
                }

            }
            catch (Exception)
            {
                // Any exception, including the invalid-name one, is rethrown only if
                // gcErrormessage holds an error. Otherwise the method returns whatever message was
                // set.
                lcerror = LDCommon.gcErrormessage;
                if (ErrorHelper.HasError(lcerror))
                    throw new Exception(lcerror);
            }
            finally
            {
                // Runs on success and failure alike.
                DBConnection.Kill(LDCommon);
            }
            return message;
        }

        /// <summary>
        /// Resolves both paths fully before comparing. For base "C:\dl", "C:\dl\..\x.txt" resolves
        /// to "C:\x.txt", which lies outside the base and gives false.
        /// </summary>
        private static bool IsWithinFolder(string tcBaseFolder, string tcFilePath)
        {
            string lcRoot = Path.GetFullPath(string.IsNullOrEmpty(tcBaseFolder) ? "." : tcBaseFolder);
            // The trailing separator keeps a sibling such as "C:\dl2\a.txt" from matching base
            // "C:\dl".
            if (!lcRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                lcRoot += Path.DirectorySeparatorChar;
            }
            string lcFull = Path.GetFullPath(tcFilePath);
            // The comparison ignores case.
            return lcFull.StartsWith(lcRoot, StringComparison.OrdinalIgnoreCase);
        }
    }
}
