// Stand-in for the in-app billing plugin. There is no store here: every purchase answers unpaid.
// Only a test's own call to PayNextPurchaseForTest makes the next purchase of a known product paid.
using System;
using System.Collections.Generic;
using UnityEngine;

public class DRARIRAInapp
{
	private static DRARIRAInapp instance;
	private static bool payNextForTest;

	private readonly HashSet<string> productIds = new HashSet<string>();
	private bool initialized;

	public static DRARIRAInapp Instance
	{
		get { return instance ?? (instance = new DRARIRAInapp()); }
	}

	/// <summary>For tests only: the next PurchaseProduct call answers paid (once).</summary>
	public static void PayNextPurchaseForTest()
	{
		payNextForTest = true;
	}

	public void Init(string licenseKey, string[] products, Action<string> onInit)
	{
		productIds.Clear();
		productIds.UnionWith(products);
		initialized = true;
		onInit?.Invoke("Billing: no store service; purchases answer unpaid");
	}

	public void PurchaseProduct(bool consume, string productId, Action<bool> onResult)
	{
		bool paid = payNextForTest && initialized && productIds.Contains(productId);
		payNextForTest = false;
		Debug.Log(string.Format("Billing: purchase {0} {1}", productId, paid ? "paid" : "unpaid"));
		onResult?.Invoke(paid);
	}
}
