/*
 * Reads the NeedWarrantFlag entry from check result metadata and maps it to
 * CheckWarrantOption.Need or NoNeed. A null dictionary or a missing key throws ArgumentException
 * with the shared message, and a value that does not parse also throws, with that value added to
 * the message.
 */
using System;
using System.Collections.Generic;

using KE.API.ExternDocflowServiceV2.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters.Extractors
{
    public class NeedWarrantFlagExtractor : INeedWarrantFlagExtractor
    {
        public CheckWarrantOption ExtractFrom(IDictionary<string, string> metaInfo)
        {
            if (metaInfo == null)
                throw new ArgumentException(exceptionMessage);
            return Extract(metaInfo) ? CheckWarrantOption.Need : CheckWarrantOption.NoNeed;
        }

        private bool Extract(IDictionary<string, string> metaInfo)
        {
            if (!metaInfo.ContainsKey("NeedWarrantFlag"))
                throw new ArgumentException(exceptionMessage);
            // bool.TryParse accepts only true or false, ignoring case and surrounding whitespace,
            // so values like 1 or yes are rejected.
            if (!bool.TryParse(metaInfo["NeedWarrantFlag"], out var needWarrantFlag))
                throw new ArgumentException("Произошла ошибка при определении необходимости доверенности. Обратитесь в тех. поддержку. Значение: '" + metaInfo["NeedWarrantFlag"] + "'");
            return needWarrantFlag;
        }

        private const string exceptionMessage = "Произошла ошибка при определении необходимости доверенности. Обратитесь в тех. поддержку.";
    }
}
