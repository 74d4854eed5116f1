/*
 * Exposes a fixed relative request path constant, and the class defines no instance fields.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class AccountPermissionsRequestJson
    {
        public const string LINKSITE = "/api/v1/dl-products";
        public AccountPermissionsRequestJson()
        {

        }
    }
}
