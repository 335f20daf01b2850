/*
 * Checks the parts of one address against the reference directories held in TableCache. Each
 * failed check appends an AddressError to a list the caller supplies, with the severity the caller
 * passes in. The constructor only stores the six parts, and the region code is the key for every
 * directory lookup. CheckRegion also replaces the region text used in messages: it swaps the raw
 * code for the directory name. Calling it before the other checks therefore gives readable
 * messages; otherwise they show the code.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.DOM
{
    internal class AddressChecker
    {
        #region Данные для проверки

        private readonly string state;
        private readonly string region;
        private readonly string district;
        private readonly string town;
        private readonly string punkt;
        private readonly string street;

        #endregion

        /// <summary>
        /// Starts equal to the region code and is overwritten with the directory name only when
        /// CheckRegion finds the code. It is used only to build error messages.
        /// </summary>
        private string regionName;

        public AddressChecker(string state, string region, string district, string town, string punkt, string street)
        {
            this.state = state;
            this.region = regionName = region;
            this.district = district;
            this.town = town;
            this.punkt = punkt;
            this.street = street;
        }

        #region Методы для записи значений в список ошибок коллекции

        /// <summary>
        /// A null or empty state is not checked and adds no error. Otherwise the "kod" column of
        /// table "state" is loaded on first use and searched.
        /// </summary>
        public void CheckState(List<AddressError> errors, ErrorLevel level)
        {
            if (string.IsNullOrEmpty(state))
                return;
            if (!TableCache.CheckValuePresence("state", "kod", state))
                errors.Add(new AddressError("Значение кода государства не было найдено в справочнике", level, state));
        }

        /// <summary>
        /// Unlike the other checks, this one looks up an empty region too. An empty region is
        /// reported as not found unless the REGIONS directory holds an empty code.
        /// </summary>
        public void CheckRegion(List<AddressError> errors, ErrorLevel level)
        {
            string regionName = TableCache.GetRegionNameByCode(region);
            if (regionName == null)
                errors.Add(new AddressError("Значение кода региона не было найдено в справочнике", level, region));
            else
                this.regionName = regionName;
        }

        /// <summary>
        /// Districts are looked up under the region code in the RAION directory, so a district name
        /// valid in another region still fails.
        /// </summary>
        public void CheckDistrict(List<AddressError> errors, ErrorLevel level)
        {
            if (string.IsNullOrEmpty(district))
                return;
            if (!TableCache.CheckAddressPresence("RAION", region, district))
                errors.Add(new AddressError("Название района не было найдено в справочнике для региона " + regionName, level, district));
        }

        public void CheckTown(List<AddressError> errors, ErrorLevel level)
        {
            if (string.IsNullOrEmpty(town))
                return;
            if (!TableCache.CheckAddressPresence("TOWNS", region, town))
                errors.Add(new AddressError("Название города не было найдено в справочнике для региона " + regionName, level, town));
        }

        /// <summary>
        /// The lookup scope is chosen by priority: town, then district, then the region alone. With
        /// town "A" and district "B", only settlements listed under town A are searched and the
        /// district is ignored.
        /// </summary>
        public void CheckPunkt(List<AddressError> errors, ErrorLevel level)
        {
            if (string.IsNullOrEmpty(punkt))
                return;
            var additionalInfo = string.Empty;
            bool asUsualWorksWell;
            if (!string.IsNullOrEmpty(town))
            {
                asUsualWorksWell = TableCache.CheckNaspunktPresence(region, town, punkt);
                additionalInfo = ", " + town;
            }
            else if (!string.IsNullOrEmpty(district))
            {
                // With no town, only settlement rows stored with an empty town and exactly this
                // district match.
                asUsualWorksWell = TableCache.CheckNaspunktPresence(region, "", punkt, district);
                additionalInfo = ", " + district;
            }
            else
            {
                // With neither town nor district, a match needs a row with both town and district
                // empty.
                asUsualWorksWell = TableCache.CheckNaspunktPresence(region, "", punkt, "");
            }
            if (!asUsualWorksWell)
                errors.Add(new AddressError("Название населенного пункта не было найдено в справочнике для региона " + regionName + additionalInfo, level, punkt));
        }

        /// <summary>
        /// Involves no directory lookup; it only requires at least one of town or settlement to be
        /// filled.
        /// </summary>
        public void CheckTownPunktNotEmptyTogether(List<AddressError> errors, ErrorLevel level)
        {
            if (string.IsNullOrEmpty(town)
                && string.IsNullOrEmpty(punkt))
                errors.Add(new AddressError("Должно быть заполнено наименование города или наименование населенного пункта", level));
        }

        /// <summary>
        /// Works in two modes. A given street must exist for the place. A missing street is an
        /// error only where the directory lists streets for that place. In both modes the
        /// settlement takes priority over the town.
        /// </summary>
        public void CheckStreet(List<AddressError> errors, ErrorLevel level)
        {
            var additionalInfo = string.Empty;
            bool isGood;
            if (!string.IsNullOrEmpty(street))
            {
                if (!string.IsNullOrEmpty(punkt))
                {
                    isGood = TableCache.CheckStreetPresence(region, punkt, street);
                    additionalInfo = ", " + punkt;
                }
                else if (!string.IsNullOrEmpty(town))
                {
                    // Streets for a town are stored under an empty settlement key, hence the ""
                    // passed as punkt.
                    isGood = TableCache.CheckStreetPresenceInTown(region, "", town, street);
                    additionalInfo = ", " + town;
                }
                else
                {
                    isGood = TableCache.CheckStreetPresenceInTown(region, "", "", street);
                }
                if (!isGood)
                    errors.Add(new AddressError("Название улицы не было найдено в справочнике для региона " + regionName + additionalInfo, level, street));
            }
            else
            {
                // Here isGood means the directory knows streets for this place, so finding them
                // turns a blank street into an error. If no streets are known, a blank street is
                // accepted.
                if (!string.IsNullOrEmpty(punkt))
                {
                    isGood = TableCache.CheckStreetPresence(region, punkt);
                    additionalInfo = ", " + punkt;
                }
                else if (!string.IsNullOrEmpty(town))
                {
                    isGood = TableCache.CheckStreetPresenceInTown(region, "", town);
                    additionalInfo = ", " + town;
                }
                else
                {
                    // Checks whether any street is listed for the region with both settlement and
                    // town empty.
                    isGood = TableCache.CheckStreetPresenceInTown(region, "", "");
                }
                if (isGood)
                    errors.Add(new AddressError("Отсутствует название улицы для региона " + regionName + additionalInfo, level));
            }
        }
    }

    #endregion
}
