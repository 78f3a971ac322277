using System;
using System.Configuration;

namespace Torrimex.Navsuite.Common
{
    /// <summary>
    /// The products this module ships in.
    /// </summary>
    public enum ProductCode
    {
        Navsuite,
        AceAce
    }

    /// <summary>
    /// The host's application settings (appSettings of its configuration file).
    /// </summary>
    public static class AppSettingsHelper
    {
        /// <summary>
        /// Whether the host's "Features" setting lists the feature, e.g. "+CGZ".
        /// </summary>
        public static bool Feature(string feature)
        {
            string features = ConfigurationManager.AppSettings["Features"] ?? "";
            return Array.IndexOf(features.Split(new[] { ' ', ',', ';' }, StringSplitOptions.RemoveEmptyEntries), feature) >= 0;
        }

        /// <summary>
        /// Whether essential navigation text is shown on charts; true unless the host says false.
        /// </summary>
        public static bool ShowNavigationText
        {
            get
            {
                bool show;
                return !bool.TryParse(ConfigurationManager.AppSettings["ShowNavigationText"], out show) || show;
            }
        }

        /// <summary>
        /// The product the host is, from its "Product" setting; Navsuite unless it names another.
        /// </summary>
        public static ProductCode Product
        {
            get
            {
                ProductCode product;
                return Enum.TryParse(ConfigurationManager.AppSettings["Product"], out product) ? product : ProductCode.Navsuite;
            }
        }
    }

    /// <summary>
    /// The program's clocks.
    /// </summary>
    public static class DateTimeProvider
    {
        public class NSDateTime
        {
            public static readonly NSDateTime Instance = new NSDateTime();

            public DateTime UtcNow
            {
                get { return DateTime.UtcNow; }
            }
        }
    }
}
