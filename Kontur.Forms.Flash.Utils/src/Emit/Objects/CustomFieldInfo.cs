/*
 * Describes one field of a generated object: its name, its type, and through SourceType which
 * local supplies its value.
 */
using System;

namespace Kontur.Forms.Flash.Utils.Emit.Objects
{
    public class CustomFieldInfo
    {
        public CustomFieldInfo(string name, Type type, SourceType sourceType)
        {
            Name = name;
            Type = type;
            SourceType = sourceType;
        }

        public string Name { get; }
        public Type Type { get; }
        public SourceType SourceType { get; }
    }
}
