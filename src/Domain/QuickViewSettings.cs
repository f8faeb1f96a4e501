/*
 * Holds the quick view plugin's options as nopCommerce settings, read by the components and
 * controllers and edited through QuickViewSettingsModel.
 */
using Nop.Core.Configuration;

namespace ObneRia.Nop.Plugins.QuickView.Domain
{
    public class QuickViewSettings : ISettings
    {
        public bool Enabled { get; set; }
        public string ProductItemSelector { get; set; }
        public string ProductItemSelectorChild { get; set; }
        public bool MakeQuickViewPopupDraggable { get; set; }
        public bool EnableQuickViewPopupOverlay { get; set; }
        /// <summary>
        /// Picture sizes in pixels for the quick view gallery; above zero they override the media
        /// settings in QuickViewProductPicturesComponent, and zero or less falls back to them.
        /// </summary>
        public int ProductDetailsPictureSize { get; set; }
        public int ProductThumbPictureSize { get; set; }
        public bool ShowShortProductDescription { get; set; }
        public bool ShowFullProductDescription { get; set; }
        public bool ShowProductSpecification { get; set; }
        public bool ShowProductsAlsoPurchased { get; set; }
        public bool ShowRelatedProducts { get; set; }
        public bool ShowCompareProductsButton { get; set; }
        public string AccordionPanelsHeightStyle { get; set; }
        public bool ShowAddToWishlistButton { get; set; }
        public bool EnableCloudZoom { get; set; }
    }
}
