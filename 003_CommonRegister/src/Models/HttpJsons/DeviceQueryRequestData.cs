/*
 * Request body holding an array of device strings.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class DeviceQueryRequestData
    {
        public string[] devices { get; set; }
    }
}
