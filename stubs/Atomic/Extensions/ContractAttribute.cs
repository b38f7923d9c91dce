// Replaces the outside Atomic framework: documents which element type a key constant stands for.
using System;

namespace Atomic.Extensions
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ContractAttribute : Attribute
    {
        public ContractAttribute(Type valueType)
        {
        }
    }
}
