/*
 * Holds an Email and a Code string, both null until set.
 */
namespace CommonRegister.Models.HttpJsons
{
    public class OrderInfoJson
    {
        public string Email { get; set; }
        public string Code { get; set; }
    }
}
