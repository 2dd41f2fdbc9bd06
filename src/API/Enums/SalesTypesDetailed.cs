/*
 * Sale layouts: four base kinds, then packing slip and label variants, numbered zero to ten;
 * TimeBilling has a label variant but no packing slip variant.
 */
namespace VALNEVIK.Huxley.UI.API.Enums
{
    public enum SalesTypesDetailed
    {
        Service, 
        Item,
        Professional ,
        TimeBilling,
        PackingSlipService,
        PackingSlipItem,
        PackingSlipProfessional,
        LabelsService,
        LabelsItem,
        LabelsProfessional,
        LabelsTimeBilling
    }
}
