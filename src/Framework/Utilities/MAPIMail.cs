/*
 * Builds a Simple MAPI message from the queued recipients and attachments and sends it through
 * MAPISendMail. Both public send methods go through SendMail, which differs only in its flags.
 * SendMail copies each list into one unmanaged array of descriptors, points the message at those
 * arrays, and frees every block in a finally clause. The recipient and attachment lists are never
 * cleared, so a second send includes everything added before.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// Sends mail through the default mail client with Simple MAPI (mapi32.dll). The result of a
    /// send is the MAPI code: 0 for success, 1 when the user cancelled.
    /// </summary>
    public class MAPIMail
    {
        /// <summary>
        /// Simple MAPI flag values: MAPI_LOGON_UI (0x1), MAPI_DIALOG (0x8) and MAPI_TO, the
        /// recipient class (1).
        /// </summary>
        private const int MapiLogonUi = 0x00000001;
        private const int MapiDialog = 0x00000008;
        private const int MapiTo = 1;

        private readonly List<string> _recipients = new List<string>();
        private readonly List<string> _attachments = new List<string>();

        public void AddRecipientTo(string email)
        {
            _recipients.Add(email);
        }

        public void AddAttachment(string path)
        {
            _attachments.Add(path);
        }

        /// <summary>
        /// Opens the mail client's compose window filled with the message.
        /// </summary>
        public int SendMailPopup(string subject, string body, bool logonUi)
        {
            // With logonUi true the flags are 0x8 | 0x1 = 9; with false they are 8.
            return SendMail(subject, body, MapiDialog | (logonUi ? MapiLogonUi : 0));
        }

        /// <summary>
        /// Sends the message without showing the compose window.
        /// </summary>
        public int SendMailDirect(string subject, string body, bool logonUi)
        {
            // The dialog flag is left out, so the flags are 1 with logonUi and 0 without.
            return SendMail(subject, body, logonUi ? MapiLogonUi : 0);
        }

        private int SendMail(string subject, string body, int flags)
        {
            var message = new MapiMessage { Subject = subject, NoteText = body };
            // Records every block allocated here, so the finally clause frees them even if
            // building the message or the call throws.
            var allocated = new List<IntPtr>();
            try
            {
                message.Recips = Allocate(_recipients, email => new MapiRecipDesc { RecipClass = MapiTo, Name = email, Address = "SMTP:" + email }, allocated);
                message.RecipCount = _recipients.Count;
                // Position -1 means the attachment is not placed at a position in the body text;
                // the name shown is the file name without its folder.
                message.Files = Allocate(_attachments, path => new MapiFileDesc { Position = -1, Path = path, Name = System.IO.Path.GetFileName(path) }, allocated);
                message.FileCount = _attachments.Count;
                return MAPISendMail(IntPtr.Zero, IntPtr.Zero, message, flags, 0);
            }
            finally
            {
                allocated.ForEach(Marshal.FreeHGlobal);
            }
        }

        private static IntPtr Allocate<T, TDesc>(List<T> items, Func<T, TDesc> describe, List<IntPtr> allocated)
        {
            // For an empty list nothing is allocated and a zero pointer is returned, which matches
            // a count of 0.
            if (items.Count == 0)
            {
                return IntPtr.Zero;
            }

            var size = Marshal.SizeOf(typeof(TDesc));
            // One contiguous block holds all the descriptors; for example, 3 items of size 24 take
            // 72 bytes.
            var block = Marshal.AllocHGlobal(size * items.Count);
            allocated.Add(block);
            for (var i = 0; i < items.Count; i++)
            {
                // Item i is written at byte offset i * size. false is passed because the block is
                // new and holds no earlier structure to free.
                Marshal.StructureToPtr(describe(items[i]), new IntPtr(block.ToInt64() + i * size), false);
            }

            return block;
        }

        /// <summary>
        /// ANSI character set, so string fields are marshalled as single-byte strings.
        /// </summary>
        [DllImport("MAPI32.DLL", CharSet = CharSet.Ansi)]
        private static extern int MAPISendMail(IntPtr session, IntPtr hwnd, MapiMessage message, int flags, int reserved);

        /// <summary>
        /// A class rather than a struct, so passing it by value to MAPISendMail marshals a pointer
        /// to the structure, as the native function expects.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private class MapiMessage
        {
            public int Reserved;
            public string Subject;
            public string NoteText;
            public string MessageType;
            public string DateReceived;
            public string ConversationId;
            public int Flags;
            public IntPtr Originator;
            public int RecipCount;
            public IntPtr Recips;
            public int FileCount;
            public IntPtr Files;
        }

        /// <summary>
        /// Structs, so that Allocate can lay them out back to back in one array.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiRecipDesc
        {
            public int Reserved;
            public int RecipClass;
            public string Name;
            public string Address;
            public int EntryIdSize;
            public IntPtr EntryId;
        }

        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
        private struct MapiFileDesc
        {
            public int Reserved;
            public int Flags;
            public int Position;
            public string Path;
            public string Name;
            public IntPtr FileType;
        }
    }
}
