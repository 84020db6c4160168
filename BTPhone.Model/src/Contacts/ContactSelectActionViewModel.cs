/*
 * Builds the list of actions offered for one contact. Change, delete and add-copy appear only when
 * the contact manager is writable, and cancel is always last.
 */
using System.Collections;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;

namespace BTPhone.Model.Contacts
{
    public class ContactSelectActionViewModel : ViewModelBase
    {
        public ContactSelectActionViewModel(ViewModelBase owner, IContact contact)
            : base(owner)
        {
            Contact = contact;
            InitActions();
        }
        #region Properties

        public IContact Contact { get; private set; }
        public object[] Actions { get; private set; }

        #endregion

        private void InitActions()
        {
            ArrayList list = new ArrayList();

            // For read-only contacts the list holds only the cancel action.
            if (!ContactService.Instance.ContactManager.IsContactsReadOnly)
            {
                list.Add(new ChangeContactAction());
                list.Add(new DeleteContactAction());
                list.Add(new AddCopyContactAction());
            }
            list.Add(new CancelContactAction());
            // Kept as an object array in the order added: editing actions first, cancel last.
            Actions = list.ToArray();
        }
    }
}
