using System;
using System.Reflection;
using System.Globalization;

namespace Veldetix.Util
{
	/// <summary>
	/// Summary description for Convert.
	/// </summary>
	public class Convert
	{
		/// <summary>
		/// Parses with any number style and invariant culture, so "1,000" and "$5" both count as
		/// numeric.
		/// </summary>
		public static bool IsNumeric(object obj)
		{
			double value;
			return double.TryParse(obj.ToString(), 
                                   NumberStyles.Any,
                                   NumberFormatInfo.InvariantInfo,
                                   out value);
		}

		/// <summary>
		/// A type counts as numeric only if it is a value type or has a public parameterless
		/// constructor, and its default instance's text parses as a number.
		/// </summary>
		public static bool IsNumeric(Type type)
		{
			if (type.IsValueType)
			{
				object vo = Activator.CreateInstance(type);
				return vo != null && IsNumeric(vo);
			}

			Type[] parameterTypes = new Type[] {};
			ConstructorInfo ci = type.GetConstructor(parameterTypes);

			if (ci != null)
			{
				object ob = ci.Invoke(null);
				return IsNumeric(ob);
			}
			else
				return false;
		}
	}
}
