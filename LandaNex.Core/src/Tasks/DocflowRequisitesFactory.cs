/*
 * Turns a list of DC requisites into a docflow Requisites object, sorting each requisite by its
 * declared type into the integer or the string collection.
 */
using System;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.DCRequisites;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks
{
	public class DocflowRequisitesFactory : IDocflowRequisitesFactory
	{
        public Requisites CreateFor(System.Collections.Generic.IEnumerable<DCRequisite> dcRequisites)
	    {
	        // A null list throws here; a null item, or one without RequisiteInfo, fails later in
	        // the loop with NullReferenceException.
	        if (dcRequisites == null)
	            throw new ArgumentNullException(nameof(dcRequisites));

		    var requisites = new Requisites();
		    foreach (var dcRequisite in dcRequisites)
		    {
                // Integer requisites whose value does not parse are dropped without notice, so
                // "12a" or null adds nothing.
                if (dcRequisite.RequisiteInfo.RequisiteType == RequisiteType.Int)
                {
                    int valueInt;
                    var resultOfIntTryParse = int.TryParse(dcRequisite.Value, out valueInt);
	                if (resultOfIntTryParse)
	                {
	                    requisites.Ints.Add(new Requisite<int>(dcRequisite.RequisiteInfo.Name,
	                                                           valueInt));
	                }
	            }

                // String values go in unchanged, even null; requisites of any other type are
                // skipped.
                if (dcRequisite.RequisiteInfo.RequisiteType == RequisiteType.String)
		            requisites.Strings.Add(new Requisite<string>(dcRequisite.RequisiteInfo.Name,
                                                                 dcRequisite.Value));
		    }

		    return requisites;
        }

    }
}
