/*
 * Contact action subclass that supplies its own fixed label text to SimpleContactAction.
 */
namespace BTPhone.Model.Contacts
{
    public class AddCopyContactAction : SimpleContactAction
    {
        public AddCopyContactAction()
            : base("Довить как копию")
        {
        }

        protected override void ExecCommand(object p)
        {
        }
    }
}
