/*
 * Offers the same four scheduling entry points as the plain behaviour extensions, but each builds
 * a TaskHandlerBehaviourRefVersion task that also carries a RefGetter, a delegate returning a ref
 * to a long on the component. Because it is a getter, the task can read the component's current
 * value through it rather than a value fixed at the call.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Rock.Scheduler;

public static class SchedulerBehaviourRefVersionExtensions
{
	/// <summary>
	/// queue chooses the scheduler queue directly; the other three methods pick the update,
	/// late-update and fixed-update paths.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void Schedule<TContext>(this TContext context, SchedulerQueue queue, float delay, Action<TContext> handler, RefGetter<TContext, long> versionGetter, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourRefVersion<TContext>.Create(context, handler, versionGetter);
		SchedulerHelper.Schedule(queue, delay, task, useUnscaledTime);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnUpdate<TContext>(this TContext context, float delay, Action<TContext> handler, RefGetter<TContext, long> versionGetter, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourRefVersion<TContext>.Create(context, handler, versionGetter);
		SchedulerHelper.OnUpdate(delay, task, useUnscaledTime);
	}

	/// <summary>
	/// Routes to SchedulerHelper.OnLateUpdate.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnEndOfFrame<TContext>(this TContext context, float delay, Action<TContext> handler, RefGetter<TContext, long> versionGetter, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourRefVersion<TContext>.Create(context, handler, versionGetter);
		SchedulerHelper.OnLateUpdate(delay, task, useUnscaledTime);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnFixedUpdate<TContext>(this TContext context, float delay, Action<TContext> handler, RefGetter<TContext, long> versionGetter, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviourRefVersion<TContext>.Create(context, handler, versionGetter);
		SchedulerHelper.OnFixedUpdate(delay, task, useUnscaledTime);
	}
}
