namespace TELRANOR.Core.Model
{
    /// <summary>
    /// Coupon record of an order. Exchanged with the web API as JSON; no member is read here.
    /// </summary>
    public class Coupon
    {
    }
}
