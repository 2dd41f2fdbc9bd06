/*
 * IsError is true only when Error holds non-whitespace text; blank errors mean success.
 */
namespace VALNEVIK.Huxley.UI.Framework.OAuth.OidcClient
{
    public abstract class Result
    {
        public virtual bool IsError => !string.IsNullOrWhiteSpace(Error);
        public virtual string Error { get; set; }       
        public virtual string ErrorDescription { get; set; }
    }
}
