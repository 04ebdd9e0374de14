/// <summary>
/// The ranking server's answer: one JSON object of strings and numbers, read by key.
/// </summary>
public class Json
{
	private System.Text.Json.JsonElement root;

	public Json(string text)
	{
		root = System.Text.Json.JsonDocument.Parse(text).RootElement;
	}
	public int getInt(string key)
	{
		return root.GetProperty(key).GetInt32();
	}
	public string getStr(string key)
	{
		return root.GetProperty(key).GetString();
	}
}
