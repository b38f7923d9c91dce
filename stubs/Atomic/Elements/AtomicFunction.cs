// Replaces the outside Atomic framework: a value computed by a composed delegate on every read.
using System;

namespace Atomic.Elements
{
    [Serializable]
    public class AtomicFunction<R> : IAtomicFunction<R>
    {
        private Func<R> func;

        public R Value => func.Invoke();

        public AtomicFunction()
        {
        }

        public AtomicFunction(Func<R> func)
        {
            this.func = func;
        }

        public void Compose(Func<R> func)
        {
            this.func = func;
        }

        public R Invoke()
        {
            return func.Invoke();
        }
    }
}
