/*
 * Thrown by SchemaStore.GetSchemaFactory when no registered factory accepts the token list.
 */
using System;

namespace TelnoVik.GARLENOR.DOM
{
	public class SchemaNotFoundException : Exception
	{
        public SchemaNotFoundException() : base("Не удалось найти подходящую схему") { }
	}
}
