/*
 * Builds binders that read and write one value on an object through an accessor made from a
 * BindingTarget. NumericValueBinder converts that value to and from NumericValue through a
 * NumericValueHandler. TextOutputBinder instead writes the value into a TextBuilder through an
 * ITextFormatter. Each CreateBinder closes its nested generic Binder over the target's object and
 * value types, creates it with Activator and then calls Init. GetValue, SetValue and Write depend
 * on the accessor and handler or formatter that Init stores.
 */
using System;

using Rock.Text;

/// <summary>
/// Common base that reports the object type a binder works on and whether its accessor has a getter
/// and a setter.
/// </summary>
public abstract class Binder
{
    public abstract Type ObjectType { get; }

    public abstract bool CanRead { get; }

    public abstract bool CanWrite { get; }
}

public abstract class NumericValueBinder : Binder
{
    #region Common binders

    protected static readonly Binder<object, sbyte> _sbyte;

    protected static readonly Binder<object, byte> _byte;

    protected static readonly Binder<object, short> _short;

    protected static readonly Binder<object, ushort> _ushort;

    protected static readonly Binder<object, int> _int;

    protected static readonly Binder<object, uint> _uint;

    protected static readonly Binder<object, long> _long;

    protected static readonly Binder<object, ulong> _ulong;

    protected static readonly Binder<object, float> _float;

    protected static readonly Binder<object, double> _double;

    protected static readonly Binder<object, char> _char;

    protected static readonly Binder<object, bool> _bool;


    #endregion

    /// <summary>
    /// With no handler given, the handler is looked up by the target's value type. MakeGenericType
    /// throws ArgumentException when the object type is not a class or the value type is not an
    /// IConvertible struct. For example, a class Foo with an int value yields Binder&lt;Foo,
    /// int&gt;.
    /// </summary>
    public static NumericValueBinder CreateBinder(BindingTarget target, NumericValueHandler handler = null)
    {
        if (handler == null)
            handler = NumericValueHandler.Handlers[target.ValueType];

        NumericValueBinder result = (NumericValueBinder)
            Activator.CreateInstance(typeof(Binder<,>).MakeGenericType(target.ObjectType, target.ValueType));

        result.Init(target, handler);

        return result;
    }

    /// <summary>
    /// Called once by CreateBinder right after construction; it must run before any read or write.
    /// </summary>
    protected abstract void Init(BindingTarget target, NumericValueHandler handler);

    public abstract NumericValue GetValue(object source);

    public abstract void SetValue(object source, NumericValue value);

    protected class Binder<TObject, TValue> : NumericValueBinder
        where TObject : class where TValue : struct, IConvertible
    {
        /// <summary>
        /// Both fields are assigned only in Init.
        /// </summary>
        private Accessor<TObject, TValue> m_accessor;
        private NumericValueHandler<TValue> m_handler;

        public override bool CanRead => m_accessor.Getter != null;

        public override bool CanWrite => m_accessor.Setter != null;

        public override Type ObjectType => typeof(TObject);

        protected override void Init(BindingTarget target, NumericValueHandler handler)
        {
            m_accessor = target.Bind<TObject, TValue>();
            // The handler must be the NumericValueHandler<TValue> for this value type, or this
            // cast throws InvalidCastException.
            m_handler = (NumericValueHandler<TValue>)handler;
        }

        /// <summary>
        /// With no getter, the null-conditional call gives null and ?? falls back to
        /// default(TValue). An unreadable int binder therefore returns the handler's conversion of
        /// 0. A source of the wrong type fails the cast.
        /// </summary>
        public override NumericValue GetValue(object source) =>
            m_handler.ToNumeric(m_accessor.Getter?.Invoke((TObject)source) ?? default);

        /// <summary>
        /// With no setter the call does nothing, so writes to a read-only binder are ignored
        /// without error.
        /// </summary>
        public override void SetValue(object source, NumericValue value)
        {
            if (m_accessor.Setter != null)
                m_accessor.Setter(
                    (TObject)source,
                    m_handler.FromNumeric(value));
        }
    }
}

public abstract class TextOutputBinder : Binder
{
    #region Common texters

    protected static readonly Binder<object, sbyte, IConvertible> _sbyte;

    protected static readonly Binder<object, byte, IConvertible> _byte;

    protected static readonly Binder<object, short, IConvertible> _short;

    protected static readonly Binder<object, ushort, IConvertible> _ushort;

    protected static readonly Binder<object, int, IConvertible> _int;

    protected static readonly Binder<object, uint, IConvertible> _uint;

    protected static readonly Binder<object, long, IConvertible> _long;

    protected static readonly Binder<object, ulong, IConvertible> _ulong;

    protected static readonly Binder<object, float, IConvertible> _float;

    protected static readonly Binder<object, double, IConvertible> _double;

    protected static readonly Binder<object, decimal, IConvertible> _decimal;

    protected static readonly Binder<object, char, IConvertible> _char;

    protected static readonly Binder<object, bool, IConvertible> _bool;

    protected static readonly Binder<object, string, IConvertible> _string;

    protected static readonly Binder<object, DateTime, IConvertible> _datetime;

    protected static readonly Binder<object, IConvertible, IConvertible> _convertible;

    protected static readonly Binder<object, ITextFormattable, ITextFormattable> _textFormattable;

    protected static readonly Binder<object, object, object> _object;

    #endregion

    public abstract Type FormattedType { get; }

    public abstract ITextFormatter Formatter { get; set; }

    /// <summary>
    /// The formatter decides the type it formats the value as. A null result means it cannot format
    /// this value type, and null is returned to the caller, who must check for it.
    /// </summary>
    public static TextOutputBinder CreateBinder(BindingTarget target, ITextFormatter formatter)
    {
        var formattedType = formatter.GetFormattedType(target.ValueType);
        if (formattedType != null)
        {
            var result = (TextOutputBinder)
                Activator.CreateInstance(typeof(Binder<,,>).MakeGenericType(target.ObjectType, target.ValueType, formattedType));

            result.Init(target, formatter);

            return result;
        }
        return null;
    }

    protected abstract void Init(BindingTarget target, ITextFormatter formatter);

    public abstract void Write(object source, TextBuilder output, StringSpan formatString);

    /// <summary>
    /// The TValue : TFormattedType constraint lets a value go to a formatter typed on its base type
    /// or interface, as with int and IConvertible. MakeGenericType throws when the formatted type
    /// does not satisfy this constraint.
    /// </summary>
    protected class Binder<TObject, TValue, TFormattedType> : TextOutputBinder
        where TObject : class where TValue : TFormattedType
    {
        private Accessor<TObject, TValue> m_accessor;
        private ITextFormatter<TFormattedType> m_formatter;

        public override bool CanRead => m_accessor.Getter != null;

        public override bool CanWrite => m_accessor.Setter != null;

        public override Type ObjectType => typeof(TObject);

        public override Type FormattedType => typeof(TFormattedType);

        /// <summary>
        /// The setter casts, so assigning a formatter for a different formatted type throws
        /// InvalidCastException.
        /// </summary>
        public override ITextFormatter Formatter { get => m_formatter; set => m_formatter = (ITextFormatter<TFormattedType>)value; }

        protected override void Init(BindingTarget target, ITextFormatter formatter)
        {
            m_accessor = target.Bind<TObject, TValue>();
            m_formatter = (ITextFormatter<TFormattedType>)formatter;
        }

        /// <summary>
        /// Requires CanRead, because the getter is invoked with no null check, unlike in GetValue.
        /// </summary>
        public override void Write(object source, TextBuilder output, StringSpan formatString)
        {
            TValue value = m_accessor.Getter((TObject)source);
            m_formatter.Format<TValue>(value, output, formatString);
        }
    }
}
