/*
 * Fills named placeholders in a text. Fill starts from a non-empty template, and each With call
 * replaces every "{key}" on the same instance and returns it for chaining. Example:
 * Fill("{a}-{a}").With("a", "x").Result is "x-x"; a null value removes the placeholder, and
 * unmatched placeholders stay.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Tools;

public class Template
{
	private Template([NotNull] string template)
	{
		if(string.IsNullOrEmpty(template))
			throw new ArgumentException("Value cannot be null or empty.", nameof(template));
		Result = template;
	}

	public static Template Fill(string template)
	{
		return new Template(template);
	}

	public Template With([NotNull] string key, string value)
	{
		if(string.IsNullOrEmpty(key))
			throw new ArgumentException("Value cannot be null or empty.", nameof(key));
		Result = Result.Replace("{" + key + "}", value ?? "");
		return this;
	}

	public string Result { get; private set; }
}
