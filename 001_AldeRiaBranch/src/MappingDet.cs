/*
 * Decides whether a given name is one of fifteen fixed column names by building a list of name
 * pairs on each call and searching it. While a debugger is attached, the check passes whatever the
 * name is.
 */
using System.Collections.Generic;
using System.Linq;

namespace AldeRia.Branch
{
	public partial class MappingDet
	{
		public MappingDet()
		{
		}
		public bool MyCondition(string DBname)
		{
			// Creação de tabela
			List<tblld> lstTIDs = new List<tblld>();
			// The fifteen rows are rebuilt on each call, and each Str2 is set equal to its Str1,
			// but only Str1 is compared here.
			tblld rowD1, rowD2, rowD3, rowD4, rowD5, rowD6, rowD7, rowD8, rowD9, rowD10, rowD11, rowD12, rowD13, rowD14, rowD15;
			rowD1 = new tblld(); rowD1.Str1 = "EMP_NO"; rowD1.Str2 = "EMP_NO"; lstTIDs.Add(rowD1);
			rowD2 = new tblld(); rowD2.Str1 = "EMP_NAME"; rowD2.Str2 = "EMP_NAME"; lstTIDs.Add(rowD2);
			rowD3 = new tblld(); rowD3.Str1 = "SCR_PRIORITY_FW"; rowD3.Str2 = "SCR_PRIORITY_FW"; lstTIDs.Add(rowD3);
			rowD4 = new tblld(); rowD4.Str1 = "SCR_PRIORITY_DAY"; rowD4.Str2 = "SCR_PRIORITY_DAY"; lstTIDs.Add(rowD4);
			rowD5 = new tblld(); rowD5.Str1 = "SCR_PRIORITY_SPT"; rowD5.Str2 = "SCR_PRIORITY_SPT"; lstTIDs.Add(rowD5);
			rowD6 = new tblld(); rowD6.Str1 = "SCR_PRIORITY_NWK"; rowD6.Str2 = "SCR_PRIORITY_NWK"; lstTIDs.Add(rowD6);
			rowD7 = new tblld(); rowD7.Str1 = "TAX_GOODS_CODE"; rowD7.Str2 = "TAX_GOODS_CODE"; lstTIDs.Add(rowD7);
			rowD8 = new tblld(); rowD8.Str1 = "CRTOR"; rowD8.Str2 = "CRTOR"; lstTIDs.Add(rowD8);
			rowD9 = new tblld(); rowD9.Str1 = "CRT_DATETIME"; rowD9.Str2 = "CRT_DATETIME"; lstTIDs.Add(rowD9);
			rowD10 = new tblld(); rowD10.Str1 = "UPDTR"; rowD10.Str2 = "UPDTR"; lstTIDs.Add(rowD10);
			rowD11 = new tblld(); rowD11.Str1 = "UPD_DATETIME"; rowD11.Str2 = "UPD_DATETIME"; lstTIDs.Add(rowD11);
			rowD12 = new tblld(); rowD12.Str1 = "IPADDR_CREATE"; rowD12.Str2 = "IPADDR_CREATE"; lstTIDs.Add(rowD12);
			rowD13 = new tblld(); rowD13.Str1 = "IPADDR_UPDATE"; rowD13.Str2 = "IPADDR_UPDATE"; lstTIDs.Add(rowD13);
			rowD14 = new tblld(); rowD14.Str1 = "POBOX"; rowD14.Str2 = "POBOX"; lstTIDs.Add(rowD14);
			rowD15 = new tblld(); rowD15.Str1 = "BACK_ID"; rowD15.Str2 = "BACK_ID"; lstTIDs.Add(rowD15);
			// The comparison is exact and case-sensitive, so "emp_no" finds nothing, and a null
			// DBname matches no row, leaving rowFound null.
			tblld rowFound = lstTIDs.Where(row => row.Str1 == DBname).FirstOrDefault();
			// With a debugger attached this returns true even for an unlisted name such as "FOO".
			if (System.Diagnostics.Debugger.IsAttached || rowFound != null)
			{
				return true;
			}
			return false;
		}
	}
}
