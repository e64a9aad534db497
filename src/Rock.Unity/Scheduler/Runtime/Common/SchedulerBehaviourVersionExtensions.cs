/*
 * Offers the same four scheduling entry points, but each builds a TaskHandlerBehaviourVersion task
 * from the component, a handler taking the component and a long, and a version. The version is
 * passed by value, so it is fixed when the call is made, unlike the RefVersion overloads, which
 * pass a getter instead.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Rock.Scheduler;

public static class SchedulerBehaviourVersionExtensions
{
	/// <summary>
	/// queue selects the scheduler queue directly; the other methods choose the update, late-update
	/// or fixed-update path.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void Schedule<TContext>(this TContext context, SchedulerQueue queue, float delay, Action<TContext, long> handler, long version, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourVersion<TContext>.Create(context, handler, version);
		SchedulerHelper.Schedule(queue, delay, task, useUnscaledTime);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnUpdate<TContext>(this TContext context, float delay, Action<TContext, long> handler, long version, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourVersion<TContext>.Create(context, handler, version);
		SchedulerHelper.OnUpdate(delay, task, useUnscaledTime);
	}

	/// <summary>
	/// Routes to SchedulerHelper.OnLateUpdate, like the other OnEndOfFrame overloads.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnEndOfFrame<TContext>(this TContext context, float delay, Action<TContext, long> handler, long version, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourVersion<TContext>.Create(context, handler, version);
		SchedulerHelper.OnLateUpdate(delay, task, useUnscaledTime);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnFixedUpdate<TContext>(this TContext context, float delay, Action<TContext, long> handler, long version, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourVersion<TContext>.Create(context, handler, version);
		SchedulerHelper.OnFixedUpdate(delay, task, useUnscaledTime);
	}
}
