// Stand-in for the Input System package's IInputInteraction: a press pattern that drives an action's phases.
namespace UnityEngine.InputSystem
{
    public interface IInputInteraction
    {
        void Process(ref InputInteractionContext context);

        void Reset();
    }
}
