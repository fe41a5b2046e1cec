// Stand-in for the Prime31 Google in-app billing plug-in: no store is reached and nothing is paid.
// A purchase fails as unpaid unless a test's own call (GoogleIAB.payForTests) made it pay; only
// what was bought can be consumed. Answers come through GoogleIABManager's events on a later frame,
// never inside the call that asked. Written from what IABUIManager and GoogleIABEventListener call.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	/// <summary>The plug-in's base class for scripts with a GUI.</summary>
	public class MonoBehaviourGUI : MonoBehaviour { }
}

public class GooglePurchase
{
	public string productId;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	internal static readonly Queue<Action> answers = new Queue<Action>();
	static readonly List<GooglePurchase> owned = new List<GooglePurchase>();
	static readonly List<string> skus = new List<string>();
	static bool paying;

	/// <summary>For a test's own use only: whether the next purchases are paid.</summary>
	public static void payForTests(bool paid)
	{
		paying = paid;
		answers.Clear();
		owned.Clear();
	}

	public static void init(string publicKey) => answers.Enqueue(() => GoogleIABManager.billingSupportedEvent?.Invoke());

	public static void queryInventory(string[] skus)
	{
		var purchases = new List<GooglePurchase>(owned);
		var infos = new List<GoogleSkuInfo>();
		foreach (string sku in skus) infos.Add(new GoogleSkuInfo { productId = sku });
		answers.Enqueue(() => GoogleIABManager.queryInventorySucceededEvent?.Invoke(purchases, infos));
	}

	public static void purchaseProduct(string sku)
	{
		if (!paying)
		{
			answers.Enqueue(() => GoogleIABManager.purchaseFailedEvent?.Invoke("unpaid: " + sku));
			return;
		}
		var purchase = new GooglePurchase { productId = sku };
		owned.Add(purchase);
		answers.Enqueue(() => GoogleIABManager.purchaseSucceededEvent?.Invoke(purchase));
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase purchase = owned.Find(p => p.productId == sku);
		if (purchase == null)
		{
			answers.Enqueue(() => GoogleIABManager.consumePurchaseFailedEvent?.Invoke("not owned: " + sku));
			return;
		}
		owned.Remove(purchase);
		answers.Enqueue(() => GoogleIABManager.consumePurchaseSucceededEvent?.Invoke(purchase));
	}
}

/// <summary>Raises the plug-in's events, the answers asked for before this frame.</summary>
public class GoogleIABManager : MonoBehaviour
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	void Update()
	{
		for (int n = GoogleIAB.answers.Count; n > 0; n--) GoogleIAB.answers.Dequeue()();
	}
}
