/*
 * Raised when a parent already holds a child with the same key; the message names the runtime
 * types of both.
 */
using System;
using RENTELIO.Support.Exceptions;

namespace RENTELIO.Domain.Exceptions
{
    [Serializable]
    class DuplicateChildException : DomainException
    {
        public DuplicateChildException(object parent, object child)
            : base(String.Format("{0} object already has assigned a {1} child with the same key", parent.GetType().Name, child.GetType().Name))
        {
        }
    }
}
