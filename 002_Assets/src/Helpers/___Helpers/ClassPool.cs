/// <summary>
/// Base of the plain classes kept in the ClassPoolManager's pool. GetFromPool hands out an instance whose
/// isClassPooled is true and clears the flag; Recycle resets the instance and gives it back.
/// Each pooled class says in Reset what clearing its state means.
/// </summary>
public abstract class ClassPool
{
	public bool isClassPooled;

	public void Recycle()
	{
		Reset();
		isClassPooled = true;
	}

	public abstract void Reset();
}
