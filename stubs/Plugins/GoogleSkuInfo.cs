// Stand-in for Prime31's GoogleSkuInfo (a product listed by Google Play billing).
public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
}
