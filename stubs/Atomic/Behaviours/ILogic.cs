// Replaces the outside Atomic framework: the logic interfaces an atomic behaviour ticks, enables and disables.
namespace Atomic.Behaviours
{
    public interface ILogic
    {
    }

    public interface IUpdate : ILogic
    {
        void OnUpdate(float deltaTime);
    }

    public interface IFixedUpdate : ILogic
    {
        void OnFixedUpdate(float deltaTime);
    }

    public interface ILateUpdate : ILogic
    {
        void OnLateUpdate(float deltaTime);
    }

    public interface IEnable : ILogic
    {
        void Enable();
    }

    public interface IDisable : ILogic
    {
        void Disable();
    }
}
