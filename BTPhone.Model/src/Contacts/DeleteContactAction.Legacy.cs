/*
 * Contact action that hands its fixed delete caption to the SimpleContactAction base constructor.
 */
using System;

namespace BTPhone.Model.Contacts
{
    public class DeleteContactAction : SimpleContactAction
    {
        public DeleteContactAction()
            : base("Удалить")
        { 
        }
        protected override void ExecCommand(object p)
        {
            throw new NotImplementedException();
        }
    }
}
