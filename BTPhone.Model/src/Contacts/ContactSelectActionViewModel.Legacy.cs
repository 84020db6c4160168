/*
 * Builds the list of actions offered for one contact when it is selected.
 */
using System.Linq;
using BTPhone.Model.Internal;
using System.Collections;

namespace BTPhone.Model.Contacts
{
    public class ContactSelectActionViewModel: ViewModelBase
    {
        public ContactSelectActionViewModel(ViewModelBase owner, ContactProviderModel.IContact contact):base(owner)
        {
            this.Contact=contact;
            InitActions();
        }

        public ContactProviderModel.IContact Contact { get; private set; }
  
        public object[] Actions { get; private set; }

        /// <summary>
        /// Initialize a list of ContactSelectActions
        /// </summary>
        private void InitActions()
        {
            // Edit, delete and copy are offered only while the contact manager allows writing, and
            // cancel always comes last. The list is built once in the constructor, so a later
            // change of the read-only state does not alter Actions for this instance.
            ArrayList actList = new ArrayList();
            //work actions
            if (!ContactService.Instance.ContactManager.IsContactsReadOnly)
            {
               actList.Add(new ChangeContactAction());
               actList.Add(new DeleteContactAction());
               actList.Add(new AddCopyContactAction());
            }
            //last actions
            actList.Add(new CancelContactAction());
            Actions = actList.ToArray();
        }
    }

}
