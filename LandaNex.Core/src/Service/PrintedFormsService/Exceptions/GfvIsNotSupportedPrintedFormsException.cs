/*
 * Local, non-HTTP counterpart of FSPrinterGfvIsNotSupportedException, thrown by
 * PrintedFormXsltProvider. It derives from ApplicationException, not FSPrinterServiceException, so
 * PrintedFormsClient's catch does not handle it.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.PrintedFormsService.Exceptions
{
    public class GfvIsNotSupportedPrintedFormsException : ApplicationException, IPrintedFormsException
    {
        public GfvIsNotSupportedPrintedFormsException()
            : base(message)
        {
        }

        private static readonly string message = PrintedFormsExceptionMessages.GfvIsNotSupportedExceptionMessages.message;
    }
}
