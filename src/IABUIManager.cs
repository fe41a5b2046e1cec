using Prime31;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Manages the in and out of app store purchasing and its UI.
/// </summary>
public class IABUIManager : MonoBehaviourGUI
{
    /// <summary>
    /// The app's public key used to initialise store billing.
    /// </summary>
    public string key;

    /// <summary>
    /// List of SKUs to get info from the App Store.
    /// </summary>
    public string[] skus;

    /// <summary>
    /// List of current purchases made by the user.
    /// </summary>
    public List<GooglePurchase> CurrentPurchases;

    /// <summary>
    /// List of SKUs from the store.
    /// </summary>
    public List<GoogleSkuInfo> GoogleSkus;

    /// <summary>
    /// Shop menu classs.
    /// </summary>
    public ShopMenu TheShop;

    /// <summary>
    /// GameObject of the "ERROR" message.
    /// </summary>
    public GameObject ShopError;

    /// <summary>
    /// TextMesh object of the error message.
    /// </summary>
    public TextMesh ShopText;

    /// <summary>
    /// GameObject of the "THANK YOU" message.
    /// </summary>
    public GameObject ThankYou;

    /// <summary>
    /// Singleton.
    /// </summary>
    public static IABUIManager Instance;

    /// <summary>
    /// Which item the player has selected for purchasing.
    /// </summary>
    private int pendingQuery;

    /// <summary>
    /// Singleton assign.
    /// </summary>
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Billing key assign.
    /// </summary>
    void Start()
    {
        GoogleIAB.init(key);
    }

    /// <summary>
    /// Do the purchase proccess.
    /// </summary>
    /// <param name="index">Which item the user is buying.</param>
    public void Buy(int index)
    {
        // The purchase starts with an inventory query. The chosen index is kept for
        // OnQueryComplete, so it must be a valid index into skus.
        GoogleIAB.queryInventory(skus);
        pendingQuery = index;
    }

    /// <summary>
    /// Consumes the selected product if it is already owned, otherwise purchases it.
    /// </summary>
    public void OnQueryComplete()
    {
        bool found = false;

        // CurrentPurchases must already hold the owned purchases from the query. A product that is
        // still owned is consumed rather than bought again.
        for (int i = 0; i < CurrentPurchases.Count; i++)
        {
            if (CurrentPurchases[i].productId == skus[pendingQuery])
            {
                found = true;
            }
        }

        if (found)
        {
            GoogleIAB.consumeProduct(skus[pendingQuery]);
        }
        else
        {
            GoogleIAB.purchaseProduct(skus[pendingQuery]);
        }
    }

    #region Google App Store In-App-Purchasing

    /// <summary>
    /// Consumes the purchased product.
    /// </summary>
    public void ConfirmPurchase(string product)
    {
        // Only the first four skus are handled. A product that matches none of them reads skus[3],
        // so skus needs at least four entries.
        if (product == skus[0])
        {
            GoogleIAB.consumeProduct(skus[0]);
        }
        else if (product == skus[1])
        {
            GoogleIAB.consumeProduct(skus[1]);
        }
        else if (product == skus[2])
        {
            GoogleIAB.consumeProduct(skus[2]);
        }
        else if (product == skus[3])
        {
            GoogleIAB.consumeProduct(skus[3]);
        }
    }

    /// <summary>
    /// Adds the money to the player account.
    /// </summary>
    public void ConsumeProduct(string product)
    {
        if (product == skus[0])
        {
            // Money is credited by sku position: 50000, 200000, 500000 and 1000000.
            GameManager.Instance.Money += 50000;
        }
        else if (product == skus[1])
        {
            GameManager.Instance.Money += 200000;
        }
        else if (product == skus[2])
        {
            GameManager.Instance.Money += 500000;
        }
        else if (product == skus[3])
        {
            GameManager.Instance.Money += 1000000;
        }

        TheShop.UpdateMoney();
        GameManager.Instance.UpdateMoney();
        // PlayerPrefs is written to disk right after crediting.
        PlayerPrefs.Save();

        ShopText.text = "Purchase Completed";
        ThankYou.SetActive(true);
        Invoke("DisableMessage", 3f);
    }

    /// <summary>
    /// Disables the "PURCHASE ERROR" message.
    /// </summary>
    private void DisableMessage()
    {
        ShopError.SetActive(false);
    }

    /// <summary>
    /// Shows the error message with the given text.
    /// </summary>
    public void ShowError(string theText)
    {
        ShopError.SetActive(true);
        // There is no timeout here, so the message stays until something else hides it.
        ShopText.text = theText;
    }

    /// <summary>
    /// Shows a message when a purchase fails.
    /// </summary>
    public void FailError()
    {
        ShopError.SetActive(true);
        ShopText.text = "Purchase Failed";
        Invoke("DisableMessage", 3f);
    }
    #endregion
}
