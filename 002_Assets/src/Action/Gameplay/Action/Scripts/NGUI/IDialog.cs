/// <summary>
/// An NGUI window of the game (main menu, preferences, inventories, character sheet, advisor...):
/// set up once, titled, shown or hidden, refreshed from the game state and re-localized when the language changes.
/// </summary>
public interface IDialog
{
	void Initialize();

	void SetWindowTitle(string title);

	void Refresh();

	void SetVisibility(bool show, bool silent = false);

	void OnLocalize();
}
