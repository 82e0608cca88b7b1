/*
 * Wraps the two auto payment voucher procedures for one user's database. The constructor picks the
 * database once from the user object. Each method then forwards its arguments unchanged to
 * dalProcedure.Table as alternating name and value pairs and returns whatever table that call
 * yields. payauto takes the selection and settlement filters, while Payautosave takes the series,
 * narration, bank and file settings. Nothing but the database handle is kept between calls, so the
 * two methods may be called in any order on one instance.
 */
using System;
using System.Data;

namespace DAL
{
    /// <summary>
    /// The automatic payment voucher's data layer, which no file holds: each member runs the stored
    /// procedure of its name with the screen's values as parameters and hands back its RESULT cursor
    /// (for the save, the row whose Filepath names the bank file written).
    /// </summary>
    public class dalAutoPayVoucher : DalDispose
    {
        /// <summary>
        /// Set only in the constructor and shared by both methods, so every call on one instance
        /// goes to the same user's database.
        /// </summary>
        private Microsoft.Practices.EnterpriseLibrary.Data.Database moDatabase;

        /// <summary>
        /// The database is fixed here from vCurrUserObj; working against another user's database
        /// needs a new instance.
        /// </summary>
        public dalAutoPayVoucher(Model.modUser vCurrUserObj)
        {
            moDatabase = DBHelper.GetDatabase(vCurrUserObj);
        }

        /// <summary>
        /// Each name string is paired with the value right after it, so each name must match the
        /// procedure's parameter and stay next to its own value.
        /// </summary>
        public DataTable Payautosave(DateTime tdVoucherdate, DateTime tdStartdate, string tcXmlFile, string tcSeriescode, string tcSeriestag, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashbankcode, string tcExchangecode, int tnCqddno, bool tlAutoBankpickup, string tcClientBankfile, string tcBankfile, int tnRtgsgeneratechequeno, string tcCliTransferfile, int tnProducbreakup, int tnPaymentpurpose)
        {
            return dalProcedure.Table(moDatabase, "Payautosave", "tdVoucherdate", tdVoucherdate, "tdStartdate", tdStartdate, "tcXmlFile", tcXmlFile,
                "tcSeriescode", tcSeriescode, "tcSeriestag", tcSeriestag, "tcNarrationline1", tcNarrationline1,
                "tcNarrationline2", tcNarrationline2, "tcNarrationline3", tcNarrationline3,
                "tcNarrationline4", tcNarrationline4, "tcCashbankcode", tcCashbankcode,
                "tcExchangecode", tcExchangecode, "tnCqddno", tnCqddno, "tlAutoBankpickup", tlAutoBankpickup,
                "tcClientBankfile", tcClientBankfile, "tcBankfile", tcBankfile,
                "tnRtgsgeneratechequeno", tnRtgsgeneratechequeno, "tcCliTransferfile", tcCliTransferfile,
                "tnProducbreakup", tnProducbreakup, "tnPaymentpurpose", tnPaymentpurpose);
        }

        /// <summary>
        /// Unlike Payautosave, which takes tnCqddno as an int, this method takes tcCqddno as a
        /// string. It does no checking or defaulting of its own and relays all 35 values as
        /// received.
        /// </summary>
        public DataTable payauto(DateTime tdVoucherdate, DateTime tdEffectivedate, DateTime tdLastdate, int tnDatasessionid, int tnIgnoreamount, string tcSeriescode, string tcBackend, int tnSeriescorrelate, string tcExchangecode, string tcBooktype, string tcBooktypecode, int tnSettlement, int tnSettleselect, int tnVoucherno, string tcCqddno, string tcClientcategory, string tcBankcode, int tnIncludefobal, string tcBranchFile, int tnClearbalance, int tnIncludemargin, int tnEntirebank, string tcClientbankcode, string tcNarrationline1, string tcNarrationline2, string tcNarrationline3, string tcNarrationline4, string tcCashsettlementfilter, int tnEntireOperation, string tcOperationcode, int tnIgnoreAdhoc, int tnProducbreakup, int tnIgnoreNriclient, int tnNRILogic, int tnIgnoresebimtf)
        {
            return dalProcedure.Table(moDatabase, "payauto", "tdVoucherdate", tdVoucherdate, "tdEffectivedate", tdEffectivedate, "tdLastdate", tdLastdate,
                "tnDatasessionid", tnDatasessionid, "tnIgnoreamount", tnIgnoreamount, "tcSeriescode", tcSeriescode,
                "tcBackend", tcBackend, "tnSeriescorrelate", tnSeriescorrelate, "tcExchangecode", tcExchangecode,
                "tcBooktype", tcBooktype, "tcBooktypecode", tcBooktypecode, "tnSettlement", tnSettlement,
                "tnSettleselect", tnSettleselect, "tnVoucherno", tnVoucherno, "tcCqddno", tcCqddno,
                "tcClientcategory", tcClientcategory, "tcBankcode", tcBankcode, "tnIncludefobal", tnIncludefobal,
                "tcBranchFile", tcBranchFile, "tnClearbalance", tnClearbalance, "tnIncludemargin", tnIncludemargin,
                "tnEntirebank", tnEntirebank, "tcClientbankcode", tcClientbankcode,
                "tcNarrationline1", tcNarrationline1, "tcNarrationline2", tcNarrationline2,
                "tcNarrationline3", tcNarrationline3, "tcNarrationline4", tcNarrationline4,
                "tcCashsettlementfilter", tcCashsettlementfilter, "tnEntireOperation", tnEntireOperation,
                "tcOperationcode", tcOperationcode, "tnIgnoreAdhoc", tnIgnoreAdhoc,
                "tnProducbreakup", tnProducbreakup, "tnIgnoreNriclient", tnIgnoreNriclient,
                "tnNRILogic", tnNRILogic, "tnIgnoresebimtf", tnIgnoresebimtf);
        }
    }
}
