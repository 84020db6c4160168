/*
 * Contact action that only supplies a fixed caption to SimpleContactAction.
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
