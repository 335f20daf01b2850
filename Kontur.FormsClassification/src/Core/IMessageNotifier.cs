/*
 * Exposes an event that carries resource-uniting error messages as strings.
 */
using System;

namespace Kontur.FormsClassification.Core
{
    public interface IMessageNotifier
    {
        event Action<string> OnResourceUnitingError;
    }
}
