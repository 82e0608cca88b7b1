/*
 * Checks a string against fixed strings fetched by number from A, and appends each value that
 * matches none of them as one line to a file under the download path.
 */
namespace AldeRia.Branch
{
	public partial class MappingDet
	{
		private bool IsKnownValue(string value)
		{
			// This check passes only when the value contains one fetched string and also equals
			// one of two others; such a value is known at once.
			bool notMatched = !value.Contains(A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(4936)) || !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32755)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32774));
			if (!notMatched)
			{
				return true;
			}
			bool isUnknown;
			// Empty or whitespace-only values count as unknown, so they are logged as blank lines.
			if (!string.IsNullOrWhiteSpace(value))
			{
				// A value equal to any of eight further fetched strings counts as known.
				if (!(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32795)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32804)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32811)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32820)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32829)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32838)) && !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32847)))
				{
					isUnknown = !(value == A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(32856));
				}
				else
				{
					isUnknown = false;
				}
			}
			else
			{
				isUnknown = true;
			}
			notMatched = isUnknown;
			if (!notMatched)
			{
				return true;
			}
			// Every rejected call adds a line, so repeated values are written again each time.
			System.IO.File.AppendAllText(bllBase.getDownloadPath() + A.cb740b65c7788b6e3e8b330698562df2f.cf5739359d917dd51a599ec8def28ba74(764), value + System.Environment.NewLine);
			return false;
		}
	}
}
