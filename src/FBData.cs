/*
 * Serializable record of a Facebook user's id, email, first and last name.
 */
using System;
using UnityEngine;

[Serializable]
public struct FBData
{
    public string id;
    public string email;
    public string name;
    public string last_name;
}
