// Replaces the outside Atomic framework: the element interfaces (values, variables, functions, actions, events, expressions).
using System;

namespace Atomic.Elements
{
    public interface IAtomicValue<T>
    {
        T Value { get; }
    }

    public interface IAtomicVariable<T> : IAtomicValue<T>
    {
        new T Value { get; set; }
    }

    public interface IAtomicFunction<R> : IAtomicValue<R>
    {
    }

    public interface IAtomicFunction<T, R>
    {
        R Invoke(T args);
    }

    public interface IAtomicAction
    {
        void Invoke();
    }

    public interface IAtomicAction<T>
    {
        void Invoke(T args);
    }

    public interface IAtomicAction<T1, T2>
    {
        void Invoke(T1 args1, T2 args2);
    }

    public interface IAtomicObservable<T>
    {
        void Subscribe(Action<T> action);
        void Unsubscribe(Action<T> action);
    }

    public interface IAtomicEvent : IAtomicAction
    {
        void Subscribe(Action action);
        void Unsubscribe(Action action);
    }

    public interface IAtomicEvent<T> : IAtomicObservable<T>, IAtomicAction<T>
    {
    }

    public interface IAtomicEvent<T1, T2> : IAtomicAction<T1, T2>
    {
    }

    public interface IAtomicExpression<T>
    {
        void Append(IAtomicValue<T> member);
        void Remove(IAtomicValue<T> member);
    }
}
