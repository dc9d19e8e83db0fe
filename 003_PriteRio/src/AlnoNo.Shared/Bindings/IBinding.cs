/*
 * Declares a binding that can be attached to, detached from and run against its target.
 */
namespace AlnoNo.Bindings
{
    public interface IBinding
    {
        object Target { get; }

        bool IsBound { get; }

        IBinding Bind();

        IBinding Unbind();

        IBinding Execute();
    }
}
