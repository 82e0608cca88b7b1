/*
 * Holds part of the private nested MarRiskMonitorBuilder class, which exposes one public DataTable
 * field.
 */
using DAL;

using Newtonsoft.Json;
using System.Data;

using System.Web;
using System.Web.UI;
using System.ServiceModel;
using DocumentFormat.OpenXml.Bibliography;


namespace BLL
    {
        public partial class BLLFTOdinMarginUpload : BllDisposable
        {
            private sealed partial class MarRiskMonitorBuilder
            {
                /// <summary>
                /// The empty constructor never sets this, so it stays null until assigned.
                /// </summary>
                public DataTable Table;

                public MarRiskMonitorBuilder()
                {
                }
            }
        }
    }
