namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile
{
    /// <summary>
    /// How rules are compiled: with checkFor35Compatibility the compiled code may call only what
    /// .NET Framework 3.5 has.
    /// </summary>
    public class CompilerSettings
    {
        public CompilerSettings(bool checkFor35Compatibility)
        {
            CheckFor35Compatibility = checkFor35Compatibility;
        }

        public bool CheckFor35Compatibility { get; }
    }
}
