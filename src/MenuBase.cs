using UnityEngine;

/// <summary>
/// Menu base.
/// </summary>
public abstract class MenuBase : MonoBehaviour
{
	/// <summary>
	/// The manager.
	/// </summary>
	public	virtual	MenuManagerBase		Manager { get; set; }
	
	/// <summary>
	/// Initialize this instance.
	/// </summary>
	public virtual void Initialize()
	{
	}

	/// <summary>
	/// Determines whether this instance is Initialize end.
	/// </summary>
	/// <returns><c>true</c> if this instance is initialize end; otherwise, <c>false</c>.</returns>
	public virtual bool IsInitializeEnd()
	{
		// The defaults finish every phase at once, so a subclass overrides only the steps that
		// take time.
		return	true;
	}

	/// <summary>
	/// Initializes the cancel.
	/// </summary>
	public virtual void InitializeCancel()
	{
	}

	/// <summary>
	/// Determines whether this instance is Initialize cancel.
	/// </summary>
	/// <returns><c>true</c> if this instance is initialize cancel; otherwise, <c>false</c>.</returns>
	public virtual bool IsInitializeCancel()
	{
		return	false;
	}

	/// <summary>
	/// Begin this instance.
	/// </summary>
	public virtual void Begin()
	{
	}

	/// <summary>
	/// Determines whether this instance is Begin end.
	/// </summary>
	/// <returns><c>true</c> if this instance is begin end; otherwise, <c>false</c>.</returns>
	public virtual bool IsBeginEnd()
	{
		return	true;
	}

	/// <summary>
	/// Terminate this instance.
	/// </summary>
	public virtual void Terminate()
	{
	}

	/// <summary>
	/// Determines whether this instance is Terminate end.
	/// </summary>
	/// <returns><c>true</c> if this instance is terminate end; otherwise, <c>false</c>.</returns>
	public virtual bool IsTerminateEnd()
	{
		return true;
	}

	/// <summary>
	/// Menu cleanup.
	/// </summary>
	public virtual void End()
	{
	}

	/// <summary>
	/// Prev this instance.
	/// </summary>
	public virtual bool Prev()
	{
		// Returns true when this menu handled a back action. The manager then stops passing it to
		// older menus.
		return	false;
	}
}
