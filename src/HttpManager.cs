/// <summary>
/// Request payload for raising one equipment piece to a target level and experience.
/// </summary>
internal class TempImprove
{
	public double id_equipment;
	public int level_desired;
	public double current_experience_desired;
}
/// <summary>
/// Request payload for fusing one piece with two sacrificed ones.
/// </summary>
internal class TempFuse
{
	public double id_equipment_to_fuse;
	public double id_equipment_to_sacrifice_1;
	public double id_equipment_to_sacrifice_2;
}
internal class TempEquip
{
	public double id_equipment;
	public int id_equipment_type;
}

/// <summary>
/// Sends one request to the game's server: the body as JSON, by POST, to the base URL plus the
/// request's path, and hands back the reply text or the error. The base URL is one setting, the
/// environment variable GAME_SERVER_URL (default http://127.0.0.1:5080/).
/// </summary>
public class HttpManager
{
	public const string DefaultServerUrl = "http://127.0.0.1:5080/";

	static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = System.TimeSpan.FromSeconds(10) };

	public static string BaseUrl
	{
		get
		{
			string url = System.Environment.GetEnvironmentVariable("GAME_SERVER_URL");
			if (string.IsNullOrEmpty(url))
				url = DefaultServerUrl;
			return url.EndsWith("/") ? url : url + "/";
		}
	}

	/// <summary>
	/// A coroutine: from the next frame on it goes on each frame until the reply or the error is
	/// there (each frame waits at most one frame's real time for it), then calls done with the
	/// reply text, or failed with the error.
	/// </summary>
	public static System.Collections.IEnumerator Post(string path, string json, System.Action<string> done, System.Action<string> failed)
	{
		System.Threading.Tasks.Task<string> task = Send(BaseUrl + path, json);
		// A reply is never handed on within the call that sent the request, as with the engine.
		yield return null;
		while (!task.IsCompleted)
		{
			System.Threading.Tasks.Task.WhenAny(task).Wait(System.TimeSpan.FromSeconds(1f / 30f));
			if (!task.IsCompleted)
				yield return null;
		}
		if (task.IsFaulted || task.IsCanceled)
			failed(task.IsFaulted ? task.Exception.GetBaseException().Message : "timed out");
		else
			done(task.Result);
	}

	static async System.Threading.Tasks.Task<string> Send(string url, string json)
	{
		System.Net.Http.StringContent content = new System.Net.Http.StringContent(json, System.Text.Encoding.UTF8, "application/json");
		System.Net.Http.HttpResponseMessage response = await client.PostAsync(url, content).ConfigureAwait(false);
		string text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
		if (!response.IsSuccessStatusCode)
			throw new System.Net.Http.HttpRequestException((int)response.StatusCode + " " + text);
		return text;
	}
}
