using LitJson;

/// <summary>
/// Json 대화(game data "dialog" 의 dialog_set) 한 줄.
/// </summary>
public class DialogInfo
{
	private string _name;
	private string _text;

	public DialogInfo(JsonData initData)
	{
		_name = initData["name"].ToString();
		_text = initData["text"].ToString().Replace("\\n", "\n");
	}

	public string Name
	{
		get { return _name; }
	}

	public string Text
	{
		get { return _text; }
	}
}
