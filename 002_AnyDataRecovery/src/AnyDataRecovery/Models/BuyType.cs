namespace AnyDataRecovery.Models
{
    /// <summary>
    /// The plans the buy dialogs offer, in the order of BuyPriceDialog's list.
    /// </summary>
    public enum BuyType
    {
        standard1Year,
        enterprice1Year,
        enterprice8User1Year
    }
}
