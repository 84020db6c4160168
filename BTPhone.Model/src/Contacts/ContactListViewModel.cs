/*
 * Provides the contact list screen's view model over ContactService's shared list, plus a static
 * registry of commands that apply to a contact. The static constructor creates the registry,
 * registers the call-number command and sets up SelectCommand. SelectCommand replaces the main
 * view with a per-contact action view. Each instance subscribes to the service's
 * ContactListChanged and re-announces ContactList, so bindings re-read the service's current list.
 * SimpleContactAction wraps a label and overridable execute and can-execute steps into a
 * RelayUICommand.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Contacts.Commands;
using BTPhone.Model.Internal;
using System.Collections.ObjectModel;

namespace BTPhone.Model.Contacts
{
    public class ContactListViewModel : ViewModelBase
    {
        private static List<ICommand> _contactCommands;
        private static ReadOnlyCollection<ICommand> _roContactCommands;

        static ContactListViewModel()
        {
            _contactCommands = new List<ICommand>();
            // The read-only wrapper views the same list, so commands registered later also appear
            // through ContactCommands.
            _roContactCommands = new ReadOnlyCollection<ICommand>(_contactCommands);
            
            // intialize default contact commands
            RegisterContactCommand(new CallIPhoneNumberCmd());

            SelectCommand = new RelayCommand(p => ExecSelectCommand(p));
        }

        public static IList<ICommand> ContactCommands
        {
            get { return _roContactCommands; }
        }


        /// <summary>
        /// Duplicates are detected with List.Contains, so registering the same command object twice
        /// keeps one entry.
        /// </summary>
        public static void RegisterContactCommand(ICommand command)
        {
            if (!_contactCommands.Contains(command))
            {
                _contactCommands.Add(command);
            }
        }

        public ContactListViewModel()
            : this(null)
        { }

        private ContactService contactService = ContactService.Instance;

        public ContactListViewModel(ViewModelBase owner)
            : base(owner)
        {
            // The can-execute check reads ContactManager.IsContactsReadOnly, so it needs a
            // selected contact manager in ContactService.
            AddContactCommand = new RelayCommand(p => ExecAddContact(), p => !contactService.ContactManager.IsContactsReadOnly);
            // The singleton service keeps a reference to every instance through this handler; no
            // unsubscribe exists in this class.
            contactService.ContactListChanged += contactService_ContactListChanged;
            SetPreferedPhoneNumberCmd = new SetPreferedPNCmd();
        }

        void contactService_ContactListChanged(object sender, System.EventArgs e)
        {
            OnPropertyChanged("ContactList");
        }

        void ExecAddContact()
        {
        }

        public IList<IContact> ContactList
        {
            get { return contactService.ContactList; }
        }

        public ICommand AddContactCommand { get; private set; }
        public ICommand SetPreferedPhoneNumberCmd { get; private set; }

        public IContact CurrentContact
        {
            get;
            set;
        }



        public static ICommand SelectCommand { get; set; }

        /// <summary>
        /// A parameter that is not an IContact is passed on as null. The new view is owned by
        /// MainViewModel.Instance and becomes its current view.
        /// </summary>
        private static void ExecSelectCommand(object p)
        {
            IContact contact = p as IContact;
            MainViewModel mvm = MainViewModel.Instance;
            mvm.CurrentView = new ContactSelectActionViewModel(mvm, contact);
        }

        public bool IsEditable
        {
            // Like AddContactCommand, this needs ContactService to have a selected manager.
            get { return !(ContactService.Instance.ContactManager.IsContactsReadOnly); }
        }

        public override string ToString()
        {
            return Localization.Localization.Instanace.GetString("Contacts");
        }
    }


    public abstract class SimpleContactAction
    {
        protected abstract void ExecCommand(object p);

        public SimpleContactAction(string text)
        {
            // The command's label is the text given by the subclass; execute and can-execute calls
            // are routed to the overridable members below.
            Command = new RelayUICommand(p => ExecCommand(p), p => CanExecCommand(p), text);
        }

        protected virtual bool CanExecCommand(object p)
        {
            return true;
        }

        public ICommand Command { get; protected set; }
    }
}
