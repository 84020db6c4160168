/*
 * View model for the contact list screen. A static command list is shared by every instance,
 * seeded by the static constructor with the call command, and exposed as a live read-only view for
 * contact item menus. Each instance shows ContactService's current list and re-raises ContactList
 * whenever the service reports a change. The static SelectCommand opens the action screen for a
 * chosen contact.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using System;
using BTPhone.Model.Contacts.Commands;
using ContactProviderModel;
using BTPhone.Model.Internal;

namespace BTPhone.Model.Contacts
{
    public class ContactListViewModel : ViewModelBase
    {
        static List<ICommand> _contactCommands = new List<ICommand>();
        /// <summary>
        /// Wraps the same list, so commands registered later appear through ContactCommands.
        /// </summary>
        static ReadOnlyCollection<ICommand> _roContactCommands = new ReadOnlyCollection<ICommand>(_contactCommands);

        static ContactListViewModel()
        {
            var cmd1 = new CallIPhoneNumberCmd();
            ContactListViewModel.RegisterContactCommand(cmd1);

            ContactListViewModel.SelectCommand = new RelayCommand(p => ExecSelectCommand(p));
        }

        public static IList<ICommand> ContactCommands
        {
            get { return _roContactCommands; }
        }

        public static void RegisterContactCommand(ICommand command)
        {
            // Duplicates are skipped by Contains, so registering the same instance twice keeps one
            // entry.
            if (!_contactCommands.Contains(command))
                _contactCommands.Add(command);
        }

        public ContactListViewModel()
            : this(null)
        { 
        }

        /// <summary>
        /// Field initializers run before the constructor body, so the subscription below already
        /// sees the singleton.
        /// </summary>
        ContactService contactService = ContactService.Instance;

        private void contactService_ContactListChanged(object sender, EventArgs e)
        {
            this.OnPropertyChanged("ContactList");
        }

        public ContactListViewModel(ViewModelBase owner)
            : base(owner)
        {
            this.AddContactCommand = new RelayCommand(p => this.ExecAddContact(), p => !this.contactService.ContactManager.IsContactsReadOnly);
            contactService.ContactListChanged += new EventHandler(contactService_ContactListChanged);
        }

        private void ExecAddContact()
        {

        }

        public IList<IContact> ContactList
        {
            get { return contactService.ContactList; }
        }

        public ICommand AddContactCommand { get; private set; }

        public IContact CurrentContact { get; set; }

        #region SelectCommand
        static public ICommand SelectCommand { get; set; }

        static private void ExecSelectCommand(object p)
        {
            // A parameter that is not an IContact becomes null and is passed on as null.
            var contact = p as IContact;

            MainViewModel.Instance.CurrentView = new ContactSelectActionViewModel(MainViewModel.Instance, contact);
        }
        #endregion

        public bool IsEditable
        {
            get { return !ContactService.Instance.ContactManager.IsContactsReadOnly; }
        }

        public override string ToString()
        {
            return "Контакты";
        }
    }
}
