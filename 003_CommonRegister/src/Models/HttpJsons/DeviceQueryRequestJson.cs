/*
 * Provides a constant relative request path; constructing an instance sets no state.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class DeviceQueryRequestJson
    {
        public const string LINKSITE = "/api/v1/device/records";
        public DeviceQueryRequestJson()
        {

        }
    }
}
