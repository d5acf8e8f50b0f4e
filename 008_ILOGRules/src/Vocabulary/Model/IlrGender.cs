using System;
using System.Collections.Generic;

namespace ILOG.Rules.Vocabulary.Model
{
	/// <summary>
	/// The grammatical gender of a term.
	/// </summary>
	public sealed class IlrGender
	{
		private static readonly Dictionary<string, IlrGender> Genders = new Dictionary<string, IlrGender>(StringComparer.OrdinalIgnoreCase);

		public static readonly IlrGender MASCULINE = new IlrGender("masculine");
		public static readonly IlrGender FEMININE = new IlrGender("feminine");
		public static readonly IlrGender NEUTER = new IlrGender("neuter");

		private readonly string _name;

		private IlrGender(string name)
		{
			_name = name;
			Genders[name] = this;
		}

		public string GetName()
		{
			return _name;
		}

		/// <summary>
		/// The gender of that name (in any case); null if it is empty or unknown.
		/// </summary>
		public static IlrGender Get(string name)
		{
			IlrGender gender;
			return name != null && Genders.TryGetValue(name.Trim(), out gender) ? gender : null;
		}

		public override string ToString()
		{
			return _name;
		}
	}
}
