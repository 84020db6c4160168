/*
 * Contact action subclass that gives SimpleContactAction its own label text.
 */
namespace BTPhone.Model.Contacts
{
    class ChangeContactAction : SimpleContactAction
    {
        public ChangeContactAction()
            : base("Изменить контакт")
        {
        }

        protected override void ExecCommand(object p)
        {
        }
    }
}
