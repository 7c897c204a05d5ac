/// <summary>
/// An object that progresses through work and reports when it is finished (work points).
/// </summary>
public interface IState
{
	void EventFinished();

	void ProgressReset();

	void ProgressAdvance();
}
