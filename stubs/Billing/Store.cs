// App-store stand-in. Purchases answer unpaid and a restore finds nothing: only a test's own call
// (internal, seen by the tests alone) may mark a product paid.
using System.Collections.Generic;

namespace Billing
{
	public static class Store
	{
		static readonly HashSet<string> paid = new HashSet<string>();

		public static bool CanMakePayments() { return true; }

		// Asks the store to buy a product; true once it is paid.
		public static bool Purchase(string productId) { return paid.Contains(productId); }

		// The products the store reports owned.
		public static string[] Restore() { return new List<string>(paid).ToArray(); }

		internal static void MarkPaid(string productId) { paid.Add(productId); }

		internal static void Clear() { paid.Clear(); }
	}
}
