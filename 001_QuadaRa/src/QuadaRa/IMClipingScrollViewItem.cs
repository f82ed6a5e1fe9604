/// <summary>
/// An item a clipping scroll view holds; OnGUI draws its row.
/// </summary>
public interface IMClipingScrollViewItem
{
	void OnGUI();
}
