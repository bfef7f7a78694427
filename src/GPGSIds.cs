/*
 * Keeps the complete-tutorial achievement identifier as a compile-time constant string.
 */
using UnityEngine;

public static class GPGSIds
{
    public const string achievement_complete_tutorial = "ACHIEVEMENT_ID_PLACEHOLDER";
}
