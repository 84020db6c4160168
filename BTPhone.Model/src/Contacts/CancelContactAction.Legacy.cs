/*
 * Contact action captioned as cancel; running it sends the main view model back to the home page.
 */
namespace BTPhone.Model.Contacts
{
	class CancelContactAction : SimpleContactAction
	{
		public CancelContactAction()
            : base("Отмена")
		{
        }
        protected override void ExecCommand(object p)
		{
			MainViewModel.Instance.ReturnToHoumePage();
		}
	}
}
