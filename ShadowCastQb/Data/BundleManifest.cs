/*
 * Loads the build-time bundle data file from beside the running assembly and keeps the bundle's
 * display name and id. It exposes the packages that are not prerequisites as BundlePackage
 * objects. Deserialization happens once, in the constructor, and everything else reads the cached
 * result.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;

namespace Melvivex.ShadowCastQb.Data
{
    /// <summary>
    /// Parses the bundle data emitted at build time (BootstrapperApplicationData.xml)
    /// </summary>
    public class BundleManifest
    {
        readonly BootstrapperApplicationData _bundleData;
        readonly string _bundleId;
        readonly string _bundleName;

        /// <summary>
        /// Loads the Bootstrapper Application Data emitted by the installer build.
        /// </summary>
        public BundleManifest()
        {           
            _bundleData = this.Load();    
            // Requires a WixBundleProperties element; without one, Bundle is null and this line
            // throws.
            _bundleName = _bundleData.Bundle.DisplayName;
            _bundleId = _bundleData.Bundle.Id;
        }

        public string BundleName
        {
            get
            {
                return _bundleName;
            }
        }

        public string BundleId
        {
            get
            {
                return _bundleId;
            }
        }

        public IEnumerable<BundlePackage> Packages
        {
            get
            {
                // Deferred query, rebuilt on every enumeration, that creates new BundlePackage
                // objects each time. Any package whose id matches a prerequisite's PackageId is
                // dropped: with packages A, B and C and prerequisite data for B, only A and C are
                // returned.
                return from pkg in _bundleData.Packages
                       where
                           !_bundleData.Prerequisites.Any( preReq => preReq.PackageId == pkg.Package )
                       select new BundlePackage( pkg.Package, pkg.DisplayName )
                                  {
                                      IsVital = pkg.IsVital, 
                                      IsPermanent = pkg.IsPermanent,
                                      Description = pkg.Description, 
                                      InstallSize = pkg.InstalledSize
                                  };
            }
        }

        private BootstrapperApplicationData Load()
        {
            string manifestFile = Path.Combine( Path.GetDirectoryName( GetType().Assembly.Location ), "BootstrapperApplicationData.xml" );
            var serializer = new XmlSerializer( typeof ( BootstrapperApplicationData ) );

            // FileMode.Open throws if the file is missing from beside the assembly.
            using ( var stream = new FileStream( manifestFile, FileMode.Open ) )
            {
                XmlReader xmlReader = XmlReader.Create( stream );
                return (BootstrapperApplicationData)serializer.Deserialize( xmlReader );
            }
        }
    }
}
