using UnityEngine;

/// <summary>
/// A store page of nine items a page. Subclasses set pageCount when shown and rebuild with their
/// UpdateUI(int page); the page buttons (messages NextPagePressed and PreviousPagePressed) reach
/// that method by name.
/// </summary>
public class StoreScreen : UIScreen
{
	/// <summary>
	/// The number of pages, set by the subclass in Show.
	/// </summary>
	protected int pageCount;
	
	private int currentPage = 1;
	
	/// <summary>
	/// Every show starts on page 1, the page the subclasses build.
	/// </summary>
	public override void Show()
	{
		base.Show();
		currentPage = 1;
	}
	
	void NextPagePressed(UIButton button)
	{
		GoToPage(currentPage + 1);
	}
	
	void PreviousPagePressed(UIButton button)
	{
		GoToPage(currentPage - 1);
	}
	
	/// <summary>
	/// Pages outside 1..pageCount are ignored.
	/// </summary>
	void GoToPage(int page)
	{
		if (page < 1 || page > pageCount) return;
		SingletonScript<UIManager>.i.PlaySound(UISound.MainButton);
		currentPage = page;
		SendMessage("UpdateUI", page, SendMessageOptions.DontRequireReceiver);
	}
}
