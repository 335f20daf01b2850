using System;

namespace Reporting.Api.Models.ClientModels
{
    public class ChannelConfiguration
    {
        /// <summary>
        /// Интерфейс объекта регулирующего ограничения на отправку
        /// </summary>
        public IThrottler Throttler { get; set; }

        /// <summary>
        /// Объект стратегии при ошибке
        /// </summary>
        public IChannelErrorTimeouter ChannelErrorTimeouter { get; set; }

        /// <summary>
        /// Время между отправками
        /// </summary>
        public TimeSpan SendDelay { get; set; }

        /// <summary>
        /// Upper limit of reports sent in one batch request.
        /// </summary>
        public int MaxBatchSize { get; set; } = 100;

        /// <summary>
        /// Kept for compatibility; setting it has no effect here.
        /// </summary>
        [Obsolete("Not used anymore.")]
        public int QueueSize { get; set; } = 1000;
    }
}
