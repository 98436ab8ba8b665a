/*
 * Template comparer that adds null handling around Template's own equality.
 */
using System;
using System.Collections.Generic;
using JalleRio.Windows.Common.Services.Models;

namespace JalleRio.Windows.Common.Utils
{
	public class TemplateEqualityComparer : IEqualityComparer<Template>
	{
		/// <summary>
		/// Same reference or both null gives true, exactly one null gives false, and otherwise
		/// Template.Equals decides.
		/// </summary>
		public bool Equals(Template x, Template y)
		{
			if (ReferenceEquals(x, y))
			{
				return true;
			}
			if (x == null || y == null)
			{
				return false;
			}
			return x.Equals(y);
		}
		/// <summary>
		/// Throws ArgumentException for null and otherwise uses the template's own hash code,
		/// matching Equals.
		/// </summary>
		public int GetHashCode(Template obj)
		{
			if (obj == null)
			{
				throw new ArgumentException();
			}
			return obj.GetHashCode();
		}
	}
}
