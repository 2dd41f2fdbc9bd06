/*
 * Plain data holder pairing a sort position with a business insights group and type.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public class BICustomiseSetting
    {
        public int SortOrder { get; set; }
        public BusinessInsightsGroups Groups { get; set; }
        public BusinessInsightsType Type { get; set; }
    }
}
