/*
 * Holds the rel strings that name API resources and, in the nested class, the actions on them; all
 * are compile-time constants, so callers compile their values in.
 */
namespace Reporting.Api.Models
{
    /// <summary>
    /// Релы ресурсов (rel).
    /// </summary>
    public static class ApiRels
    {
        public const string Instances = "instances";

        public const string Errors = "errors";

        public const string Events = "events";

        public static class Actions
        {
            public const string Add = "add";
            public const string Create = "create";
            public const string Remove = "remove";
            public const string Update = "update";
            public const string Send = "send";
            public const string SendBatch = "send-batch";
        }
    }
}
