/*
 * Serves as the base for the extern-to-format-4 tables. Each subclass passes in a static
 * dictionary whose keys are the TExtern side and whose values are the TFormat4 side. The four
 * methods rename ValuesConverter's T1/T2 lookups in those terms. Get* forwards to GetT* and Find*
 * forwards to FindT*, so ValuesConverter decides what each one does when a value is missing.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries
{
    public abstract class ExternParamsConverter<TExtern, TFormat4> : ValuesConverter<TExtern, TFormat4>,
                                                                     IExternParamsConverter<TExtern, TFormat4>
    {
        protected ExternParamsConverter(IDictionary<TExtern, TFormat4> externToFormat4Params) : base(externToFormat4Params)
        {
        }

        public TExtern GetExtern(TFormat4 format4Param)
        {
            return GetT1(format4Param);
        }

        public TExtern FindExtern(TFormat4 format4Param)
        {
            return FindT1(format4Param);
        }

        public TFormat4 GetFormat4(TExtern externParam)
        {
            return GetT2(externParam);
        }

        public TFormat4 FindFormat4(TExtern externParam)
        {
            return FindT2(externParam);
        }
    }
}
