/*
 * Mutable record for one client's checker review, with profile fields, a list of modIpvQuestions
 * and raw file bytes plus their file names. It has no logic, so nothing keeps cStatus, cLastStatus
 * and IsModified consistent with one another. Unset DateTime members read as DateTime.MinValue.
 */
using System;

namespace Model
{
    /// <summary>modIpvDetails: the values DAL and BLL set and read on it.</summary>
    public class modIpvDetails
    {
        public DateTime dCheckerDate { get; set; }
        public DateTime dDateofReceipt { get; set; }
        public string cCheckerName { get; set; }
        public string cCheckerRemarks { get; set; }
        public string cCheckerIpAddress { get; set; }
        public string cStatus { get; set; }
        public string cClientCode { get; set; }
        public string cOccupation { get; set; }
        public string cResdstatuscode { get; set; }
        /// <summary>
        /// Long, so it holds whole numbers above int's 2,147,483,647 limit but no fractions.
        /// </summary>
        public long nAnnualincome { get; set; }
        public string cGender { get; set; }
        public string cMaritalStatus { get; set; }
        public string cFatherspousename { get; set; }
        public string cMothername { get; set; }
        public string cAccounttype { get; set; }
        public string cCorresaddresstypeflag { get; set; }
        public string cPermaddresstypeflag { get; set; }
        public string cRiskcategory { get; set; }
        public string cDeclarationplace { get; set; }
        public DateTime dDeclarationdate { get; set; }
        public string cFhckycresponserefno { get; set; }
        public string cKraaddressipv { get; set; }
        /// <summary>
        /// Defaults to false and is never set by this type, so it stays false unless the filling
        /// code sets it explicitly.
        /// </summary>
        public bool IsModified { get; set; }
        public string cAction { get; set; }
        public string cMobile { get; set; }
        public string cClientName { get; set; }
        public string cFirmNumber { get; set; }
        public string cPanNo { get; set; }
        public System.DateTime dBirthDate { get; set; }
        /// <summary>
        /// Null until assigned, so a caller must create the list before calling Add on it.
        /// </summary>
        public System.Collections.Generic.List<modIpvQuestions> cQuestions { get; set; }
        public string cImageFileType { get; set; }
        public string cDocumentType { get; set; }
        public string cLastStatus { get; set; }
        /// <summary>
        /// The byte arrays are reference types, so the getter returns the stored array itself and
        /// changes to its contents are seen by every holder of that reference.
        /// </summary>
        public byte[] pVedioClip { get; set; }
        public string cVideoUrl { get; set; }
        public string cVideoFileName { get; set; }
        public byte[] pUploadedDoc { get; set; }
        public string cUploadedDocFileName { get; set; }
        public byte[] pClientImage { get; set; }
        public string cClientImageFileName { get; set; }
        public byte[] pUploadPanCopy { get; set; }
        public string pUploadPanFileName { get; set; }
        public byte[] pUploadProofCopy { get; set; }
        public string pUploadProofFileName { get; set; }
    }
}
