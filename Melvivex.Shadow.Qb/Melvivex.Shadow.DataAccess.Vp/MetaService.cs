/*
 * Sends company link, unlink, create and update requests to the bulk server through an IVpSession,
 * building each address from a Settings base address and a format template. Link and unlink calls
 * send a bare Put or Delete and ignore the response. AddVendor, AddCustomer and UpdateCustomer
 * send JSON bodies. On a non-success status they record the status code in Telemetry and throw a
 * VpApiErrorException carrying the deserialized ErrorResponse. The two Add methods post the same
 * Item wrapper to the companies address, differing only in which Relationships slot holds the
 * entity, and read the created entity back from the response body.
 */
namespace Melvivex.Shadow.DataAccess.Vp
{
    using System;
    using AutoMapper;
    using Api;
    using Core.Diagnostics;
    using Domain.Vp.DataModel;
    using Domain.Vp.Services;
    using Newtonsoft.Json;
    using DataModel;
    using log4net;
    using Properties;
    using RalveVio.Core.CodeContracts;
    using RalveVio.Core.VpAuth;

    public class MetaService : IMetaService
    {
        /// <summary>
        /// Session through which every request in this class is sent.
        /// </summary>
        private readonly IVpSession _vpSession;
        private readonly ILog _log;

        public MetaService(IVpSession vpSession, RalveVio.Core.Log.ILogManager logManager)
        {
            _vpSession = vpSession;

            // logManager must be non-null; vpSession is stored as given.
            logManager.RequireNotNull("logManager");
            // The logger is created for the runtime type, so a subclass logs under its own type.
            _log = logManager.GetLogger(GetType());
        }

        /// <summary>
        /// Puts a bank account link built from the payload's MelvivexId and ClientReferenceId; the
        /// response is not inspected.
        /// </summary>
        public void SetBankAccountLink(BankAccountLinkPayload payload)
        {
            payload.RequireNotNull("payload");

            // BankAccountLinksUri is filled with MelvivexId and ClientReferenceId as format
            // arguments 0 and 1, and the result is resolved against BulkServer by Uri's
            // base-plus-relative constructor.
            var requestUri = new Uri(Settings.Default.BulkServer,
                string.Format(Settings.Default.BankAccountLinksUri, payload.MelvivexId, payload.ClientReferenceId));

            _vpSession.Put(requestUri);
        }

        /// <summary>
        /// Links a vendor by sending a bodiless Put to LinkVendorsUri filled with the vendor id and
        /// client reference. The Put result is not checked, so a failing status is not reported
        /// from here.
        /// </summary>
        public void LinkVendor(Guid melvivexVendorId, string clientReferenceId)
        {
            _log.Info(string.Format("LinkVendor melvivexVendorId: {0}, clientReferenceId:{1}", melvivexVendorId, clientReferenceId));
         
            var requestUri = new Uri(Settings.Default.BulkServer,
                string.Format(Settings.Default.LinkVendorsUri, melvivexVendorId, clientReferenceId));

            _vpSession.Put(requestUri);
        }

        /// <summary>
        /// Removes a vendor link with a Delete on UnlinkVendorsUri filled with the vendor id; the
        /// response is discarded.
        /// </summary>
        public void UnlinkVendor(Guid melvivexVendorId)
        {
            _log.Info(string.Format("UnlinkVendor melvivexVendorId: {0}", melvivexVendorId));

            var requestUri = new Uri(Settings.Default.BulkServer,
                string.Format(Settings.Default.UnlinkVendorsUri, melvivexVendorId));

            _vpSession.Delete(requestUri);
        }

        /// <summary>
        /// Same pattern as LinkVendor, against LinkCustomersUri.
        /// </summary>
        public void LinkCustomer(Guid melvivexCustomerId, string clientReferenceId)
        {
            _log.Info(string.Format("LinkCustomer melvivexCustomerId: {0}, clientReferenceId:{1}", melvivexCustomerId, clientReferenceId));

            var requestUri = new Uri(Settings.Default.BulkServer,
                string.Format(Settings.Default.LinkCustomersUri, melvivexCustomerId, clientReferenceId));

            _vpSession.Put(requestUri);
        }

        /// <summary>
        /// Counterpart of UnlinkVendor for customers, using UnlinkCustomersUri.
        /// </summary>
        public void UnlinkCustomer(Guid melvivexCustomerId)
        {
            _log.Info(string.Format("UnlinkCustomer melvivexCustomerId: {0}", melvivexCustomerId));
            var requestUri = new Uri(Settings.Default.BulkServer,
                string.Format(Settings.Default.UnlinkCustomersUri, melvivexCustomerId));

            _vpSession.Delete(requestUri);
        }

        /// <summary>
        /// Creates a vendor by posting it inside an Item wrapper. Returns the Id found on the
        /// vendor echoed back in the response body.
        /// </summary>
        public Guid AddVendor(Domain.Vp.DataModel.Vendor vendor)
        {
            vendor.RequireNotNull("vendor");

            // Vendors and customers are posted to the same CompaniesUri; only the filled
            // Relationships slot differs.
            var requestUri = new Uri(Settings.Default.BulkServer, Settings.Default.CompaniesUri);
            var requestData = new Domain.Vp.DataModel.Item
                                  {
                                      Relationships = new Domain.Vp.DataModel.Relationships
                                      {
                                          Vendor = vendor
                                      }
                                  };

            var response = _vpSession.PostAsJson(requestUri.AbsoluteUri, requestData);
            // The returned message is checked before its status is read.
            response.EnsureNotNull("response");

            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());

                // The error body is read synchronously through .Result and parsed as
                // ErrorResponse, so the exception carries the server's error detail alongside the
                // status and reason phrase.
                var content = response.Content.ReadAsStringAsync().Result;
                var error = JsonConvert.DeserializeObject<ErrorResponse>(content);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, error);
            }

            response.EnsureNotNull("data");
            response.Content.EnsureNotNull("data.Content");

            var result = response.Content.ReadAsStringAsync().Result;
            result.EnsureNotNull("content");

            // The reply has the same Item shape as the request, so the new Id sits at
            // Relationships.Vendor.Id. Each level is checked in turn with EnsureNotNull before it
            // is dereferenced.
            var vendorReturned = JsonConvert.DeserializeObject<Domain.Vp.DataModel.Item>(result);
            vendorReturned.EnsureNotNull("vendorReturned");
            vendorReturned.Relationships.EnsureNotNull("vendorReturned.Relationships");
            vendorReturned.Relationships.Vendor.EnsureNotNull("vendorReturned.Relationships.Vendor");
            vendorReturned.Relationships.Vendor.Id.EnsureNotNull("vendorReturned.Relationships.Vendor.Id");

            // Id is read through .Value only after the check above has passed.
            return vendorReturned.Relationships.Vendor.Id.Value;
        }

        /// <summary>
        /// Updates an existing company. The customer's Id fills UpdateCompanyTemplate, and the body
        /// is the customer mapped to NetworkAddressBookModel by AutoMapper's static Mapper, so a
        /// mapping for that pair must be configured before this runs.
        /// </summary>
        public void UpdateCustomer(MelvivexCustomer customer)
        {
            customer.RequireNotNull("customer");
            var uri = new Uri(Settings.Default.BulkServer,
              string.Format(Settings.Default.UpdateCompanyTemplate, customer.Id));

            var requestData = Mapper.Map<NetworkAddressBookModel>(customer);

            // Unlike the Add methods, nothing is read from the response on success.
            var response = _vpSession.PutAsJson(uri.AbsoluteUri, requestData);

            if (!response.IsSuccessStatusCode)
            {
                // log some telemetry
                Telemetry.Error(response.StatusCode.ToString());

                // log & throw
                var content = response.Content.ReadAsStringAsync().Result;
                var error = JsonConvert.DeserializeObject<ErrorResponse>(content);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, error);
            }
        }

        /// <summary>
        /// Creates a customer and returns the customer deserialized from the server's reply, not
        /// the instance passed in.
        /// </summary>
        public MelvivexCustomer AddCustomer(MelvivexCustomer customer)
        {
            _log.Info(string.Format("Adding customer : {0}", customer));
            
            customer.RequireNotNull("customer");

            // Id is cleared so the request never carries an identifier; this changes the caller's
            // object.
            customer.Id = null;
            var requestUri = new Uri(Settings.Default.BulkServer, Settings.Default.CompaniesUri);
            var requestData = new Domain.Vp.DataModel.Item
                                  {
                                      Relationships = new Domain.Vp.DataModel.Relationships
                                      {
                                          Customer = customer
                                      }
                                  };

            var response = _vpSession.PostAsJson(requestUri.AbsoluteUri, requestData);
            response.EnsureNotNull("response");

            if (!response.IsSuccessStatusCode)
            {
                Telemetry.Error(response.StatusCode.ToString());

                var content = response.Content.ReadAsStringAsync().Result;
                var error = JsonConvert.DeserializeObject<ErrorResponse>(content);
                throw new VpApiErrorException(response.StatusCode, response.ReasonPhrase, error);
            }

            response.EnsureNotNull("data");
            response.Content.EnsureNotNull("data.Content");

            var result = response.Content.ReadAsStringAsync().Result;
            result.EnsureNotNull("content");

            var customerReturned = JsonConvert.DeserializeObject<Domain.Vp.DataModel.Item>(result);
            customerReturned.EnsureNotNull("customerReturned");
            customerReturned.Relationships.EnsureNotNull("customerReturned.Relationships");
            customerReturned.Relationships.Customer.EnsureNotNull("customerReturned.Relationships.Customer");
            // Only the Id is checked; the rest of the returned customer is passed back as
            // deserialized.
            customerReturned.Relationships.Customer.Id.EnsureNotNull("customerReturned.Relationships.Customer.Id");

            return customerReturned.Relationships.Customer;
        }
    }
}
