// Stands in for the Tapjoy SDK (TapjoyUnity.Tapjoy, TJPlacement): there is no ad network here, so nothing is sent, shown or earned.
namespace TapjoyUnity
{
	public static class Tapjoy
	{
		public static void SetUserID(string userId)
		{
		}

		public static void SetUserLevel(int userLevel)
		{
		}

		public static void SetUserFriendCount(int friendCount)
		{
		}

		public static void SetUserCohortVariable(int variableIndex, string value)
		{
		}

		public static void TrackEvent(string category, string name, string parameter1, string parameter2, long value)
		{
		}

		public static void TrackPurchase(string productId, string currencyCode, double productPrice, string campaignId)
		{
		}
	}

	// A named ad or offer window. No content ever arrives here, so it is never ready and never shown.
	public class TJPlacement
	{
		readonly string name;

		TJPlacement(string name)
		{
			this.name = name;
		}

		public delegate void OnContentReadyHandler(TJPlacement placement);

		// Raised when a requested placement's content has arrived; none ever arrives here.
		public static event OnContentReadyHandler OnContentReady;

		public static TJPlacement CreatePlacement(string name)
		{
			return new TJPlacement(name);
		}

		public void RequestContent()
		{
		}

		public bool IsContentReady()
		{
			return false;
		}

		public void ShowContent()
		{
		}
	}
}
