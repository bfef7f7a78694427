/*
 * Plain data holder with a name, type, function text, a PW value and a position index.
 */
using UnityEngine;

public class Object
{
    public string _name;
    public string _type;
    public string _function;
    public int PW;
    public int _position;
}
