/*
 * Saves a physical share in/out transaction: SaveInsertPhysical logs an option-history entry,
 * passes the XML file and parameters to DematInsert on the connection the constructor opened,
 * raises any library error text as an exception, and always kills that connection.
 */
using Ldcommon;
using Model;
using System;
using System.Data.Common;
using DematInsertion;
namespace DAL
{
   public partial class dalInsertShareIOdetails:DalDispose
    {
        private Model.modUser _CurrUserObj;
        private ldclasslibrary _LdLibrary = null;
        string vMethodResult = string.Empty;
        public dalInsertShareIOdetails(Model.modUser vCurrUserObj)
            : base()
        {
            CurrUserObj = vCurrUserObj;
            _LdLibrary = new ldclasslibrary();
            DBConnection.Initconnection(CurrUserObj, _LdLibrary, "");
        }

        public Model.modUser CurrUserObj
        {
            get { return _CurrUserObj; }

            set { _CurrUserObj = value; }


        }
        public string SaveInsertPhysical( string xmlfile, Model.modInsertShareIOdetailsparam param)
        {
            int OptionTypeid = 123;
            string OptionTypeRemark = "Get socied broker data in Manual demat";
            dalLDClassLibrary dalcls = new dalLDClassLibrary(CurrUserObj);
            // The entry is written before the try block, so it is recorded even when the save
            // fails.
            dalcls.OptionHistory("", OptionTypeRemark, OptionTypeid, "");
            string ReturnMessage = string.Empty;
            try
            {
                DematInsert DematInserobj = new DematInsert();
                // Blank or whitespace broker codes are sent as "0", and only the date part of
                // Sharedt is passed.
                ReturnMessage = DematInserobj.Savephysicalshareinout(_LdLibrary, xmlfile, param.SelectedBseEXchItem.EXCHCODE, param.SelectedBseEXchItem.GROUPCODE,
                     param.SelectedBseEXchItem.VALLAN, param.Sharedt.Date, param.Code, param.SecondCode, param.ThirdCode,
                     (string.IsNullOrWhiteSpace(param.BrokCode) ? "0" : param.BrokCode),
                    (string.IsNullOrWhiteSpace(param.BrokCode2) ? "0" : param.BrokCode2), Convert.ToDouble(param.Qty), Convert.ToInt32(param.BnkCd), param.TransType, "X");
                // Failures are reported through this library field, not the return value, so it is
                // checked after the call.
                vMethodResult = _LdLibrary.gcErrormessage;
                if (ErrorHelper.HasError(vMethodResult))
                {
                    throw new Exception(vMethodResult);
                }
            }
            finally
            {
                // This also runs when the error check throws.
                DBConnection.Kill(_LdLibrary);

            }
            return ReturnMessage;
        }
    }
}
