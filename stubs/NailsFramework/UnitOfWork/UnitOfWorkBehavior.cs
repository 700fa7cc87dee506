// Part of the stand-in for the NailsFramework (outside code, not served): see Nails.cs.
using Castle.DynamicProxy;
using NailsFramework.Aspects;

namespace NailsFramework.UnitOfWork
{
    /// <summary>Runs each call in a unit of work.</summary>
    public class UnitOfWorkBehavior : IBehavior
    {
        public void Intercept(IInvocation invocation)
        {
            ConnectionBoundUnitOfWork.Run(invocation.Proceed);
        }
    }
}
