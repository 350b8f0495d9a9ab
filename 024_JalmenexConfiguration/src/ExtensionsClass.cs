using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Jalmenex.Configuration
{
	public static class ExtensionsClass
	{
		public static string GetPropertyName<T>(this object o, Expression<Func<T>> action)
		{
			return GetPropertyName(action);
		}
		public static string GetPropertyName<T>(Expression<Func<T>> action)
		{
			// The cast throws InvalidCastException unless the lambda body is a bare member access,
			// as in () => Name; a body like () => Name.Length still works and yields "Length".
			var expression = (MemberExpression)action.Body;
			var propertyName = expression.Member.Name;

			return propertyName;
		}

		/// <summary>
		/// Returns method name which calling where your call this method
		/// </summary>
		/// <returns>Your method name</returns>

		[MethodImpl(MethodImplOptions.NoInlining)]
		public static string GetCurrentMethodName()
		{
			// new StackFrame(1) is used because 0 is for GetCurrentMethodName, because current method is 1 or more  
			// when know you will get name by 1 or number that you have(1,2,3,...) if you give a number where there is not, the result will be "Error"
				try
				{
					// Frame 0 is this method and frame 1 is its caller; NoInlining keeps this
					// method from being folded into that caller, which would shift the frames.
					var st = new StackTrace();
					var sf = st.GetFrame(1);
					return sf.GetMethod().Name;
				}
				catch
				{
					return "Error";
				}
		}
	}
}
