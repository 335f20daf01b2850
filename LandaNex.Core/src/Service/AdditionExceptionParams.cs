/*
 * Holds the shared named slots used with AdditionExceptionParam, one static instance for each
 * piece of context, such as server, account or organization details. Code that adds a value and
 * code that reads it then use the same key and type.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service
{
    public static class AdditionExceptionParams
    {
        /// <summary>
        /// Keys are plain strings in Exception.Data, so two instances built with the same name
        /// would share one slot, and their casts in Find would have to agree on the type.
        /// </summary>
        public static readonly AdditionExceptionParam<string> ServerName = new AdditionExceptionParam<string>("ServerName");
        public static readonly AdditionExceptionParam<string> ServerXHeaders = new AdditionExceptionParam<string>("ServerXHeaders");
        /// <summary>
        /// The Data key is "Recipients", not the field name, so readers must use this instance or
        /// that exact key.
        /// </summary>
        public static readonly AdditionExceptionParam<IList<string>> RecipientSerials = new AdditionExceptionParam<IList<string>>("Recipients");
        public static readonly AdditionExceptionParam<string> Account = new AdditionExceptionParam<string>("Account");
        public static readonly AdditionExceptionParam<string> OrganizationKey = new AdditionExceptionParam<string>("OrganizationKey");
        public static readonly AdditionExceptionParam<string> OrganizationId = new AdditionExceptionParam<string>("OrganizationId");
        public static readonly AdditionExceptionParam<string> OrganizationRegNumber = new AdditionExceptionParam<string>("OrganizationRegNumber");
        public static readonly AdditionExceptionParam<string> OrganizationInnKpp = new AdditionExceptionParam<string>("OrganizationInnKpp");
        public static readonly AdditionExceptionParam<string> AdditionTopMessage = new AdditionExceptionParam<string>("AdditionTopMessage");
    }
}
