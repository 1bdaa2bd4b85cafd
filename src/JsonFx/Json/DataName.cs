using System.Security.Permissions;

namespace JsonFx.Json
{
	/// <summary>
	/// Provides several common naming conventions for mapping property names.
	/// </summary>
	public enum DataName
	{
		/// <summary>
		/// All uppercase names, example: FIRSTNAME
		/// </summary>
		Upper,

		/// <summary>
		/// All lowercase names, example: firstname
		/// </summary>
		Lower,

		/// <summary>
		/// camelCase names, also known as camelBack, example: firstName
		/// </summary>
		Camel,

		/// <summary>
		/// PascalCase names, also known as UpperCamelCase, example: FirstName
		/// </summary>
		Pascal,

		/// <summary>
		/// Hyphen-separated names, also known as Spinal-Case or lisp-notation, example: first-name
		/// </summary>
		Hyphen,

		/// <summary>
		/// Underscore_separated names, also known as python_case, example: first_name
		/// </summary>
		Under,
	}
}
