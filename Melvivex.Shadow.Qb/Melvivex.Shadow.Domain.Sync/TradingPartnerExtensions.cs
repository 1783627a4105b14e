using System;
using log4net;

namespace Melvivex.Shadow.Domain.Sync
{
    public static class TradingPartnerExtensions
    {
        /// <summary>
        /// Adds the partners one by one. A partner whose add throws is logged and marked
        /// LinkingFailed, and the others are still added.
        /// </summary>
        public static void AddEntities(this TradingPartner[] source, Action<TradingPartner> addEntity, ILog log)
        {
            foreach (var entity in source)
            {
                try
                {
                    addEntity(entity);
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    entity.LinkStatus = LinkStatus.LinkingFailed;
                }
            }
        }
    }
}
