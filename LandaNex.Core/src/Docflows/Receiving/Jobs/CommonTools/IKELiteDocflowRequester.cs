/*
 * Requests a docflow for an account, keyed either by package info or by a docflow model already
 * held. Both overloads return a non-null LandaNexDocflow.
 */
using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools
{
    public interface IKELiteDocflowRequester
    {
        [NotNull]
        LandaNexDocflow Request([NotNull] IAccount account, [NotNull] PackageInfo packageInfo);

        [NotNull]
        LandaNexDocflow Request([NotNull] IAccount account, [NotNull] LandaNexDocflow docflow);
    }
}
