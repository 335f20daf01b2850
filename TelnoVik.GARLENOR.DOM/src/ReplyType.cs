/*
 * Numbered from 0, so the shared names do not line up numerically with RequestType.
 */
namespace TelnoVik.GARLENOR.DOM
{
	public enum ReplyType
	{
		СправкаОСостоянииРасчетов,
		Выписка,
		Перечень,
		АктСверки,
		СправкаОбИсполненииОбязанностей,
		Протокол,
		СообщениеОбОтказе,
		Undefined,
	}
}
