// Stand-in for Prime31's GooglePurchase (a purchase reported by Google Play billing).
public class GooglePurchase
{
	public string productId { get; set; }
}
