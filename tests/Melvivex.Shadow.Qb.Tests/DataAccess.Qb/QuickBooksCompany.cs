using System;
using AutoMapper;
using Melvivex.Shadow.DataAccess.Qb;
using Melvivex.Shadow.DataAccess.Qb.Core;
using Melvivex.Shadow.DataAccess.Qb.Repositories;
using Melvivex.Shadow.Domain.Qb.XmlSchema;
using RalveVio.Core.Log;

namespace Melvivex.Shadow.Qb.Tests.DataAccess.Qb
{
    /// <summary>
    /// An open session on a fresh company file of the QuickBooks stand-in.
    /// </summary>
    internal sealed class QuickBooksCompany : IDisposable
    {
        static QuickBooksCompany()
        {
            Mapper.Initialize(config => config.AddProfile<AutoMapperConfiguration>());
        }

        public QuickBooksCompany()
        {
            Session = new QbSession("Melvivex Sync", $@"C:\Company Files\{Guid.NewGuid():N}.qbw", new LogManager());
            Session.Connect();
        }

        public QbSession Session { get; }

        public AccountRet AddAccount(string name, AccountType type)
        {
            return new AccountRepository(Session).Add(new AccountAdd { Name = name, AccountType = type });
        }

        public VendorRet AddVendor(string name)
        {
            return new VendorRepository(Session).Add(new VendorAdd { Name = name, VendorAddress = new Address() });
        }

        public void Dispose()
        {
            Session.Dispose();
        }
    }
}
