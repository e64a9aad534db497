/// <summary>
/// Three queue choices matching Unity's Update, LateUpdate and FixedUpdate loop names.
/// </summary>
public enum SchedulerQueue
{
    Update,
    LateUpdate,
    FixedUpdate
}
