/*
 * Defines the serializable records that the profile store saves: SnProfile holds one serial number
 * with its site message, product version and product type, and SnProfileRepository holds the list
 * of them that LicenseManager searches and edits. Both derive from the WPF Application Framework
 * Model, so property setters go through SetProperty.
 */
namespace Zallevio.Common.Business.License
{
    using System;
    using System.Collections.Generic;
    using System.Waf.Foundation;

    /// <summary>
    /// SnProfile Storage에 저장될 구조체
    /// </summary>
    [Serializable()]
    public class SnProfile : Model
    {
        /// <summary>
        /// The constructor assigns these fields directly, so building a profile raises no change
        /// notifications.
        /// </summary>
        private string FKey;
        private string FSiteMessage;
        private double FProductVersion;
        private ProductType FProductType;

        public SnProfile(string key, string siteMessage, double productVersion, ProductType productType)
        {
            FKey = key;
            FSiteMessage = siteMessage;
            FProductVersion = productVersion;
            FProductType = productType;
        }

        public string Key
        {
            get { return FKey; }
            // SetProperty stores the value and raises PropertyChanged only when it differs from
            // the current one.
            set { SetProperty(ref FKey, value, "Key"); }
        }

        public string SiteMessage
        {
            get { return FSiteMessage; }
            set { SetProperty(ref FSiteMessage, value, "SiteMessage"); }
        }

        public double ProductVersion
        {
            get { return FProductVersion; }
            set { SetProperty(ref FProductVersion, value, "ProductVersion"); }
        }

        public ProductType ProductType
        {
            get { return FProductType; }
            set { SetProperty(ref FProductType, value, "ProductType"); }
        }
    }

    [Serializable()]
    public class SnProfileRepository : Model
    {
        /// <summary>
        /// Starts as an empty list, so a new repository gives LicenseManager an empty Keys
        /// collection to search or add to.
        /// </summary>
        private List<SnProfile> FKeys = new List<SnProfile>();

        public SnProfileRepository()
        {

        }

        public List<SnProfile> Keys
        {
            get { return FKeys; }
            // Assigning a new list replaces the collection, while adding or removing entries in
            // place raises no notification.
            set { SetProperty(ref FKeys, value, "Keys"); }
        }
    }
}
