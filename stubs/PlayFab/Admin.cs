// Stand-in for PlayFab.PlayFabAdminAPI and PlayFab.AdminModels: the catalog upload the game's
// item tool makes, stored in PlayFabServerState's catalogs and answered on a later frame.
using System;
using System.Collections.Generic;
using PlayFab.AdminModels;

namespace PlayFab
{
    public static class PlayFabAdminAPI
    {
        /// <summary>Adds the items to a catalog version, replacing those with the same ItemId.</summary>
        public static void UpdateCatalogItems(UpdateCatalogItemsRequest request, Action<UpdateCatalogItemsResult> resultCallback, Action<PlayFabError> errorCallback)
        {
            PlayFabServerState.Call("/Admin/UpdateCatalogItems", false, _ =>
            {
                var catalog = PlayFabServerState.Catalog(request.CatalogVersion);
                foreach (var item in request.Catalog)
                {
                    catalog.RemoveAll(i => i.ItemId == item.ItemId);
                    catalog.Add(PlayFabServerState.Wire(item));
                }
                return new UpdateCatalogItemsResult();
            }, resultCallback, errorCallback);
        }
    }
}

namespace PlayFab.AdminModels
{
    public class UpdateCatalogItemsRequest
    {
        public List<CatalogItem> Catalog;
        public string CatalogVersion;
        public bool? SetAsDefaultCatalog;
    }

    public class UpdateCatalogItemsResult
    {
    }

    public class CatalogItem
    {
        public string ItemId;
        public string DisplayName;
        public string Description;
        public string ItemClass;
        public bool IsTradable;
        public bool IsStackable;
        public CatalogItemConsumableInfo Consumable;
        public Dictionary<string, uint> VirtualCurrencyPrices;
        public Dictionary<string, uint> RealCurrencyPrices;
        public string CustomData;
    }

    public class CatalogItemConsumableInfo
    {
        public uint? UsageCount;
    }
}
