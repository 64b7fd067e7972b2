/*
 * Expression leaves: Value holds a constant and evaluates to itself; FeatureValue holds a name and
 * evaluates by asking the context's ProvideValue for it, wrapping the answer in a new Value.
 */
using System;

namespace QPBEditor.Utility {
  class FeatureValue : Value {
    public override Expression Evaluate(IValueProvider context) {
      return new Value(context.ProvideValue(Content));
    }

    public FeatureValue(object content) 
      : base(content) {
    }
  }

  class Value : Expression {
    public object Content {
      get;
      private set;
    }

    public Value(object content) {
      Content = content;
    }

    public override Expression Evaluate(IValueProvider context) {
      return this;
    }

    public System.Type ContentType {
      get {
        return Content.GetType();
      }
    }

    public T CastTo<T>() {
      return default(T);
    }
  }
}
