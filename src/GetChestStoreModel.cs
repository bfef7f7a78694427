using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reply to GetChest: the chests of the chest store.
/// </summary>
[System.Serializable]
public class GetChestStoreModel
{
    public List<ProductChestList> product_chest_list;
}
