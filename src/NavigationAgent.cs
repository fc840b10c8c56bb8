/*
 * Base for navigation agents. Subclasses implement Move and Stop, keep Position as the destination
 * and set FIsMoving, which IsMoving reports. RemainingDistance is the straight-line distance to
 * Position, not a path length.
 */
using UnityEngine;

public abstract class NavigationAgent
{
	protected Vector3 Position;
	protected Transform Transform;
	protected bool FIsMoving = false;

	public abstract void Move(Vector3 position, bool append = false);

	public abstract void Stop();
	
	public virtual void Disable()
	{
	}

	public virtual void Update()
	{
	}

	public bool IsMoving()
	{
		return FIsMoving;
	}

	public virtual void OnDrawGizmosSelected()
	{
	}

	public virtual float RemainingDistance()
	{
		return Vector3.Distance(Position, Transform.position);
	}

	public Vector3 FinalDestination
	{
		get { return Position;}
	}
}
