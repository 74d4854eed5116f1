/*
 * Response data holding one LogonAuthData under the auth key.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class DeviceRegisterResponseData
    {
        public LogonAuthData auth { get; set; }
    }
}
