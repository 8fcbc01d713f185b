// Stand-in for the billing plug-in (UM_InAppPurchaseManager through SA_Singleton): Init connects,
// and the store answers unpaid. A product counts as bought only once a test's own call to
// SetPurchased says so; nothing else sets it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new()
{
    static T s_instance;

    public static T instance
    {
        get
        {
            if (s_instance == null)
                s_instance = new T();
            return s_instance;
        }
    }

    public static T Instance
    {
        get { return instance; }
    }
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager
{
    public static event Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
    public static event Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
    readonly HashSet<string> purchased = new HashSet<string>();

    public bool IsInited { get; private set; }

    public void Init()
    {
        IsInited = true;
        Debug.Log("Billing: connected");
        if (OnBillingConnectFinishedAction != null)
            OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
    }

    public void Purchase(string productId)
    {
        Debug.Log("Billing: purchase " + productId);
        UM_PurchaseResult result = new UM_PurchaseResult { isSuccess = purchased.Contains(productId), product = new UM_InAppProduct { id = productId } };
        if (OnPurchaseFlowFinishedAction != null)
            OnPurchaseFlowFinishedAction(result);
    }

    public void RestorePurchases()
    {
        Debug.Log("Billing: nothing to restore");
    }

    public bool IsProductPurchased(string productId)
    {
        return purchased.Contains(productId);
    }

    // For a test alone: the store now says whether the product is bought.
    public void SetPurchased(string productId, bool bought)
    {
        if (bought)
            purchased.Add(productId);
        else
            purchased.Remove(productId);
    }
}
