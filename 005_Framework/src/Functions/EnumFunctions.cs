/*
 * Enumerates every value of an enum type and reads a value's Description attribute, falling back
 * to the value's name.
 */
using System.ComponentModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Functions {
	public static class EnumFunctions {
		public static IEnumerable<T> GetAllItems<T>() where T : struct {
			foreach (object item in Enum.GetValues(typeof(T))) {
				yield return (T)item;
			}
		}
		public static string GetEnumDescription(this Enum? value) {
			if (value is null)
				return string.Empty;

			// A value that matches no single named field, such as a flag combination, finds no
			// field and falls through to ToString().
			DescriptionAttribute[]? attributes =
				(value.GetType().GetField(value.ToString()))
				?.GetCustomAttributes(typeof(DescriptionAttribute), false) as DescriptionAttribute[];

			if (attributes is not null && attributes.Any()) {
				return attributes.First().Description;
			}

			return value.ToString();
		}
	}
}
