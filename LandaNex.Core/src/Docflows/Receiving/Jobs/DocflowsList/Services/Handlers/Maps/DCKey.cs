/*
 * Key for the map and set, holding one docflow identifier.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps
{
    public class DCKey
    {
        public Guid DCId { get; set; }
    }
}
