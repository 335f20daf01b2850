/*
 * Wraps a failure raised while saving a received docflow into a DocflowSavingException. The three
 * overloads differ in how the failing item is identified.
 */
using System;
using System.Net;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Exceptions.Converting
{
    public interface IDocflowSavingExceptionConverter
    {
        /// <summary>
        /// For failures of a whole docflow. The status code is nullable, so callers that have none
        /// pass null.
        /// </summary>
        [NotNull]
        DocflowSavingException ToDocflowSavingException([NotNull] Exception exception, HttpStatusCode? httpStatusCode, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);

        /// <summary>
        /// For a failure tied to one transaction of the docflow.
        /// </summary>
        [NotNull]
        DocflowSavingException ToDocflowSavingException([NotNull] Exception exception, [NotNull] LandaNexTransaction transaction, [NotNull] LandaNexDocflow docflow, [NotNull] IAccount account);

        /// <summary>
        /// For failures identified by package info instead of a docflow model.
        /// </summary>
        [NotNull]
        DocflowSavingException ToDocflowSavingException([NotNull] Exception exception, [NotNull] PackageInfo packageInfo, [NotNull] IAccount account);
    }
}
