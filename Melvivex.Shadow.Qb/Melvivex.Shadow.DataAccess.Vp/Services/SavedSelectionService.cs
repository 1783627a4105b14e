/*
 * Persists the user's saved item distributions in generic storage under "SavedItemDistributions",
 * where each entry is identified by its trading partner id plus item number. Saving merges the
 * incoming entries into the stored list and rewrites the whole list.
 */
using System.Collections.Generic;
using System.Linq;
using Melvivex.Shadow.Domain.Sync;
using Melvivex.Shadow.Domain.Sync.Services;
using RalveVio.Core.CodeContracts;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class SavedSelectionService : ISavedSelectionService
    {
        private readonly IGenericStorageService _genericStorageService;

        public SavedSelectionService(IGenericStorageService genericStorageService)
        {
            genericStorageService.RequireNotNull("genericStorageService");

            _genericStorageService = genericStorageService;
        }

        public SavedDistribution[] GetSavedDistributions()
        {
            var distributions = _genericStorageService.Get<SavedDistribution[]>("SavedItemDistributions");
            return distributions ?? new SavedDistribution[] { };
        }

        public void SaveSelectedDistributions(SavedDistribution[] distributions)
        {
            distributions.RequireNotNull("distributions");

            // Starts from the stored list, or from an empty list when nothing is stored.
            var currentDistributions = GetSavedDistributions().ToList();
            
            foreach (var distribution in distributions)
            {
                var existingDistribution = currentDistributions.FirstOrDefault(
                    x => x.TradingPartnerId == distribution.TradingPartnerId
                      && x.ItemNumber == distribution.ItemNumber);

                // A saved entry replaces the stored one with the same partner and item, and an
                // unsaved entry removes it. A new saved entry is appended, and a new unsaved one
                // is ignored. For example, stored {P1,A} with input {P1,A,unsaved} and
                // {P1,B,saved} leaves only {P1,B}.
                if (existingDistribution != null)
                {
                    if (distribution.IsSaved)
                    {
                        // Remove then Add moves the replacement to the end of the list instead of
                        // keeping its old position.
                        currentDistributions.Remove(existingDistribution);
                        currentDistributions.Add(distribution);
                    }
                    else
                    {
                        currentDistributions.Remove(existingDistribution);
                    }
                } 
                else if (distribution.IsSaved)
                {
                    currentDistributions.Add(distribution);
                }
            }

            _genericStorageService.Save("SavedItemDistributions", currentDistributions);
        }
    }
}
