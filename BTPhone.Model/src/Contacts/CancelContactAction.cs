/*
 * A contact action labelled by the "Cancel" key that returns the main view model to its home page.
 */
using BTPhone.Contracts.Contacts;

namespace BTPhone.Model.Contacts
{
    class CancelContactAction : SimpleContactAction
    {
        public CancelContactAction() : base("Cancel") { }

        protected override void ExecCommand(object p)
        {
            MainViewModel.Instance.ReturnToHoumePage();
        }
    }
}
