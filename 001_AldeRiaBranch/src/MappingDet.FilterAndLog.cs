using System;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Net.Mail;
using System.Linq;
using Embedded;

namespace AldeRia.Branch
{
	public partial class MappingDet
	{

        /// <summary>
        /// Returns true when the line is accepted and false when it was logged as unrecognised;
        /// only the false path writes to disk.
        /// </summary>
        private bool FilterAndLog(string data)
        {
            // This check runs first and needs both the marker and an exact match against its own
            // list, so a line listed here is accepted even when it is absent from the second list.
            // A line that only contains the marker falls through to the second check.
            if (data.Contains(StringTable.ReadString(4550)) &&
                (data == StringTable.ReadString(86790) || data == StringTable.ReadString(86815) || data == StringTable.ReadString(86864) ||
                data == StringTable.ReadString(86905) || data == StringTable.ReadString(86930) || data == StringTable.ReadString(86947) ||
                data == StringTable.ReadString(86988) || data == StringTable.ReadString(87021) || data == StringTable.ReadString(87046) ||
                data == StringTable.ReadString(87079) || data == StringTable.ReadString(87112) || data == StringTable.ReadString(87145) ||
                data == StringTable.ReadString(87162) || data == StringTable.ReadString(87203) || data == StringTable.ReadString(87228) ||
                data == StringTable.ReadString(87245) || data == StringTable.ReadString(87366) || data == StringTable.ReadString(87672) ||
                data == StringTable.ReadString(87874) || data == StringTable.ReadString(88076)))
                return true;
            // Blank or whitespace-only lines fail here before any table comparison and so are
            // always logged and rejected.
            if (string.IsNullOrWhiteSpace(data) || 
                (data != StringTable.ReadString(88558) && data != StringTable.ReadString(88565) && data != StringTable.ReadString(6470) && 
                data != StringTable.ReadString(85841) && data != StringTable.ReadString(88572) && data != StringTable.ReadString(88579) && 
                data != StringTable.ReadString(88586) && data != StringTable.ReadString(6268) && data != StringTable.ReadString(88593) && 
                data != StringTable.ReadString(88600) && data != StringTable.ReadString(88607) && data != StringTable.ReadString(88614) && 
                data != StringTable.ReadString(86030) && data != StringTable.ReadString(88621) && data != StringTable.ReadString(88628) && 
                data != StringTable.ReadString(88635) && data != StringTable.ReadString(6292) && data != StringTable.ReadString(88642) && 
                data != StringTable.ReadString(88649) && data != StringTable.ReadString(88656) && data != StringTable.ReadString(88663) && 
                data != StringTable.ReadString(88670) && data != StringTable.ReadString(88677) && data != StringTable.ReadString(88684) && 
                data != StringTable.ReadString(88691) && data != StringTable.ReadString(88698) && data != StringTable.ReadString(88705) && 
                data != StringTable.ReadString(88712) && data != StringTable.ReadString(6323) && data != StringTable.ReadString(88719) && 
                data != StringTable.ReadString(88726) && data != StringTable.ReadString(88733) && data != StringTable.ReadString(88740) && 
                data != StringTable.ReadString(88747) && data != StringTable.ReadString(88754) && data != StringTable.ReadString(6456) && 
                data != StringTable.ReadString(85779) && data != StringTable.ReadString(88761) && data != StringTable.ReadString(86435) && 
                data != StringTable.ReadString(88768) && data != StringTable.ReadString(88775) && data != StringTable.ReadString(88782) && 
                data != StringTable.ReadString(85786) && data != StringTable.ReadString(88789) && data != StringTable.ReadString(6531) && 
                data != StringTable.ReadString(88796) && data != StringTable.ReadString(88803) && data != StringTable.ReadString(88810) && 
                data != StringTable.ReadString(88817) && data != StringTable.ReadString(88824) && data != StringTable.ReadString(88831) && 
                data != StringTable.ReadString(88838) && data != StringTable.ReadString(88845) && data != StringTable.ReadString(88852) && 
                data != StringTable.ReadString(88859) && data != StringTable.ReadString(88866) && data != StringTable.ReadString(88873) && 
                data != StringTable.ReadString(88880) && data != StringTable.ReadString(88887) && data != StringTable.ReadString(88894) && 
                data != StringTable.ReadString(88901) && data != StringTable.ReadString(88908) && data != StringTable.ReadString(88915) && 
                data != StringTable.ReadString(88922) && data != StringTable.ReadString(88929))
                ) { System.IO.File.AppendAllText(bllBase.getDownloadPath()+StringTable.ReadString(764), data + System.Environment.NewLine); return false; }else { return true; }
        }
	}
	
	
}
