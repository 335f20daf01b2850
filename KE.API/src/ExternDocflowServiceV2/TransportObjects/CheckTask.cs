using System;
using System.Collections.Generic;

using Newtonsoft.Json;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// A check of documents on the server: its state ("urn:check:executing", "urn:check:completed",
    /// "urn:check:failed") and, once completed, the result.
    /// </summary>
    public class CheckTask
    {
        public const string ExecutingState = "urn:check:executing";
        public const string CompletedState = "urn:check:completed";
        public const string FailedState = "urn:check:failed";

        public Guid Id { get; set; }

        public string State { get; set; }

        public string DocflowType { get; set; }

        public string ErrorMessage { get; set; }

        /// <summary>
        /// The address to ask the task's state again.
        /// </summary>
        public string TaskLinkHref { get; set; }

        public DocflowCheckResult Result { get; set; }

        /// <summary>
        /// The headers of the response the task came with (trace id and the like).
        /// </summary>
        [JsonIgnore]
        public IDictionary<string, string> ResponseHeaders { get; set; }

        [JsonIgnore]
        public bool IsExecuting => State == ExecutingState;

        [JsonIgnore]
        public bool IsFailed => State == FailedState;

        [JsonIgnore]
        public bool HasFinalState => State == CompletedState || State == FailedState;

        /// <summary>
        /// Throws unless the task is completed with a result (and, if asked, documents in it).
        /// </summary>
        public void ValidateState(bool validateDocuments = false)
        {
            if(IsFailed)
                throw new InvalidOperationException($"Проверка {Id} завершилась с ошибкой: {ErrorMessage}");
            if(State != CompletedState)
                throw new InvalidOperationException($"Проверка {Id} не завершена: {State}");
            if(Result == null)
                throw new InvalidOperationException($"Проверка {Id} не содержит результата");
            if(validateDocuments && Result.Documents == null)
                throw new InvalidOperationException($"Результат проверки {Id} не содержит документов");
        }
    }
}
