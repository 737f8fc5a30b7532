/*
 * A property-grid category attribute whose display text comes from a resource key of the given
 * resource type, looked up when the category is first read.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Text;

namespace EltaNix
{
    /// <summary>
    /// Omogoča prevodno verzijo višin atributov
    /// </summary>
    public class LocalizedCategoryAttribute : CategoryAttribute
    {
        private readonly ResourceManager _resourceManager;
        private readonly string _resourceKey;

        public LocalizedCategoryAttribute(string resourceKey, Type resourceType)
        {
            _resourceManager = new ResourceManager(resourceType);
            _resourceKey = resourceKey;
        }

        /// <summary>
        /// The value passed in is ignored. A missing or blank resource gives a visible marker
        /// instead, e.g. key General gives "[[General]]".
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            string result = _resourceManager.GetString(_resourceKey);
            if (!String.IsNullOrWhiteSpace(result))
            {
                return result;
            }
            return string.Format("[[{0}]]", _resourceKey);
        }
    }
}
