using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetOldWoman: the old woman's potions, essence and raid tickets and her restock price.
/// </summary>
[System.Serializable]
public class OldwomanStoreModel
{
    public double next_reset_price;
    public int num_resets;
    public List<ProductUsableItemsModel> product_usable_items_list;
    public List<ProductEssenceModel> product_essence_list;
    public List<ProductRaidTicketModel> product_raid_ticket_list;
}
