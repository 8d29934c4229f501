/*
 * Marks methods as automation commands and records their parameter names; a null array is stored
 * as an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Framework.Automations
{
	// Helpers
	[AttributeUsage(AttributeTargets.Method)]
	public class AutomationCommandAttribute : Attribute
	{
		public List<string> ParameterNames { get; set; }

		public AutomationCommandAttribute(params string[] parameterNames)
		{
			ParameterNames = parameterNames?.ToList() ?? new List<string>();
		}
    }
}
