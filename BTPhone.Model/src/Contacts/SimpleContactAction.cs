/*
 * Base for contact actions, turning the subclass's ExecCommand and CanExecCommand into a captioned
 * command exposed as Command.
 */
using System;
using System.Windows.Input;

namespace BTPhone.Model.Contacts
{
	public abstract class SimpleContactAction
	{
		public SimpleContactAction(String text)
		{
			// The lambdas defer both virtual calls until the command is used.
			Command = new RelayUICommand(p => ExecCommand(p), p => CanExecCommand(p), text);
		}

		protected virtual bool CanExecCommand(object p)
		{
			return true;
		}

		protected abstract void ExecCommand(object p);

		public ICommand Command { get; protected set; }
	}
}
