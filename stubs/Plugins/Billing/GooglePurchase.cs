// Stand-in of Prime31's GooglePurchase (Google Play billing): one purchase made through GoogleIAB.
namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;

		public GooglePurchase(string productId)
		{
			this.productId = productId;
		}

		public override string ToString()
		{
			return "GooglePurchase: " + productId;
		}
	}
}
