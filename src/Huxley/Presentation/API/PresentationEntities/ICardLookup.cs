namespace VALNEVIK.Huxley.Presentation.API.PresentationEntities
{
    /// <summary>
    /// A card as held in a context's lookup cache, handed in by the caller.
    /// </summary>
    public interface ICardLookup
    {
        bool IsIndividual { get; }

        string Name { get; }

        string Name2 { get; }

        string CompanyName { get; }
    }
}
