/*
 * Carries the quick view settings to and from the admin settings page. Each editable value has a
 * display resource key and a paired _OverrideForStore flag. The model is converted to and from
 * QuickViewSettings through MappingExtensions.
 */
using Microsoft.AspNetCore.Mvc.Rendering;
using Nop.Web.Framework.Mvc.ModelBinding;
using System.Collections.Generic;

namespace ObneRia.Nop.Plugins.QuickView.Areas.Admin.Models
{
    /// <summary>
    /// Has no properties for the two picture sizes in QuickViewSettings, so this page cannot edit
    /// them.
    /// </summary>
    public class QuickViewSettingsModel
    {
        /// <summary>
        /// QuickViewSettings has no matching property; Plugin.IsTrialVersion is a separate constant
        /// that returns false.
        /// </summary>
        public bool IsTrialVersion { get; set; }

        /// <summary>
        /// The attribute names the localized resource used as this field's label on the admin page.
        /// </summary>
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.Enabled")]
        public bool Enabled { get; set; }
        /// <summary>
        /// By the nopCommerce store-scope convention, each _OverrideForStore flag records whether
        /// the value beside it is set for the chosen store rather than inherited from all stores;
        /// QuickViewSettings holds none of these flags.
        /// </summary>
        public bool Enabled_OverrideForStore { get; set; }

        //product item selector
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ProductItemSelector")]
        public string ProductItemSelector { get; set; }
        public bool ProductItemSelector_OverrideForStore { get; set; }

        //product item selector child element
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ProductItemSelectorChild")]
        public string ProductItemSelectorChild { get; set; }
        public bool ProductItemSelectorChild_OverrideForStore { get; set; }

        //make quick view popup draggable
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.MakeQuickViewPopupDraggable")]
        public bool MakeQuickViewPopupDraggable { get; set; }
        public bool MakeQuickViewPopupDraggable_OverrideForStore { get; set; }

        //enable quick view popup overlay
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.EnableQuickViewPopupOverlay")]
        public bool EnableQuickViewPopupOverlay { get; set; }
        public bool EnableQuickViewPopupOverlay_OverrideForStore { get; set; }

        //show short product description
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowShortProductDescription")]
        public bool ShowShortProductDescription { get; set; }
        public bool ShowShortProductDescription_OverrideForStore { get; set; }

        //show full product description
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowFullProductDescription")]
        public bool ShowFullProductDescription { get; set; }
        public bool ShowFullProductDescription_OverrideForStore { get; set; }

        //show product specification
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowProductSpecification")]
        public bool ShowProductSpecification { get; set; }
        public bool ShowProductSpecification_OverrideForStore { get; set; }

        //show products also purchased
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowProductsAlsoPurchased")]
        public bool ShowProductsAlsoPurchased { get; set; }
        public bool ShowProductsAlsoPurchased_OverrideForStore { get; set; }

        //show related products
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowRelatedProducts")]
        public bool ShowRelatedProducts { get; set; }
        public bool ShowRelatedProducts_OverrideForStore { get; set; }

        //show Compare products button
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowCompareProductsButton")]
        public bool ShowCompareProductsButton { get; set; }
        public bool ShowCompareProductsButton_OverrideForStore { get; set; }

        //accordion panels height style
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.AccordionPanelsHeightStyle")]
        public string AccordionPanelsHeightStyle { get; set; }
        public bool AccordionPanelsHeightStyle_OverrideForStore { get; set; }

        /// <summary>
        /// Options for the AccordionPanelsHeightStyle value; QuickViewSettings has no such list, so
        /// it does not come from the stored settings.
        /// </summary>
        public IList<SelectListItem> AvailableAccordionPanelsHeightStyles { get; set; }

        //show add to wishlist button
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.ShowAddToWishlistButton")]
        public bool ShowAddToWishlistButton { get; set; }
        public bool ShowAddToWishlistButton_OverrideForStore { get; set; }

        //Enable cloud zoom
        [NopResourceDisplayName("ObneRia.QuickView.Admin.Settings.EnableCloudZoom")]
        public bool EnableCloudZoom { get; set; }
        public bool EnableCloudZoom_OverrideForStore { get; set; }
        
        /// <summary>
        /// Id of the store whose settings are being edited, where by nopCommerce convention 0 means
        /// the settings shared by all stores; it decides whether the _OverrideForStore flags
        /// matter.
        /// </summary>
        public int ActiveStoreScopeConfiguration { get; set; }
    }
}
