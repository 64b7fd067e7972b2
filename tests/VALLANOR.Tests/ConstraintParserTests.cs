/*
 * Checks the constraint expression parser: a rule string built by ExpressionBuilder.MakeExpression
 * is evaluated as a boolean against a dictionary of feature values keyed by the names the rule
 * uses, and rules with unbalanced parentheses must fail to build.
 */
using System;
using System.Collections.Generic;
using VALLANOR.V4DriverCommonLib.Model.Constraints;
using Xunit;

namespace VALLANOR.Tests
{
    public class ConstraintParserTests
    {
        /// <summary>
        /// Hands the expression each name's value by dictionary lookup; a name the rule uses but
        /// the dictionary lacks throws KeyNotFoundException.
        /// </summary>
        private class Values : IValueProvider
        {
            private readonly Dictionary<string, object> values;
            public Values(Dictionary<string, object> values) { this.values = values; }
            public object ProvideValue(object item) { return values[(string)item]; }
        }

        public ConstraintParserTests()
        {
            // xUnit builds a new instance for each test, so the lexer is initialized before every
            // test.
            Lexer.Initialize();
        }

        [Fact]
        public void RuleIsEvaluatedAgainstTheFeatureValues()
        {
            Expression rule = ExpressionBuilder.MakeExpression("(psk:JobDuplexAllDocumentsContiguously == 'psk:TwoSidedLongEdge') && ns0000:Copies > 1");

            var twoSided = new Values(new Dictionary<string, object> { { "psk:JobDuplexAllDocumentsContiguously", "psk:TwoSidedLongEdge" }, { "ns0000:Copies", 2 } });
            var oneSided = new Values(new Dictionary<string, object> { { "psk:JobDuplexAllDocumentsContiguously", "psk:OneSided" }, { "ns0000:Copies", 2 } });

            Assert.True(rule.EvaluateAsBoolean(twoSided));
            // Same copies, other duplex option: only the first operand changes, so the rule must
            // turn false.
            Assert.False(rule.EvaluateAsBoolean(oneSided));
        }

        [Fact]
        public void UnprefixedNamesCompareInTheDefaultNamespace()
        {
            Expression rule = ExpressionBuilder.MakeExpression("Staple != 'None' || Punch == 'ns0000:Off'");
            var values = new Values(new Dictionary<string, object> { { "Staple", "NS0000:none" }, { "Punch", "off" } });
            Assert.True(rule.EvaluateAsBoolean(values));
        }

        [Fact]
        public void MalformedRuleIsRejected()
        {
            Assert.ThrowsAny<Exception>(() => ExpressionBuilder.MakeExpression("(Staple == 'None'"));
            Assert.ThrowsAny<Exception>(() => ExpressionBuilder.MakeExpression("Staple == 'None')"));
        }
    }
}
