/*
 * Wraps client lookups (CheckVolBrokCode, nominee proof ids, KRA status, second and third nominee
 * details, guardian details) around clsClientInformation. Each public method creates a new
 * clsClientInformation, passes it the shared _oLD object, then reads _oLD.gcErrormessage and
 * rethrows that text as an Exception when ErrorHelper flags it. Every public method hands _oLD to
 * Kill in a finally block, so this runs whether the lookup succeeded or threw. A private helper
 * appends raw PAN verification responses to a text file.
 */
using System;
using System.Data;
using System.Linq;
using System.IO;
using System.Text;

namespace DAL
{
    public partial class dalClientInformation : DalDispose
    {

        /// <summary>
        /// Unlike the other lookups, this one tests the message with ErrorHelper.HasError instead
        /// of HasErrorNoDet, so the two helpers decide which messages count as failure.
        /// </summary>
        public DataTable CheckVolBrokCode(string mValue, string vCheckFor)
        {
            DataTable dtResult = null;
            try
            {
                // This empty table is overwritten by the returned one; if the lookup fails, the
                // exception propagates and no table is returned.
                dtResult = new DataTable();
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.CheckVolBrokCode(mValue, vCheckFor, _oLD);
                // Failures come back as text in _oLD.gcErrormessage rather than as exceptions, so
                // the message must be read here, before Kill runs on _oLD.
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasError(lcErrorMsg))
                {
                    throw new System.Exception(lcErrorMsg);
                }
                return dtResult;
            }
            finally
            {
                // Runs on both the return and the throw path.
                this.Kill(_oLD);
            }
        }

        public DataTable NomineeProofId()
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                // Takes no filter, so the table is whatever getNomineeProofID returns for _oLD.
                dtResult = objClientInformation.getNomineeProofID(_oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtResult;
            }
            finally
            {
                this.Kill(_oLD);
            }
        }
        public DataTable KRAStatusDetail()
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                // Same call and error pattern as NomineeProofId, reading KRA status.
                dtResult = objClientInformation.getKRAStatus(_oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtResult;
            }
            finally
            {
                this.Kill(_oLD);
            }
        }

        private void SavePanVerificationResponse(string vResponse)
        {
            string vFileName = "PanVerificationResponce.txt";
            // The download path is concatenated directly with the file name, so it must already
            // end with a directory separator.
            string vFilePath = bllBase.getDownloadPath() + vFileName.ToString().Trim();

            // Append creates the file if missing and writes at its end; ReadWrite sharing lets
            // other handles keep the file open meanwhile.
            FileStream vFileStream = File.Open(vFilePath, FileMode.Append, FileAccess.Write, FileShare.ReadWrite);
            // Disposing the writer also closes the FileStream opened above.
            using (StreamWriter vWriter = new StreamWriter(vFileStream))
            {
                vWriter.WriteLine(vResponse);
                vWriter.Close();
            }
        }
        /// <summary>
        /// Rows are selected by client code, branch code and internal code, all passed through
        /// unchanged.
        /// </summary>
        public DataTable SecondNomineeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.getSecondminornomineedetail(ccliencode, cbranchcode, cInternalCode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                return dtResult;
            }
            finally
            {
                this.Kill(_oLD);
            }
        }
        /// <summary>
        /// Same as SecondNomineeDetails but calls getThirdminornomineedetail.
        /// </summary>
        public DataTable ThirdNomineeDetails(string ccliencode, string cbranchcode, string cInternalCode)
        {
            DataTable dtResult = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtResult = objClientInformation.getThirdminornomineedetail(ccliencode, cbranchcode, cInternalCode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                {
                    throw new Exception(lcErrorMsg);
                }

                return dtResult;
            }
            finally
            {
                this.Kill(_oLD);
            }
        }

        /// <summary>
        /// Same three keys as the nominee lookups, returning the guardian table.
        /// </summary>
        public DataTable GetClientGuardianDetails(string ccliencode, string cbranchcode, string cInternalCode) 
        {
            DataTable dtGuardian = new DataTable();
            try
            {
                clsClientInformation objClientInformation = new clsClientInformation();
                dtGuardian = objClientInformation.GetClientGuardianDetails(ccliencode, cbranchcode, cInternalCode, _oLD);
                lcErrorMsg = _oLD.gcErrormessage;
                if (ErrorHelper.HasErrorNoDet(lcErrorMsg))
                    throw new Exception(lcErrorMsg);
                return dtGuardian;
            }
            finally
            {
                this.Kill(_oLD);
            }
        }
    }
}
