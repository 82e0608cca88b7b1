/*
 * Passes a system configuration object straight to DAL.dalSystemConfigure for the current user and
 * returns its result string.
 */
using static Model.CustomToString;

namespace BLL
{
	public class bllSystemConfigure : BllDisposable
	{
		private Model.modUser CurrUserObj { get; set; }
		public bllSystemConfigure(Model.modUser vCurrUserObj)
		{
			CurrUserObj = vCurrUserObj;
		}

		public string SetSystemConfiguration(Model.SystemSupport.modSystemConfigure vSystemConfigure)
		{
			return new DAL.dalSystemConfigure(CurrUserObj).SetSystemConfiguration(vSystemConfigure);
		}
	}
}
