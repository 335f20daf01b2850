/*
 * Holds shared serialization descriptions for the recipient, account and organization exception
 * parameters, each under a fixed lowercase name. Recipients already holds a list and passes it
 * through unchanged. The account and organization strings go through the single-value constructor
 * and become one-element lists.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public static class ExceptionParamSerializationInfos
    {
        public static readonly ExceptionParamSerializationInfo<IList<string>> Recipients = new ExceptionParamSerializationInfo<IList<string>>(
            AdditionExceptionParams.RecipientSerials,
            "recipient",
            recipients => recipients
            );

        public static readonly ExceptionParamSerializationInfo<string> Account = new ExceptionParamSerializationInfo<string>(AdditionExceptionParams.Account, "account", account => account);

        public static readonly ExceptionParamSerializationInfo<string> Organization = new ExceptionParamSerializationInfo<string>(AdditionExceptionParams.OrganizationKey, "organization", org => org);
    }
}
