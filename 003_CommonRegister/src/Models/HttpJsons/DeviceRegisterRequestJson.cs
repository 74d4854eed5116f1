/*
 * Request body holding an array of device strings.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class DeviceRegisterRequestJson
    {
        public string[] devices { get; set; }
    }
}
