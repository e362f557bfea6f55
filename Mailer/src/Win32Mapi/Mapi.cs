/*
 * Sends mail through Simple MAPI in MAPI32.DLL. Logon opens or reuses a session and remembers the
 * window handle. AddRecip and Attach only queue recipients and file paths, and Send copies them
 * into unmanaged arrays for MAPISendMail and frees them afterwards. The queues are kept until
 * Reset, so a second Send without Reset would repeat them. MultiAddress opens the address book and
 * copies the picked entries into EmailAddress objects, and every native call stores its code in
 * lastError for Error to describe.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;

namespace Win32Mapi
{
	public class MailEnvelop
	{
		public string id;
		public System.DateTime date;
		public string from;
		public string subject;
		public bool unread;
		public int atts;
	}
	public class MailAttach
	{
		public int position;
		public string path;
		public string name;
	}

	/// <summary>
	/// Simple MAPI through MAPI32.DLL: recipients and attachments are gathered until Send or Reset.
	/// </summary>
	public class Mapi
	{
		/// <summary>
		/// Serializable so that lists of these addresses can be written out along with an object
		/// that serializes them.
		/// </summary>
		[Serializable]
		public class EmailAddress
		{
			public string Name;
			public string Address;

			public EmailAddress(string name, string address)
			{
				Name = name;
				Address = address;
			}
		}

		/// <summary>
		/// Field order and ANSI strings must follow the Simple MAPI message structure, because the
		/// marshaller lays the fields out exactly in this order.
		/// </summary>
		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
		private class MapiMessage
		{
			public int reserved;
			public string subject;
			public string noteText;
			public string messageType;
			public string dateReceived;
			public string conversationID;
			public int flags;
			public IntPtr originator;
			public int recipCount;
			public IntPtr recips;
			public int fileCount;
			public IntPtr files;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
		private class MapiRecipDesc
		{
			public int reserved;
			public int recipClass;
			public string name;
			public string address;
			public int eIDSize;
			public IntPtr entryID;
		}

		[StructLayout(LayoutKind.Sequential, CharSet=CharSet.Ansi)]
		private class MapiFileDesc
		{
			public int reserved;
			public int flags;
			/// <summary>
			/// -1 leaves the placement of the attachment within the body to the mail client.
			/// </summary>
			public int position = -1;
			public string path;
			public string name;
			public IntPtr type;
		}

		[DllImport("MAPI32.DLL", CharSet=CharSet.Ansi)]
		private static extern int MAPILogon(IntPtr hwnd, string profileName, string password, int flags, int reserved, out IntPtr session);
		[DllImport("MAPI32.DLL")]
		private static extern int MAPILogoff(IntPtr session, IntPtr hwnd, int flags, int reserved);
		[DllImport("MAPI32.DLL")]
		private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);
		[DllImport("MAPI32.DLL", CharSet=CharSet.Ansi)]
		private static extern int MAPIAddress(IntPtr session, IntPtr hwnd, string caption, int editFields, string labels, int recipCount, IntPtr recips, int flags, int reserved, out int newRecipCount, out IntPtr newRecips);
		[DllImport("MAPI32.DLL")]
		private static extern int MAPIFreeBuffer(IntPtr buffer);

		/// <summary>
		/// Recipient class values written to recipClass; AddRecip picks between them from its cc
		/// flag.
		/// </summary>
		private const int MAPI_TO = 1, MAPI_CC = 2;
		private const int MAPI_LOGON_UI = 0x1, MAPI_DIALOG = 0x8;

		/// <summary>
		/// Indexed by the MAPI return code, so the order must match the codes: 3 gives "MAPI login
		/// failure", which is also the code stored when a native call throws.
		/// </summary>
		private static readonly string[] errors = {
			"OK", "User abort", "General MAPI failure", "MAPI login failure", "Disk full",
			"Insufficient memory", "Access denied", "-unknown-", "Too many sessions", "Too many files were specified",
			"Too many recipients were specified", "A specified attachment was not found", "Attachment open failure",
			"Attachment write failure", "Unknown recipient", "Bad recipient type", "No messages", "Invalid message",
			"Text too large", "Invalid session", "Type not supported", "A recipient was specified ambiguously",
			"Message in use", "Network failure", "Invalid edit fields", "Invalid recipients", "Not supported" };

		private IntPtr session = IntPtr.Zero;
		private IntPtr winhandle = IntPtr.Zero;
		private int lastError = 0;
		private ArrayList recpts = new ArrayList();
		private ArrayList attachs = new ArrayList();

		public bool Logon(IntPtr hwnd)
		{
			winhandle = hwnd;
			// An existing session is reused, but hwnd has already been stored, so later Send and
			// MultiAddress calls use the newest window.
			if (session != IntPtr.Zero) return true;
			try
			{
				lastError = MAPILogon(hwnd, null, null, 0, 0, out session);
			}
			catch (Exception)
			{
				// No MAPI32.DLL on this machine: no mail client.
				lastError = 3;
			}
			// Clearing the session on failure makes the next Logon try again rather than reuse a
			// bad handle.
			if (lastError != 0) session = IntPtr.Zero;
			return lastError == 0;
		}

		public void Reset()
		{
			recpts.Clear();
			attachs.Clear();
		}

		public void AddRecip(string name, string address, bool cc)
		{
			MapiRecipDesc dest = new MapiRecipDesc();
			dest.recipClass = cc ? MAPI_CC : MAPI_TO;
			dest.name = name;
			dest.address = address;
			recpts.Add(dest);
		}

		public void Attach(string filepath)
		{
			attachs.Add(filepath);
		}

		public bool Send(string subject, string text)
		{
			MapiMessage msg = new MapiMessage();
			msg.subject = subject;
			msg.noteText = text;
			msg.recipCount = recpts.Count;
			// allocArray returns IntPtr.Zero for an empty list, so a message with no recipients
			// passes a null array with a count of 0.
			msg.recips = allocArray(recpts, typeof(MapiRecipDesc));
			ArrayList files = new ArrayList();
			foreach (string path in attachs)
			{
				MapiFileDesc file = new MapiFileDesc();
				file.path = path;
				// The full path tells MAPI where to read the file; the name is only the file name
				// shown in the message.
				file.name = System.IO.Path.GetFileName(path);
				files.Add(file);
			}
			msg.fileCount = files.Count;
			msg.files = allocArray(files, typeof(MapiFileDesc));
			try
			{
				// Simple MAPI needs a recipient unless the mail client shows the message for the user to address.
				lastError = MAPISendMail(session, winhandle, msg, recpts.Count == 0 ? MAPI_DIALOG : 0, 0);
			}
			catch (Exception)
			{
				lastError = 3;
			}
			finally
			{
				// Runs even when the native call throws; the counts must be the same ones used to
				// allocate each block.
				freeArray(msg.recips, recpts.Count, typeof(MapiRecipDesc));
				freeArray(msg.files, files.Count, typeof(MapiFileDesc));
			}
			return lastError == 0;
		}

		/// <summary>
		/// Opens the address book; returns the picked addresses, or null when none were picked.
		/// </summary>
		public ArrayList MultiAddress(string caption)
		{
			int count;
			IntPtr picked;
			try
			{
				lastError = MAPIAddress(session, winhandle, caption, 2, null, 0, IntPtr.Zero, MAPI_LOGON_UI, 0, out count, out picked);
			}
			catch (Exception)
			{
				lastError = 3;
				return null;
			}
			// A failed call and an empty pick both give null, so callers cannot tell them apart
			// without Error.
			if (lastError != 0 || count == 0) return null;
			ArrayList result = new ArrayList();
			int size = Marshal.SizeOf(typeof(MapiRecipDesc));
			for (int i = 0; i < count; i++)
			{
				MapiRecipDesc desc = new MapiRecipDesc();
				// Entries sit one struct size apart, so with a size of 24 the third entry is read
				// at picked + 48.
				Marshal.PtrToStructure(new IntPtr(picked.ToInt64() + i * size), desc);
				result.Add(new EmailAddress(desc.name, desc.address));
			}
			MAPIFreeBuffer(picked);
			return result;
		}

		public string Error()
		{
			// Codes outside the 27-entry table fall through to the number, e.g. 30 gives "MAPI
			// error [30]".
			if (lastError >= 0 && lastError < errors.Length) return errors[lastError];
			return "MAPI error [" + lastError + "]";
		}

		private static IntPtr allocArray(ArrayList items, Type type)
		{
			if (items.Count == 0) return IntPtr.Zero;
			int size = Marshal.SizeOf(type);
			// One contiguous block holds all the structs; false is passed because the fresh memory
			// holds no old strings to free.
			IntPtr block = Marshal.AllocHGlobal(size * items.Count);
			for (int i = 0; i < items.Count; i++)
			{
				Marshal.StructureToPtr(items[i], new IntPtr(block.ToInt64() + i * size), false);
			}
			return block;
		}

		private static void freeArray(IntPtr block, int count, Type type)
		{
			if (block == IntPtr.Zero) return;
			int size = Marshal.SizeOf(type);
			for (int i = 0; i < count; i++)
			{
				// DestroyStructure frees the strings the marshaller allocated for each struct
				// before the block itself is released.
				Marshal.DestroyStructure(new IntPtr(block.ToInt64() + i * size), type);
			}
			Marshal.FreeHGlobal(block);
		}
	}
}
