/*
 * Callback signature that receives a Windows Forms form together with an exception to handle.
 */
using System;
using System.Windows.Forms;

namespace TelnoVik.GARLENOR.LandaNex.Updater
{
    public delegate void ExceptionHandler(Form form, Exception exception);
}
