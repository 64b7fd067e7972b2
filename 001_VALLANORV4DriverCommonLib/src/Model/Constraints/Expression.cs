using System;

namespace VALLANOR.V4DriverCommonLib.Model.Constraints
{
    /// <summary>
    /// Base class for expression tree.
    /// Within a constraint, each of Items can have nested items,
    /// and all item ranks must be 0. 
    /// An item with no sub-items is a special case of an expression tree;
    /// it only has one node, the rank 0 node.
    /// y Item is constrained to be one of x1, x2, x3
    /// is represented as a tree with nodes constrained, y, and the enum (x1, x2, x3).
    /// The interior node will be some variation of OrExpression 
    /// and the leaf nodes will be variations of terminal expressions.
    /// </summary>
    public abstract class Expression
    {
        /// <summary>
        /// Evaluate the expression subtree using the supplied context
        /// and return the result.  The result may be another Expression,
        /// especially if the context is empty (supplies no features' 
        /// properties' values).
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public abstract Expression Evaluate(IValueProvider context);

        /// <summary>
        /// Evaluate Expression as a Boolean.
        /// If the result is a Value and its type is Boolean,
        /// its value is returned; a String value counts as true.
        /// If there is any error, false is returned.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public bool EvaluateAsBoolean(IValueProvider context)
        {
            // Any exception yields false, including a result that is not a Value or a null
            // Content. Every string Content counts as true, even an empty one. An int Content
            // fails the bool cast and gives false.
            try
            {
                Value value = (Value)this.Evaluate(context);
                if (value.Content.GetType() == typeof(String))
                {
                    return true;
                }

                //Return Boolean values as-is.
                return (bool)value.Content;
            }
            catch
            {
                return false;
            }
        }
    }
}
