using System.Collections;

/// <summary>
/// A building with a machine a worker operates (windmill, smelter, lodges, farmer's field):
/// whether it is free, running a cycle (a coroutine), and being made ready for the next cycle.
/// </summary>
public interface IMachine
{
	bool MachineAvailable();

	IEnumerator MachineBegin();

	void MachineReset();
}
