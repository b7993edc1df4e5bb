// Stand-in for Boo.Lang.Runtime.RuntimeServices, the late-bound helpers that the scripts
// call (the package is not served). Written from its callers; see README.md.
using System;
using System.Linq;
using System.Reflection;

namespace Boo.Lang.Runtime
{
	public static class RuntimeServices
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// <summary>The value of a field or property by name.</summary>
		public static object GetProperty(object target, string name)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo field = t.GetField(name, Members | BindingFlags.DeclaredOnly);
				if (field != null) return field.GetValue(target);
				PropertyInfo property = t.GetProperty(name, Members | BindingFlags.DeclaredOnly);
				if (property != null) return property.GetValue(target);
			}
			throw new MissingMemberException(target.GetType().Name, name);
		}

		/// <summary>Calls the method of that name whose parameters take the arguments.</summary>
		public static object Invoke(object target, string name, object[] args)
		{
			MethodInfo method = target.GetType().GetMethods(Members).FirstOrDefault(m => m.Name == name && !m.IsGenericMethod
				&& m.GetParameters().Length == args.Length
				&& m.GetParameters().Select((p, i) => args[i] == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(args[i])).All(ok => ok));
			if (method == null) throw new MissingMethodException(target.GetType().Name, name);
			return method.Invoke(target, args);
		}

		public static object Coerce(object value, Type toType)
		{
			if (value == null || toType.IsInstanceOfType(value)) return value;
			if (value is IConvertible) return Convert.ChangeType(value, toType);
			throw new InvalidCastException(value.GetType() + " to " + toType);
		}

		// Numbers convert whatever their type; a fraction is cut toward zero.
		public static int UnboxInt32(object value) { return value is int ? (int)value : (int)Convert.ToDouble(value); }
		public static float UnboxSingle(object value) { return Convert.ToSingle(value); }
		public static bool UnboxBoolean(object value) { return Convert.ToBoolean(value); }

		/// <summary>Numbers are equal by value, whatever their type.</summary>
		public static bool EqualityOperator(object lhs, object rhs)
		{
			if (lhs == null || rhs == null) return lhs == rhs;
			if (IsNumber(lhs) && IsNumber(rhs)) return Convert.ToDouble(lhs) == Convert.ToDouble(rhs);
			return lhs.Equals(rhs);
		}

		public static object InvokeBinaryOperator(string operatorName, object lhs, object rhs)
		{
			double a = Convert.ToDouble(lhs), b = Convert.ToDouble(rhs);
			bool whole = IsWhole(lhs) && IsWhole(rhs);
			switch (operatorName)
			{
				case "op_Addition": return Result(a + b, lhs, rhs);
				case "op_Subtraction": return Result(a - b, lhs, rhs);
				case "op_Multiply": return Result(a * b, lhs, rhs);
				case "op_Division": return Result(whole ? Math.Truncate(a / b) : a / b, lhs, rhs);
				case "op_Modulus": return Result(a % b, lhs, rhs);
			}
			throw new MissingMethodException("RuntimeServices", operatorName);
		}

		static bool IsNumber(object o) { return o is IConvertible && !(o is string) && !(o is bool) && !(o is char); }
		static bool IsWhole(object o) { return o is int || o is long || o is short || o is byte; }

		// The result takes the wider type of the two operands.
		static object Result(double value, object lhs, object rhs)
		{
			if (lhs is double || rhs is double) return value;
			if (lhs is float || rhs is float) return (float)value;
			if (lhs is long || rhs is long) return (long)value;
			return (int)value;
		}
	}
}
