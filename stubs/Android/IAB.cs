// Stand-in for the billing plug-in's Java class com.mivirix.iab.IAB: a purchase is answered at once,
// unpaid (the user cancelled) unless the host marked the item paid; tweets are recorded.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.mivirix.iab
{
	public static class IAB
	{
		internal const string Name = "com.mivirix.iab.IAB";
		static readonly HashSet<string> paid = new HashSet<string>();
		public static readonly List<string> Purchases = new List<string>();
		public static readonly List<string> Tweets = new List<string>();
		static IAB() { Host.Resetting += () => { paid.Clear(); Purchases.Clear(); Tweets.Clear(); }; }

		/// <summary>The store answers paid for this item from now on.</summary>
		public static void MarkPaid(string sku) { paid.Add(sku); }

		internal static object Invoke(string member, object[] a)
		{
			switch (member)
			{
				case "current": return new AndroidJavaObject(Name);
				case "purchaseObjectById": Purchases.Add((string)a[0]); return true;
				case "isPurchasing": return false;
				case "getPurchaseInformation":
					return Purchases.Count > 0 && paid.Contains(Purchases[Purchases.Count - 1]) ? "RESULT_OK" : "RESULT_USER_CANCELED";
				case "showTweet": Tweets.Add((string)a[0]); return null;
			}
			throw AndroidJavaObject.NoSuchMember(Name, member);
		}
	}
}
