/*
 * Declares two payloads extending CmdRet: PushInfo holds a notification's text, link, interval and
 * calendar fields, and CmdPush holds a url with extInfo.
 */
namespace ObraRo
{
	public class PushInfo : CmdRet
	{
		public string title;
		public string subTitle;
		public string body;
		public string identifier;

		public string openUrl;
		public string pushExt;

		public long timeInterval;

		public int year;
		public int month;
		public int day;
		public int hour;
		public int minute;
		public int second;

		public int weekday;
		public int weekOfMonth;
	}

	public class CmdPush: CmdRet
	{
		public string url;
		public string extInfo; 
    }
}
