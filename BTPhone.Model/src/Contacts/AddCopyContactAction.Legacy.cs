/*
 * Contact action that hands its fixed display caption to the SimpleContactAction base constructor.
 */
using System;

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
            throw new NotImplementedException();
        }
    }
}
