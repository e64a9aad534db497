/*
 * Extension methods that schedule a delayed callback for a MonoBehaviour. Each wraps the component
 * and handler in a TaskHandlerBehaviour task and hands it to SchedulerHelper, either on a chosen
 * queue or on the update, late-update or fixed-update path. The handler receives the component as
 * its argument, so it need not capture it.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;
using Rock.Scheduler;

public static class SchedulerBehaviourExtensions
{
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void Schedule<TContext>(this TContext context, SchedulerQueue queue, float delay, Action<TContext> handler, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviour<TContext>.Create(context, handler);
		SchedulerHelper.Schedule(queue, delay, task, useUnscaledTime);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnUpdate<TContext>(this TContext context, float delay, Action<TContext> handler, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviour<TContext>.Create(context, handler);
		SchedulerHelper.OnUpdate(delay, task, useUnscaledTime);
	}

	/// <summary>
	/// Routes to SchedulerHelper.OnLateUpdate; there is no separate end-of-frame path here.
	/// </summary>
	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnEndOfFrame<TContext>(this TContext context, float delay, Action<TContext> handler, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviour<TContext>.Create(context, handler);
		SchedulerHelper.OnLateUpdate(delay, task, useUnscaledTime);
	}

	[MethodImpl(MethodImplOptions.AggressiveInlining)]
	public static void OnFixedUpdate<TContext>(this TContext context, float delay, Action<TContext> handler, bool useUnscaledTime = false) where TContext : MonoBehaviour
	{
		var task = TaskHandlerBehaviour<TContext>.Create(context, handler);
		SchedulerHelper.OnFixedUpdate(delay, task, useUnscaledTime);
	}
}
