/*
 * Supplies the client name and version for IClientIdentifyingInfo consumers, taking both from
 * ShadowApp whenever a property is read.
 */
using System;
using Melvivex.Shadow.Core;
using RalveVio.Core.CodeContracts;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.Service
{
    class ApplicationIdentifyingInfo : IClientIdentifyingInfo {
        #region IClientIdentifyingInfo implementation

        public string Name
        {
            // Returns the simple type name, without its namespace.
            get { return typeof(ShadowApp).Name; }
        }

        public string Version
        {
            get { return ShadowApp.Instance.ApplicationVersionString; }
        }

        #endregion
    }
}
