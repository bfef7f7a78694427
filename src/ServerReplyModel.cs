using UnityEngine;

/// <summary>
/// What the server answers to every request: the refusal, if it refused (for example "not
/// enough magatamas", "used", "not_found", "unpaid"), the player's profile after the request,
/// and the request's own reply model.
/// </summary>
[System.Serializable]
public class ServerReplyModel<T>
{
    public string error;
    public LoginModel user;
    public T reply;
}
