/*
 * Handles an exception thrown by a request-docflow job and turns it into saving exceptions keyed
 * by transaction. It receives the docflow metadata, the fetched docflow (which may be null), the
 * account and a retry flag.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;

using LandaNexDocflow = TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.LandaNexDocflow;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.Docflow.Tools
{
    public interface IRequestLandaNexDocflowJobExceptionProcessor
    {
        [NotNull]
        IDictionary<LandaNexTransaction, DocflowSavingException> Process([NotNull] IAccount account, [NotNull] LandaNexDocflow docflowMetaData, [CanBeNull] LandaNexDocflow docflow, [NotNull] Exception exception, bool isJobRetry);
    }
}
