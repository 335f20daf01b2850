namespace TelnoVik.GARLENOR.Channel.FilenameGeneration
{
    using System;

    // ReSharper disable RedundantNameQualifier
    public delegate Guid GuidCreator();
    // ReSharper restore RedundantNameQualifier
}
