using System;

namespace ILOG.Rules.Shared.Naming
{
	/// <summary>
	/// Checks the names of rule artifacts and packages: not empty, at most 255 characters, none
	/// of the characters <c>" . : * / &lt; &gt; ? \ |</c>; a qualified name is checked part by
	/// part, and its parts may not start or end with a space.
	/// </summary>
	public static class IlrRuleArtifactName
	{
		public enum ValidationStatus
		{
			Valid,
			NameNull,
			NameEmpty,
			InvalidCharacters,
			SizeExceeded,
			SurroundingSpaces
		}

		public const int MaxLength = 255;

		private static readonly char[] InvalidCharacters = "\".:*/<>?\\|".ToCharArray();

		public static ValidationStatus GetNameStatus(string name)
		{
			if (name == null)
			{
				return ValidationStatus.NameNull;
			}
			if (name.Length == 0)
			{
				return ValidationStatus.NameEmpty;
			}
			if (name.IndexOfAny(InvalidCharacters) != -1)
			{
				return ValidationStatus.InvalidCharacters;
			}
			if (name.Length > MaxLength)
			{
				return ValidationStatus.SizeExceeded;
			}
			return ValidationStatus.Valid;
		}

		public static ValidationStatus GetQualifiedNameStatus(string qualifiedName, char separator)
		{
			if (qualifiedName == null)
			{
				return ValidationStatus.NameNull;
			}
			foreach (string part in qualifiedName.Split(separator))
			{
				ValidationStatus status = GetNameStatus(part);
				if (status != ValidationStatus.Valid)
				{
					return status;
				}
				if (part.Trim().Length != part.Length)
				{
					return ValidationStatus.SurroundingSpaces;
				}
			}
			return ValidationStatus.Valid;
		}

		public static bool ValidateName(string name)
		{
			return GetNameStatus(name) == ValidationStatus.Valid;
		}

		public static bool ValidateQualifiedName(string qualifiedName, char separator)
		{
			return GetQualifiedNameStatus(qualifiedName, separator) == ValidationStatus.Valid;
		}
	}
}
