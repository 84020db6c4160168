/*
 * An empty class whose only member is a parameterless constructor; it holds no state.
 */
using BTPhone.Model.Favorites.Commands;
using BTPhone.Model.Internal;

using BTPhone.BTProviderModel;
using ContactProviderModel;

namespace BTPhone.Model.Contacts
{
    class PhoneContactAction
    {
        public PhoneContactAction()
        {
        }
    }    
}
