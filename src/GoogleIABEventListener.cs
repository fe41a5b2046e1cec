/*
 * Relays Google in-app billing events to IABUIManager while this component is enabled; handlers
 * are attached in OnEnable and detached in OnDisable, so a disabled listener gets no callbacks.
 * Inventory results are stored on the UI manager before OnQueryComplete is called. Successful
 * purchases and consumptions are passed on by product ID, and failed purchases or consumptions
 * call FailError. The remaining events are only logged or ignored.
 */
using UnityEngine;
using System.Collections.Generic;

public class GoogleIABEventListener : MonoBehaviour
{
	void OnEnable()
	{
		// Listen to all events
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
	}


	/// <summary>
	/// Detaching mirrors every subscription made in OnEnable; without it, the static events would
	/// keep calling this object after it is disabled.
	/// </summary>
	void OnDisable()
	{
		// Remove all event handlers
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
	}

	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		// Both lists are assigned before OnQueryComplete runs, so that callback sees the new
		// inventory.
		IABUIManager.Instance.CurrentPurchases = purchases;
		IABUIManager.Instance.GoogleSkus = skus;

		IABUIManager.Instance.OnQueryComplete();

	}

	void billingSupportedEvent()
	{
		Debug.Log("Billing supported");
	}

	void billingNotSupportedEvent( string error )
	{
		Debug.Log("Billing not supported");
	}
	void purchaseSucceededEvent(GooglePurchase purchase)
	{
		Debug.Log("Purchase Succesful for " + purchase.productId);

		IABUIManager.Instance.ConfirmPurchase(purchase.productId);
	}
	void purchaseFailedEvent(string error)
	{
		Debug.Log("Purchase failed with " + error);
		IABUIManager.Instance.FailError();
	}
	/// <summary>
	/// Unlike purchase and consume failures, an inventory query failure is only logged and never
	/// reaches the UI manager.
	/// </summary>
	void queryInventoryFailedEvent(string error)
	{
		Debug.Log("Query Inventory Failed " + error);
	}
	void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
	{

	}
	void consumePurchaseSucceededEvent (GooglePurchase purchase)
	{
		Debug.Log("Consume Succeeded");

		// The consumed product is identified by its productId, the same key that ConfirmPurchase
		// receives when a purchase succeeds.
		IABUIManager.Instance.ConsumeProduct(purchase.productId);
	}
	void consumePurchaseFailedEvent(string error)
	{
		Debug.Log("Consume Purchase Failed " + error);
		IABUIManager.Instance.FailError();
	}
}
