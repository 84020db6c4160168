/*
 * Empty internal class with a parameterless constructor and no other members.
 */
using System.Windows;
using BTPhone.Contracts.Contacts;
using BTPhone.Model.Favorites;

namespace BTPhone.Model.Contacts
{
	class PhoneContactAction 
	{
		public PhoneContactAction() {

		}
	}
}
