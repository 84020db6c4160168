/*
 * Stand-in for the Outlook host program, which cannot run here. It holds only the types and
 * members that the Outlook contact manager calls. Its one mailbox has an Inbox and, when
 * contacts.txt lies beside this assembly, a Contacts folder read from that file: records separated
 * by a blank line, lines starting with # skipped, one
 * "Field=value" line per ContactItem field, e.g. "FirstName=Anna". A "Picture=file" line names a
 * picture beside the data file, served as the ContactPicture.jpg attachment.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Outlook
{
    public class ApplicationClass
    {
        public NameSpace GetNamespace(string type)
        {
            return new NameSpace();
        }
    }

    public class NameSpace
    {
        List<MAPIFolder> folders;

        public NameSpace Session { get { return this; } }

        /// <summary>
        /// Opens the mailbox: the data file is read here, so a changed file shows on the next
        /// logon.
        /// </summary>
        public void Logon(string profile, string password, bool showDialog, bool newSession)
        {
            var contacts = new MAPIFolder("Contacts", "Contacts", ContactItem.Load(DataFile));
            var inbox = new MAPIFolder("Inbox", null, new List<object>());
            var store = new MAPIFolder("Personal Folders", null, new List<object>());
            store.Folders.Add(inbox);
            if (File.Exists(DataFile))
                store.Folders.Add(contacts);
            folders = new List<MAPIFolder> { store };
        }

        public Folders Folders { get { return new Folders(folders ?? new List<MAPIFolder>()); } }

        static string DataFile
        {
            get
            {
                return Path.Combine(Path.GetDirectoryName(typeof(NameSpace).Assembly.Location), "contacts.txt");
            }
        }
    }

    public class Folders : IEnumerable
    {
        readonly List<MAPIFolder> list;

        internal Folders(List<MAPIFolder> list)
        {
            this.list = list;
        }

        internal void Add(MAPIFolder f)
        {
            list.Add(f);
        }

        public IEnumerator GetEnumerator()
        {
            return list.GetEnumerator();
        }
    }

    public class MAPIFolder
    {
        internal MAPIFolder(string name, string addressBookName, List<object> items)
        {
            Name = name;
            AddressBookName = addressBookName;
            Items = new Items(items);
            Folders = new Folders(new List<MAPIFolder>());
        }

        public string Name { get; private set; }

        /// <summary>
        /// Set only on a folder shown in the address book, that is the contacts folder.
        /// </summary>
        public string AddressBookName { get; private set; }

        public Folders Folders { get; private set; }

        public Items Items { get; private set; }
    }

    /// <summary>
    /// One-based, as Outlook's Items collection is.
    /// </summary>
    public class Items
    {
        readonly List<object> list;

        internal Items(List<object> list)
        {
            this.list = list;
        }

        public object this[int index] { get { return list[index - 1]; } }

        public int Count { get { return list.Count; } }
    }

    public class Attachment
    {
        readonly string file;

        internal Attachment(string file)
        {
            this.file = file;
        }

        public void SaveAsFile(string path)
        {
            File.Copy(file, path, true);
        }
    }

    public class Attachments
    {
        readonly Dictionary<string, Attachment> byName = new Dictionary<string, Attachment>();

        internal void Add(string name, Attachment a)
        {
            byName[name] = a;
        }

        public Attachment this[object name] { get { return byName[(string)name]; } }
    }

    public class ContactItem
    {
        public ContactItem()
        {
            Attachments = new Attachments();
            Birthday = new DateTime(4501, 1, 1);
        }

        public string EntryID { get; set; }
        public string FileAs { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string MiddleName { get; set; }
        public string Title { get; set; }
        public string Suffix { get; set; }
        public string NickName { get; set; }
        public string CompanyName { get; set; }
        public string Body { get; set; }
        public string WebPage { get; set; }
        /// <summary>
        /// 4501-01-01 when unknown, as Outlook reports it.
        /// </summary>
        public DateTime Birthday { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string Email1Address { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string MailingAddressCity { get; set; }
        public string MailingAddressPostOfficeBox { get; set; }
        public string MailingAddressStreet { get; set; }
        public string MailingAddressState { get; set; }
        public string MailingAddressCountry { get; set; }
        public string MailingAddressPostalCode { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressPostOfficeBox { get; set; }
        public string HomeAddressStreet { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressPostOfficeBox { get; set; }
        public string BusinessAddressStreet { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public bool HasPicture { get; set; }
        public Attachments Attachments { get; private set; }

        /// <summary>
        /// Reads the records of the data file. A missing file gives no contacts, and an unknown
        /// field name throws, naming the line.
        /// </summary>
        internal static List<object> Load(string file)
        {
            var items = new List<object>();
            if (!File.Exists(file))
                return items;
            ContactItem cur = null;
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    if (line.Length == 0)
                        cur = null;
                    continue;
                }
                if (cur == null)
                {
                    cur = new ContactItem();
                    items.Add(cur);
                    cur.EntryID = "ID" + items.Count;
                }
                int eq = line.IndexOf('=');
                string field = eq < 0 ? line : line.Substring(0, eq).Trim();
                string value = eq < 0 ? "" : line.Substring(eq + 1).Trim();
                cur.Set(field, value, Path.GetDirectoryName(Path.GetFullPath(file)));
            }
            return items;
        }

        void Set(string field, string value, string dir)
        {
            if (field == "Picture")
            {
                HasPicture = true;
                Attachments.Add("ContactPicture.jpg", new Attachment(Path.Combine(dir, value)));
                return;
            }
            PropertyInfo p = typeof(ContactItem).GetProperty(field);
            if (p == null || !p.CanWrite)
                throw new FormatException("Unknown contact field: " + field);
            if (p.PropertyType == typeof(DateTime))
                p.SetValue(this, DateTime.Parse(value, System.Globalization.CultureInfo.InvariantCulture), null);
            else if (p.PropertyType == typeof(bool))
                p.SetValue(this, bool.Parse(value), null);
            else
                p.SetValue(this, value, null);
        }
    }
}
