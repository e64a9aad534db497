/*
 * Dispatches an enum state value to an instance method tagged with [State(value)]. For each
 * combination of state type, object type and delegate type, the static Store class scans TObj's
 * instance methods once through reflection on first use. It caches open-instance delegates in an
 * EnumArray keyed by state. Run invokes the cached delegate on an object, and Get returns it.
 */
using System;
using System.Reflection;
[AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
public class StateAttribute : Attribute
{
    /// <summary>
    /// Only a value that is exactly a boxed TState matches, and values of other types are ignored.
    /// AllowMultiple lets one method serve several states.
    /// </summary>
    public object State;
    public StateAttribute(object state)
    {
        State = state;
    }
}
public static class StateMachine
{
    public static TDelegate Get<TObj, TState, TDelegate>(TState state) 
        where TState : struct, IConvertible, IComparable, IFormattable
        where TDelegate : class
    {
        return Store<TState, TObj, TDelegate>.Actions[state];
    }
    public static void Run<TObj, TState>(TObj obj, TState state)
        where TState : struct, IConvertible, IComparable, IFormattable
    {
        var action = Store<TState, TObj, Action<TObj>>.Actions[state];
        // A null entry is skipped, so Run does nothing for it.
        action?.Invoke(obj);
    }
    public static void Run<TObj, TState, TArg>(TObj obj, TState state, TArg arg)
        where TState : struct, IConvertible, IComparable, IFormattable
    {
        var action = Store<TState, TObj, Action<TObj, TArg>>.Actions[state];
        action?.Invoke(obj, arg);
    }
    private static class Store<TState, TObj, TDelegate>
        where TState : struct, IConvertible, IComparable, IFormattable
        where TDelegate : class
    {
        public static EnumArray<TState, TDelegate> Actions;        
        static Store()
        {
            Actions = new EnumArray<TState, TDelegate>();
            foreach (var method in typeof(TObj).GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                foreach(var attribute in method.GetCustomAttributes(typeof(StateAttribute), true))
                {
                    if (attribute is StateAttribute stateAttribute && stateAttribute.State is TState state)
                    {   
                        // A delegate created without a target is open-instance, so its first
                        // parameter is the object. A method for Action<TObj> must therefore take
                        // no parameters, and one for Action<TObj, TArg> must take a TArg. A
                        // mismatch throws inside the static constructor. When two methods name the
                        // same state, the later one wins. The private methods of base classes are
                        // not returned by GetMethods.
                        Actions[state] = (TDelegate)(object)Delegate.CreateDelegate(typeof(TDelegate), method);
                    }
                }
            }
        }
    }
}
