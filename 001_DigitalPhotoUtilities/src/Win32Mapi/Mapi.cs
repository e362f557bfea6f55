using System;

namespace Win32Mapi
{
	/// <summary>
	/// Plain data holder; fields are set directly by callers.
	/// </summary>
	public class MailEnvelop
	{
		public string id;
		public System.DateTime date;
		public string from;
		public string subject;
		public bool unread;
		public int atts;
	}
	/// <summary>
	/// Plain data holder; every field is public and has no validation.
	/// </summary>
	public class MailAttach
	{
		public int position;
		public string path;
		public string name;
	}
}
