using UnityEngine;

/// <summary>
/// The chest store scene's canvas, which ShopCrateController is handed.
/// </summary>
public class DemoStoreCanvasController : MonoBehaviour
{
}
