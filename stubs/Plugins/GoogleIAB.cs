// Replacement for the data classes of Prime31's Google In-App Billing plugin: what MoneyPrice reads.
// Nothing here answers a purchase.
public class GooglePurchase
{
}

public class GoogleSkuInfo
{
	public string productId { get; set; }
	public string price { get; set; }
}
