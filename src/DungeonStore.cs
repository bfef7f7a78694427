using UnityEngine;

/// <summary>
/// The dungeon's shop whose options the shopkeeper's dialogue (DialogueMaster) offers.
/// </summary>
public class DungeonStore : MonoBehaviour
{
}
