/*
 * Declares a void callback that takes one IBTDevice per call.
 */
namespace BTPhone.BTProviderModel
{
    public delegate void DeviceFoundHandler(IBTDevice device);
}
