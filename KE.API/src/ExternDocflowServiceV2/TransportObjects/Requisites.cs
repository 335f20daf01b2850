using System.Collections.Generic;

namespace KE.API.ExternDocflowServiceV2.TransportObjects
{
    /// <summary>
    /// Named values sent with a docflow (keys in DocflowRequisites), by type.
    /// </summary>
    public class Requisites
    {
        public List<Requisite<int>> Ints { get; set; } = new List<Requisite<int>>();

        public List<Requisite<string>> Strings { get; set; } = new List<Requisite<string>>();
    }
}
