/*
 * Numbered from 1, so default(RequestType) is 0, which has no named member.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public enum RequestType
	{
		СправкаОСостоянииРасчетов = 1,
		Выписка,
		Перечень,
		АктСверки,
		СправкаОбИсполненииОбязанностей,
		Undefined
	}
}
