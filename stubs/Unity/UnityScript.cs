// Stand-in for the UnityScript and Boo runtimes (UnityScript.Lang, Boo.Lang) that code converted from
// UnityScript calls: the JavaScript-like Array, parseInt, Boo's Hash and its coercion and equality rules.
using System;

namespace UnityScript.Lang {
  public class Array : System.Collections.CollectionBase {
    public Array(params object[] items) { foreach (var i in items) InnerList.Add(i); }
    public int length => Count;
    // setting an index past the end grows the array
    public object this[int index] {
      get => InnerList[index];
      set { while (Count <= index) InnerList.Add(null); InnerList[index] = value; }
    }
    public void Add(object value) => InnerList.Add(value);
    public int push(object value) => InnerList.Add(value) + 1;
    public object pop() { var v = InnerList[Count - 1]; RemoveAt(Count - 1); return v; }
    public object Shift() { var v = InnerList[0]; RemoveAt(0); return v; }
    public System.Array ToBuiltin(Type type) {
      var a = System.Array.CreateInstance(type, Count);
      InnerList.CopyTo(a, 0);
      return a;
    }
  }
  public static class UnityBuiltins {
    public static int parseInt(float value) => (int)value;
  }
}

namespace Boo.Lang {
  public class Hash : System.Collections.Hashtable { }
}

namespace Boo.Lang.Runtime {
  public static class RuntimeServices {
    public static object Coerce(object value, Type type) => value == null || type.IsInstanceOfType(value) ? value : Convert.ChangeType(value, type);
    public static bool EqualityOperator(object a, object b) {
      if (a == null || b == null) return a == b;
      return a.Equals(b) || a is IConvertible && b is IConvertible && !(a is string) && !(b is string) && Convert.ToDouble(a) == Convert.ToDouble(b);
    }
    public static int UnboxInt32(object value) => Convert.ToInt32(value);
  }
}
