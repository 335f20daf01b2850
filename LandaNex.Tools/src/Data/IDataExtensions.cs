/*
 * Extension helpers that read IData fully, either into a byte array or into a DataBuilder-backed
 * IDataWithSize; each opens one stream from the data and disposes it afterwards.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
namespace TelnoVik.GARLENOR.LandaNex.Tools.Data
{
    public static class IDataExtensions
    {
        [NotNull]
        public static byte[] ReadAllBytes([NotNull] this IData data)
        {
            if(data == null) throw new ArgumentNullException("data");
            using(var stream = data.GetStream())
                return stream.TailToArray();
        }

        [NotNull]
        public static IDataWithSize ToDataWithSize([NotNull] this IData data)
        {
            if(data == null) throw new ArgumentNullException("data");
            var builder = new DataBuilder();
            // The using blocks close the output stream before GetData is called.
            using(var inputStream = data.GetStream())
            using(var outputStream = builder.GetWritableStream())
                inputStream.CopyTailTo(outputStream);
            return builder.GetData();
        }
    }
}
