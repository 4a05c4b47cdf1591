/*
 * Runs an optional enter action at construction and the stored leave action on Dispose, so a using
 * block brackets a region.
 */
using System;

public class EnterLeaveAction : IDisposable
{
	private Action m_leaveAction;

	public EnterLeaveAction(Action leaveAction)
	{
		this.m_leaveAction = leaveAction;
	}

	public EnterLeaveAction(Action enterAction, Action leaveAction)
	{
		enterAction();
		this.m_leaveAction = leaveAction;
	}

	public void Dispose()
	{
		this.m_leaveAction();
	}
}
