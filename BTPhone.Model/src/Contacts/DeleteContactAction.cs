/*
 * Contact action whose caption is "Удалить" (Delete), passed to SimpleContactAction's constructor.
 */
using System.Linq;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Internal;
using BTPhone.Model.Favorites;

namespace BTPhone.Model.Contacts
{
    public class DeleteContactAction : SimpleContactAction
    {
        public DeleteContactAction()
            : base("Удалить")
        {
        }

        /// <summary>
        /// p is the contact shown. It leaves the manager's list, which is then saved, and its
        /// favorites go with it.
        /// </summary>
        protected override void ExecCommand(object p)
        {
            IContact contact = p as IContact;
            IContactManager manager = ContactService.Instance.ContactManager;
            if (contact == null || manager == null)
                return;
            manager.Contacts.Remove(contact);
            manager.Save();
            foreach (FavoriteEntry entry in FavoritesService.Instance.Favorites.Where(f => f.ContactUID == contact.UID).ToArray())
                FavoritesService.Instance.Favorites.Remove(entry);
            MainViewModel.Instance.ReturnToHoumePage();
        }
    }
}
