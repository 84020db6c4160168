/*
 * Stages of the phone connection, from Disconnected through Connecting to Connected.
 */
namespace BTPhone.Model
{
	public enum ConnectionState
	{
		Disconnected,

		Connecting,

		Connected
	}
}
