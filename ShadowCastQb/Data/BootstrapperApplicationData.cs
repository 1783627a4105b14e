/*
 * Maps the bootstrapper application data XML onto classes for XmlSerializer. The root collects
 * every recognised child element (bundle, prerequisite, package and payload records) into one
 * mixed array, and typed properties filter that array by record type. Yes/no attributes are
 * bridged to booleans through string-typed serialization properties that convert on read and
 * write.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace Melvivex.ShadowCastQb.Data
{
    /// <summary>
    /// Describes the bootstrapper application data to the engine.
    /// </summary>
    [XmlType( AnonymousType = true, Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData" )]
    [XmlRoot( Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData", IsNullable = false )]
    [DesignerCategory( "code" )]
    [Serializable]
    public class BootstrapperApplicationData
    {
        /// <summary>
        /// Each XmlElement pairs an element name with a type, so children of these four kinds
        /// deserialize into this one array in document order. On write, each item's type picks the
        /// element name.
        /// </summary>
        [XmlElement( "WixBundleProperties", typeof ( WixBundleData ) )]
        [XmlElement( "WixMbaPrereqInformation", typeof ( WixMbaPrereqInformationData ) )]
        [XmlElement( "WixPackageProperties", typeof ( WixPackageData ) )]
        [XmlElement( "WixPayloadProperties", typeof ( WixPayloadData ) )]
        public object[] Items { get; set; }

        /// <summary>
        /// Ignored by the serializer because it is computed; returns the first bundle record, or
        /// null when there is none.
        /// </summary>
        [XmlIgnore]
        public WixBundleData Bundle
        {
            get
            {
                return Items.OfType<WixBundleData>().FirstOrDefault();
            }
        }

        /// <summary>
        /// Deferred: the filter over Items runs again on each enumeration, so it reflects any later
        /// change to Items.
        /// </summary>
        [XmlIgnore]
        public IEnumerable<WixPackageData> Packages
        {
            get
            {
                return Items.OfType<WixPackageData>();
            }
        }

        [XmlIgnore]
        public IEnumerable<WixMbaPrereqInformationData> Prerequisites
        {
            get
            {
                return Items.OfType<WixMbaPrereqInformationData>();
            }
        }
    }

    [XmlType(AnonymousType=true, Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData")]
    [DesignerCategory( "code" )]
    [Serializable]
    public class WixBundleData
    {
        [XmlAttribute]
        public string DisplayName { get; set; }
        [XmlIgnore]
        public bool IsPerMachine { get; set; }
        /// <summary>
        /// Only the string form is serialized. The setter compares case-insensitively with yes, so
        /// YES becomes true and no or any other value becomes false; the getter always writes
        /// lowercase yes or no. An absent attribute leaves the flag false.
        /// </summary>
        [XmlAttribute("PerMachine")]
        public string XmlPerMachine
        {
            get
            {
                return this.IsPerMachine ? "yes" : "no";
            }
            set
            {
                this.IsPerMachine = value.Equals("yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        [XmlIgnore]
        public bool IsCompressed { get; set; }
        /// <summary>
        /// Same yes/no bridge as XmlPerMachine, for the Compressed attribute.
        /// </summary>
        [XmlAttribute("Compressed")]
        public string XmlCompressed
        {
            get
            {
                return this.IsCompressed ? "yes" : "no";
            }
            set
            {
                this.IsCompressed = value.Equals("yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        [XmlAttribute]
        public string LogPathVariable { get; set; }
        [XmlAttribute]
        public string Id { get; set; }
        [XmlAttribute]
        public string UpgradeCode { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData")]
    [DesignerCategory( "code" )]
    [Serializable]
    public class WixMbaPrereqInformationData
    {
        [XmlAttribute]
        public string PackageId { get; set; }
        [XmlAttribute]
        public string LicenseUrl { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData")]
    [DesignerCategory( "code" )]
    [Serializable]
    public class WixPackageData
    {
        [XmlAttribute]
        public string Package { get; set; }
        [XmlIgnore]
        public bool IsVital { get; set; }
        /// <summary>
        /// Hidden from editor completion so that code uses IsVital; the conversion matches the
        /// other yes/no attributes.
        /// </summary>
        [XmlAttribute("Vital")]
        [EditorBrowsable( EditorBrowsableState.Never )]
        public string XmlVital
        {
            get
            {
                return this.IsVital ? "yes" : "no";
            }
            set
            {
                this.IsVital = value.Equals("yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        [XmlIgnore]
        public bool IsPermanent { get; set; }
        /// <summary>
        /// Converts like XmlVital. BundleManifest copies the resulting IsPermanent and IsVital into
        /// each BundlePackage.
        /// </summary>
        [XmlAttribute("Permanent")]
        public string XmlPermanent 
        {
            get
            {
                return this.IsPermanent ? "yes" : "no";
            }
            set
            {
                this.IsPermanent = value.Equals("yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }


        [XmlAttribute]
        public string DisplayName { get; set; }
        [XmlAttribute]
        public string Description { get; set; }
        /// <summary>
        /// Size attributes are parsed as Int32. A value above 2,147,483,647, such as 3,221,225,472
        /// bytes, fails deserialization of the whole document.
        /// </summary>
        [XmlAttribute]
        public int DownloadSize { get; set; }
        [XmlAttribute]
        public int PackageSize { get; set; }
        [XmlAttribute]
        public int InstalledSize { get; set; }
        [XmlAttribute]
        public string PackageType { get; set; }
        [XmlAttribute]
        public string LogPathVariable { get; set; }
        [XmlAttribute]
        public string RollbackLogPathVariable { get; set; }

        /// <summary>
        /// Unlike the other yes/no attributes, these two stay raw strings with no boolean
        /// conversion.
        /// </summary>
        [XmlAttribute("DisplayInternalUI")]
        public string XmlDisplayInternalUI { get; set; }
        [XmlAttribute("Compressed")]
        public string XmlCompressed { get; set; }
    }

    [XmlType(AnonymousType=true, Namespace = "http://schemas.microsoft.com/wix/2010/BootstrapperApplicationData")]
    [DesignerCategory( "code" )]
    [Serializable]
    public class WixPayloadData
    {
        [XmlAttribute]
        public string Payload { get; set; }
        [XmlIgnore]
        public bool IsLayoutOnly { get; set; }
        /// <summary>
        /// Same yes/no conversion, for the LayoutOnly attribute.
        /// </summary>
        [XmlAttribute("LayoutOnly")]
        public string XmlLayoutOnly
        {
            get
            {
                return this.IsLayoutOnly ? "yes" : "no";
            }
            set
            {
                this.IsLayoutOnly = value.Equals("yes", System.StringComparison.OrdinalIgnoreCase);
            }
        }
        [XmlAttribute]
        public string Package { get; set; }
        [XmlAttribute]
        public string Name { get; set; }
        /// <summary>
        /// Parsed as Int32, with the same range limit as the package sizes.
        /// </summary>
        [XmlAttribute]
        public int Size { get; set; }
        [XmlAttribute]
        public string DownloadUrl { get; set; }
        [XmlAttribute]
        public string Container { get; set; }
    }
}
