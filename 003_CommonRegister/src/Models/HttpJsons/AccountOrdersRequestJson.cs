/*
 * Supplies a constant relative request path; instances carry no data of their own.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class AccountOrdersRequestJson
    {
        public const string LINKSITE = "/api/v1/dl-orders";
        public AccountOrdersRequestJson()
        {

        }
    }
}
