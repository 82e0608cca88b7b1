/*
 * Converts an allocation input file into a table and saves a POA dividend allocation, both through
 * CorporateBenefits.DividendAllocation with the lobj_ldclasslibrary library object. After the
 * call, each method reads the library's error text into gcErrorMessage and throws it when
 * ErrorHelper reports an error. Each also releases the library through DBConnection.Kill in its
 * finally block.
 */
using Microsoft.Practices.EnterpriseLibrary.Data;
using Model;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;



namespace DAL
{
	public partial class dalBeneficiarydivallocation
	{
		/// <summary>
		/// Holds the latest error text; getipoallocation also fills it from HasError's out
		/// parameter when an exception is caught.
		/// </summary>
		private string gcErrorMessage;
		private modUser _CurrUserObj;










        //fetch grid data

        // add for JV Export (master table)




        // For Pool A/c details (Master)




        public System.Data.DataTable getipoallocation(int tnDatasessionid, string tcExchangecode, string tcBooktypecode, int tnSettlement, string tcDp29file, DateTime tdTransactiondate, string tcFilepath, string tcBackend, string tcBooktype, string tcExchangeOperation,bool IsNsdl)
        {
            System.Data.DataTable dtallocation = new System.Data.DataTable();
            try
            {
                // The session id argument is overwritten with 0, so the caller's value never
                // reaches the conversion.
                tnDatasessionid = 0;
                Ldcommon.ldclasslibrary loAlderialibrary = new Ldcommon.ldclasslibrary();
                Ldcommon.ldclasslibrary loLdmasterslibrary = new Ldcommon.ldclasslibrary();
                CorporateBenefits.DividendAllocation loDivAllocation = new CorporateBenefits.DividendAllocation();
                // IsNsdl picks the Nsdl conversion, otherwise the Cdsl one. Both receive the same
                // arguments, the literal "N" and the two fresh ldclasslibrary instances.
                if (IsNsdl)
                    dtallocation = loDivAllocation.IpoNsdlbenfileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, lobj_ldclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "N", tcBooktype, tcExchangeOperation, loAlderialibrary, loLdmasterslibrary); 
                else 
                    dtallocation = loDivAllocation.IpoCdsldp29fileconversion(tnDatasessionid, tcExchangecode, tcBooktypecode, tnSettlement, lobj_ldclasslibrary, tcDp29file, tdTransactiondate, tcFilepath, "N", tcBooktype, tcExchangeOperation, loAlderialibrary, loLdmasterslibrary);
                gcErrorMessage = lobj_ldclasslibrary.gcErrormessage;
                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }


                return dtallocation;
            }
            catch (Exception ex)
            {

                // An exception is rethrown only when HasError accepts its message. Otherwise it is
                // dropped and the method falls through to return dtallocation as it stood, which
                // may be the empty table made at the start.
                if (ErrorHelper.HasError(ex.Message, out gcErrorMessage))
                    throw new Exception(gcErrorMessage);

            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }

            return dtallocation;

        }







        //fetch grid data

        public string SavePOAAllocation(string tcXmlfile, DateTime tdRecorddate)
        {
            string lcXmlFile = string.Empty;

            try
            {
                CorporateBenefits.DividendAllocation loPoaDividendAllocation = new CorporateBenefits.DividendAllocation();
                lcXmlFile = loPoaDividendAllocation.SavePoaDivAllocation(lobj_ldclasslibrary, tdRecorddate, tcXmlfile);
                gcErrorMessage = lobj_ldclasslibrary.gcErrormessage;

                if (ErrorHelper.HasError(gcErrorMessage))
                {
                    throw new Exception(gcErrorMessage);
                }

                return lcXmlFile;


            }
            catch (Exception ex)
            {

                // Every failure, including the error thrown just above, leaves as a plain
                // Exception carrying only its message.
                throw new Exception(ex.Message);
            }
            finally
            {
                DBConnection.Kill(lobj_ldclasslibrary);
            }

        }

    }
}
