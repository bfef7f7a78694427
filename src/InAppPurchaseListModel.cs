using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The in-app store's magatama packs and subscriptions.
/// </summary>
[System.Serializable]
public class InAppPurchaseListModel
{
    public List<ProductMagatamaModel> product_magatama_list;
    public List<ProductSubscriptionModel> product_subscription_list;
}
