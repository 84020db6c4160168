/*
 * Contact action whose caption is "Удалить" (Delete), passed to SimpleContactAction's constructor.
 */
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
    }
}
