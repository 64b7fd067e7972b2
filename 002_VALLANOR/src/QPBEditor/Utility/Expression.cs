/*
 * Defines the condition tree that constraint rules evaluate against an IValueProvider. Each node's
 * Evaluate calls its children and wraps the outcome in a Value, whose Content may be a bool, a
 * string, a number or a DeviceOption supplied by the provider. And and Or evaluate their right
 * side only when needed, the ordering comparisons coerce both sides to decimal, and
 * EvaluateAsBoolean turns the root's result into the bool callers act on, yielding false on any
 * exception.
 */
using System;

namespace QPBEditor.Utility
{
    /// <summary>
    /// Supplies values for names in a condition; DeviceSettingsCollection returns a setting's
    /// DeviceOption or String.Empty.
    /// </summary>
    public interface IValueProvider
    {
        Object ProvideValue(object item);
    }

    abstract class BinaryExpression : Expression
    {
        // A Binary expression has left and right subexpressions
        public BinaryExpression(Expression left, Expression right)
        {
            this.Left = left;
            this.Right = right;
        }

        public Expression Left { get; private set; }
        public Expression Right { get; private set; }
    }

    class AndExpression : BinaryExpression
    {
        public AndExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// Right is evaluated only when Left gives a Value whose Content is true; a missing Value
        /// counts as false, and non-bool Content throws InvalidCastException, which
        /// EvaluateAsBoolean turns into false.
        /// </summary>
        public override Expression Evaluate(IValueProvider context)
        {
            Value l = this.Left.Evaluate(context) as Value;
            bool result = false;
            if ((l != null) && ((bool)l.Content))
            {
                Value r = this.Right.Evaluate(context) as Value;
                if ((r != null) && ((bool)r.Content))
                {
                    result = true;
                }
            }
            return new Value(result);
        }
    }

    class EqualsExpression : BinaryExpression
    {
        public EqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            Value l = this.Left.Evaluate(context) as Value;
            Value r = this.Right.Evaluate(context) as Value;
            if ((l != null) && (r != null))
            {
                // A setting compared with a string matches on the selected option's Name, ignoring
                // case, so Config_Duplex with On selected equals "on"; reversed operands or any
                // other pair fall back to Equals, which for two strings is case-sensitive.
                if (l.Content.GetType() == typeof(DeviceOption) && r.Content.GetType() == typeof(string))
                {

                    String cL = ((DeviceOption)l.Content).SelectedOption.Name;
                    String cR = r.Content.ToString();
                    return new Value(String.Equals(cL, cR, StringComparison.OrdinalIgnoreCase));
                }
                return new Value(l.Content.Equals(r.Content));
            }

            // Null when either side has no Value; EvaluateAsBoolean and the logical nodes read
            // that as false.
            return null;
        }
    }

    public abstract class Expression
    {
        public abstract Expression Evaluate(IValueProvider context);

        public bool EvaluateAsBoolean(IValueProvider context)
        {
            try
            {
                var value = this.Evaluate(context) as Value;

                if (value != null)
                {
                    // Any string result counts as true, String.Empty included.
                    if (value.Content.GetType() == typeof(String))
                    {
                        return true;
                    }
                    // Content that is neither bool nor string, such as a DeviceOption, makes this
                    // cast throw, and the catch below returns false.
                    return (bool)value.Content;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
    }

    class LessThanExpression : BinaryExpression
    {
        public LessThanExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            // A side with no Value counts as 0. Convert.ToDecimal accepts numbers and numeric
            // strings, so "5" < 10 is true, while text like "On" throws FormatException, which
            // EvaluateAsBoolean turns into false.
            decimal L = 0;
            decimal R = 0;

            Value l = this.Left.Evaluate(context) as Value;
            if (l != null) {
                L = Convert.ToDecimal(l.Content);
            }
            Value r = this.Right.Evaluate(context) as Value;
            if (r != null)
            {
                R = Convert.ToDecimal(r.Content);
            }
            return new Value(L < R);
        }
    }

    class GreaterThanExpression : BinaryExpression
    {
        public GreaterThanExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        /// <summary>
        /// Works like LessThanExpression, as do the &lt;= and &gt;= nodes below: missing sides are
        /// 0 and non-numeric content throws.
        /// </summary>
        public override Expression Evaluate(IValueProvider context)
        {
            decimal L = 0;
            decimal R = 0;

            Value l = this.Left.Evaluate(context) as Value;
            if (l != null)
            {
                L = Convert.ToDecimal(l.Content);
            }
            Value r = this.Right.Evaluate(context) as Value;
            if (r != null)
            {
                R = Convert.ToDecimal(r.Content);
            }
            return new Value(L > R);
        }
    }

    class LessThanOrEqualsExpression : BinaryExpression
    {
        public LessThanOrEqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            decimal L = 0;
            decimal R = 0;

            Value l = this.Left.Evaluate(context) as Value;
            if (l != null)
            {
                L = Convert.ToDecimal(l.Content);
            }
            Value r = this.Right.Evaluate(context) as Value;
            if (r != null)
            {
                R = Convert.ToDecimal(r.Content);
            }
            return new Value(L <= R);
        }
    }

    class GreaterThanOrEqualsExpression : BinaryExpression
    {
        public GreaterThanOrEqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            decimal L = 0;
            decimal R = 0;

            Value l = this.Left.Evaluate(context) as Value;
            if (l != null)
            {
                L = Convert.ToDecimal(l.Content);
            }
            Value r = this.Right.Evaluate(context) as Value;
            if (r != null)
            {
                R = Convert.ToDecimal(r.Content);
            }
            return new Value(L >= R);
        }
    }

    class NotEqualsExpression : BinaryExpression
    {
        public NotEqualsExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            
            Value l = this.Left.Evaluate(context) as Value;
            Value r = this.Right.Evaluate(context) as Value;


            if ((l != null) && (r != null))
            {
                // Two strings differ only when they differ ignoring case, so "on" != "ON" is
                // false; other pairs use Equals, so unlike EqualsExpression a DeviceOption is not
                // compared by its selected option name.
                if (l.Content.GetType() == typeof(String) && r.Content.GetType() == typeof(String))
                {
                    String cL = l.Content.ToString();
                    String cR = r.Content.ToString();
                    return new Value(! cL.Equals(cR, StringComparison.OrdinalIgnoreCase));
                }
                return new Value(! l.Content.Equals(r.Content));
            }

            return new Value(! l.Content.Equals(r.Content));
        }
    }

    abstract class UnaryExpression : Expression
    {
        // UnaryExpressions, like unary operations, have just one argument
        public UnaryExpression(Expression arg)
        {
            Arg = arg;
        }

        public Expression Arg { get; private set; }
    }

    class NotExpression : UnaryExpression
    {
        public NotExpression(Expression arg)
            : base(arg) { }

        public override Expression Evaluate(IValueProvider context)
        {
            Value a = this.Arg.Evaluate(context) as Value;
            if (a != null)
            {
                // A missing argument gives false rather than true; non-bool content throws.
                return new Value(! (bool)a.Content);
            }
            return new Value(false);
        }
    }

    class OrExpression : BinaryExpression
    {
        public OrExpression(Expression left, Expression right)
            : base(left, right)
        {
        }

        public override Expression Evaluate(IValueProvider context)
        {
            Value l = this.Left.Evaluate(context) as Value;
            // Starts true and evaluates Right only when Left is not a true Value; the result is
            // false only when neither side is true.
            bool result = true;
            if (!((l != null) && ((bool)l.Content)))
            {
                Value r = this.Right.Evaluate(context) as Value;
                if (!((r != null) && ((bool)r.Content)))
                {
                    result = false;
                }
            }
            return new Value(result);
        }
    }
}
