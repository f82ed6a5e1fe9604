/*
 * Holds one help page: a step number, a title and a body. It is filled either directly or from
 * JSON, where Korean reads title/content and any other language reads the _eng fields.
 */
using LitJson;
public class HelperInfo
{
	public int _step;
	public string _title;
	public string _subTitle;

	public HelperInfo(int step, string title, string subTitle) 
	{
		_step = step;
		_title = title;
		_subTitle = subTitle;
	}

	public HelperInfo(JsonData initData)
	{
		_step = initData ["help_index"].ToInt ();
		if (LangaugeController.Instance._langaugeType == LangaugeType.Kor) 
		{
			_title = initData ["title"].ToString ();
			_subTitle = initData ["content"].ToString ();

		} 
		else 
		{
			_title = initData ["title_eng"].ToString ();
			_subTitle = initData ["content_eng"].ToString ();
		}
	}
    private void Start() 
    {
    
    }
    private void Update() {
	
	
	}
}
