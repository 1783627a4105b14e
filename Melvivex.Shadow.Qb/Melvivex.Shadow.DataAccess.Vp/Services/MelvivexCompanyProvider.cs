/*
 * Builds the list of companies tied to the signed-in user. It requests that user's account profile
 * from the API server through the session, parses the JSON body, and copies each associated
 * company's id and name into a MelvivexCompany.
 */
using System;
using System.Linq;
using Melvivex.Api;
using Newtonsoft.Json;
using Melvivex.Shadow.Domain.Vp.Services;
using Melvivex.Shadow.Domain.Vp.Properties;
using RalveVio.Core.VpAuth;

namespace Melvivex.Shadow.DataAccess.Vp.Services
{
    public class MelvivexCompanyProvider
    {
        readonly IVpSession _session;

        public MelvivexCompanyProvider(IVpSession session)
        {
            _session = session;
        }

        public MelvivexCompany[] GetCompanies()
        {
            // The relative path carries the session's user id. Because that path starts with a
            // slash, combining it with the configured ApiServer base replaces any path already on
            // the base.
            var uri = new Uri(CommonSettings.Default.ApiServer, new Uri(string.Format("/user-profiles/account/{0}", _session.UserId), UriKind.Relative));
            var result = _session.Get(uri);
            // Reads the response body synchronously by blocking on the read task, then
            // deserializes it as the account profile.
            var accountProfile = JsonConvert.DeserializeObject<UserAccountProfileResource>(result.Content.ReadAsStringAsync().Result);
            return accountProfile.AssociatedCompanies.Select(x => new MelvivexCompany
                                                                      {
                                                                          CompanyId = x.CompanyId, 
                                                                          CompanyName = x.CompanyName
                                                                      
                                                                      }).ToArray();
        }
    }    
}
